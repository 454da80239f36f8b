/*
 * Formats a double as currency with any minus sign written before the currency text. For example,
 * -12.3 gives "-" followed by "$12.30" under en-US.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix.Converters
{
    public class ToMoneyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double money = (double)value;

            // Zero and negative zero both pass the >= 0 test, so neither gets a sign.
            string signo = money >= 0 ? String.Empty : "-";
            double valor = System.Math.Abs(money);
            return String.Format("{0}{1:C}", signo, valor);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
