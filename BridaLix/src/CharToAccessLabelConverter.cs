using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    /// <summary>
    /// Button text for a door code: E, S, P, PE, PS; "D" (disabled) gives "", any other value is shown as it is.
    /// </summary>
    public class CharToAccessLabelConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string door = value?.ToString() ?? "";
            switch (door)
            {
                case "E": return "Entrada";
                case "S": return "Salida";
                case "P": return "Peatonal";
                case "PE": return "Peatonal entrada";
                case "PS": return "Peatonal salida";
                case "D": return "";
            }
            return door;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
