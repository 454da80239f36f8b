/*
 * Returns the bound string as an image name, falling back to "BillIcon" for null or empty. The
 * class is internal, and a non-string value makes the cast throw.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    class StringToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string imageName = "BillIcon";
            if(value!=null){
                string vImage = (string)value;
                if (vImage != ""){
                    imageName = vImage;
                }
            }
            return imageName;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
