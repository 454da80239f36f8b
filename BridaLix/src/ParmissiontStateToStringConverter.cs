/*
 * Maps a permission state to a Spanish label: 0 gives "Permitir", 1 "Aceptado", 2 "No aceptado",
 * and any other value an empty string. It switches on the same three codes as
 * PermissionStateToColorConverter.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    public class ParmissiontStateToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int state = (int)value;
            string nState = "";
            switch (state)
            {
                case 0: nState = "Permitir"; break;
                case 1: nState = "Aceptado"; break;
                case 2: nState = "No aceptado"; break;
            }

            return nState;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
