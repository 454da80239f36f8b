/*
 * Formats a double as currency with its sign dropped. For example, -1234.5 and 1234.5 both show as
 * "$1,234.50" under an en-US culture.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix.Converters
{
    public class ToHomeMoneyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double money = System.Math.Abs((double)value);
            // The {0:C} format follows the thread's current culture, not the culture argument
            // passed to Convert.
            return String.Format("{0:C}", money);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
