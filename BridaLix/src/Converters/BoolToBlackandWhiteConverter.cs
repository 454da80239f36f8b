/*
 * Maps a bound bool to a colour name: true gives "Black" and false gives "White". A value that
 * cannot be cast to bool, null included, lands in the catch and also gives "White".
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix.Converters
{
    public class BoolToBlackandWhiteConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if ((bool)value == true)
                {
                    return "Black";
                }
                else
                {
                    return "White";
                }
            }
            catch
            {
                return "White";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Binding back gives "White" whatever the target value is.
                return "White";
            }
            catch
            {
                return "White";
            }
        }
    }
}
