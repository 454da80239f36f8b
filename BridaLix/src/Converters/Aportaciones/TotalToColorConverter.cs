/*
 * Maps a bound balance to a theme colour by its sign through BalanceColor, which the balance style
 * converters also call. A value that is not a boxed double counts as 0, so it gets the settled
 * colour.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix.Converters.Aportaciones
{
    /// <summary>
    /// Colour of the balance: blue in favour (above 0), red in debt (below 0), green when settled.
    /// </summary>
    public class TotalToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return BalanceColor(value is double ? (double)value : 0);
        }

        internal static Color BalanceColor(double total)
        {
            // For example -0.01 takes the PayDebitColor branch. NaN fails both comparisons, so it
            // lands on OkColor like 0.
            return total > 0 ? ResourceHelper.ThemeColor("DebitColor", Color.FromHex("#1E8ED9"))
                : total < 0 ? ResourceHelper.ThemeColor("PayDebitColor", Color.Red)
                : ResourceHelper.ThemeColor("OkColor", Color.FromHex("#22C064"));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
