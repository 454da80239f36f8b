/*
 * Returns true when the bound string contains ".jpg" or ".png" anywhere, matched case-sensitively,
 * and false for null, empty or other text; a non-string value makes the cast throw.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    public class ImageBillToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
			string URL = (string)value;
			bool isImage = false;
			if (URL != null && URL != ""){
				if (URL.Contains(".jpg") || URL.Contains(".png")){
					isImage = true;
				}
			}
            return isImage;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
