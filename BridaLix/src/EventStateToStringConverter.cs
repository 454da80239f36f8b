/*
 * Maps an integer event state to a Spanish status label for display, where 0 and any value outside
 * 1 to 3 give an empty string; the value must be a boxed int or the cast throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    public class EventStateToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int state = (int)value;
            string nState = "";
            switch (state)
            {
                case 0: nState = ""; break;
                case 1: nState = "Pendiente de cancelar"; break;
                case 2: nState = "Cancelado"; break;
                case 3: nState = "Pendiente de cambiar fecha"; break;
            }
            return nState;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
