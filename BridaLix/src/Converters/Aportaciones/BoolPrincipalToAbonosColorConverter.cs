using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix.Converters.Aportaciones
{
    /// <summary>
    /// Colour of a payment line: main contributions in the OK colour, additional ones in the debit (blue) colour.
    /// </summary>
    public class BoolPrincipalToAbonosColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? ResourceHelper.ThemeColor("OkColor", Color.FromHex("#22C064")) : ResourceHelper.ThemeColor("DebitColor", Color.FromHex("#1E8ED9"));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
