/*
 * Turns a bound balance into a Spanish state phrase by its sign; anything that is not a boxed
 * double reads as 0.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix.Converters.Aportaciones
{
    /// <summary>
    /// State of the balance in words, as ContributionsViewModel writes it.
    /// </summary>
    public class TotalToEstateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double total = value is double ? (double)value : 0;
            // For example 200 gives "Saldo a Favor", -5 gives "Adeudo", and 0 or NaN gives "Sin
            // Adeudo".
            return total > 0 ? "Saldo a Favor" : total < 0 ? "Adeudo" : "Sin Adeudo";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
