/*
 * Turns a bound bool into a star glyph: true gives the filled star and false the outline star.
 * Binding back is not supported.
 */
using System;
using Xamarin.Forms;

namespace BridaLix.Converters
{
    public class BoolStarConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The unboxing cast has no catch, so a null or non-bool value throws out of Convert.
            bool Valume = (bool)value;
            string retval = "☆";
            if (Valume)
            {
                retval = "✮";
            }
            return retval;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
