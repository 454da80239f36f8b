/*
 * Turns an email validation code into the Spanish message to show: 1 asks for a valid address, 2
 * says the address is missing, and every other code, including 0, clears the message.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    public class IntToEmailErrorStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int type = (int)value;
            string message = "";
            switch (type){
                case 1: message = "Por favor introduzca una cuenta de correo válida"; break;
                case 2: message = "Falta correo"; break;
                default: message = ""; break;
            }
            return message;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
