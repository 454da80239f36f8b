/*
 * Returns true only for non-null values whose text is neither empty nor ".", the text
 * StateToTextConverter gives for state 0; whitespace still counts as visible.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    public class StringEmptyToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
			bool visible = false;
			if(value!=null){
				string doorState = value.ToString();
				if(doorState != "" && doorState != "." && doorState!=null){
					visible = true;
				}
			}
			return visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
