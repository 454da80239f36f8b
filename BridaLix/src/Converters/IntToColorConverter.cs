/*
 * Maps an int code to a hex colour string. Codes 1 to 4 each have their own colour. Every other
 * int, including 0 and negatives, gets the dark default "#383736".
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix.Converters
{
    public class IntToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // There is no try/catch here, so a null or non-int value throws out of Convert.
            int type = (int)value;
            string retval = "";
            switch(type)
            {
                case 1:
                    retval = "#dd3d27";
                break;
                case 2:
                    retval = "#f2b437";
                break;
                case 3:
                    retval = "#15bf42";
                break;
                case 4:
                    retval = "#14b6bf";
                break;
                default:
                    retval = "#383736";
                break;
            }
            return retval;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
