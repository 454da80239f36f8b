/*
 * Maps an integer visit type to the label shown for it: an icon glyph for 1 and 5, fixed text for
 * 2 and 4, and empty text for any other number.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    public class TypeVisitToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-int value throws here, before the switch is reached.
            int typevisit = (int)value;
            string result = "";

            switch (typevisit)
            {
                case 1:
                    // Reads LineAwesomeFont.User, not the GrialIconsFont field of the same name,
                    // and ?? turns a null there into the empty string.
                    result = LineAwesomeFont.User ?? "";
                    break;
                case 2:
                    result = "Uber/Didi,  ";
                    break;
                case 4:
                    result = "Proveedor";
                    break;
                case 5:
                    result =  LineAwesomeFont.User ?? "";
                    break;
                default:
                    break;
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
