/*
 * Maps a bill state to a hex color string, reading the value through its ToString so that any
 * value whose text is an integer works.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    public class IntBillStateToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null throws here, and text that is not an integer makes Int32.Parse throw; states
            // other than 0, 1 and 2 return an empty string.
            int valor = Int32.Parse(value.ToString());
            string color = "";
            switch (valor)
            {
                case 0: color = "#b5ae21"; break;
                case 1: color = "#47b585"; break;
                case 2: color = "#d14343"; break;
            }
            return color;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
