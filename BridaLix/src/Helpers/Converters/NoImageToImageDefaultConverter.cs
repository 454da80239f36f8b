/*
 * Turns a bound image link into the image source string, substituting "imageDefault.png" when the
 * link is null or empty. Converting back is not supported.
 */
using System;

using System.Globalization;
using Xamarin.Forms;

namespace BridaLix.Helpers.Converters
{
    public class NoImageToImageDefaultConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            string imageDefault = "imageDefault.png";

            
            if (value != null) {

                // The cast throws InvalidCastException for any non-string value, so the binding
                // must supply strings.
                var imageLink = (string)value;

                if (imageLink != "") {
                    imageDefault = imageLink;
                }
            
            }

            return imageDefault;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
