using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix.Converters.Aportaciones
{
    /// <summary>
    /// Colour of a charge line: main contributions in the debt colour, additional ones in the warning colour.
    /// </summary>
    public class BoolPrincipalToCargosColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? ResourceHelper.ThemeColor("PayDebitColor", Color.Red) : ResourceHelper.ThemeColor("WarningColor", Color.FromHex("#FFC107"));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
