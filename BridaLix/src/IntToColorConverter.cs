/*
 * Maps an integer code to a hex color string, where codes 0 to 3 each have a fixed color and other
 * codes give an empty string.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    public class IntToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int integer = 0;
            string hexColor = "";
            // A null value is treated as code 0, so it gets code 0's color rather than an empty
            // string.
            if(value!=null){
                integer = (int)value;
            }

            switch (integer)
            {
                case 0: hexColor = "#000000"; break;
                case 1: hexColor = "#5bbf7c"; break;
                case 2: hexColor = "#ededed"; break;
                case 3: hexColor = "#e24848"; break;
            }
            return hexColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
