/*
 * Turns an integer status into display text: 2 gives "Incompleto", while 1 and every other value
 * give an empty string, so only status 2 ever shows text.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    public class IntToRondaEstadoConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int integer = (int)value;
            string text = "";

            switch (integer)
            {
                case 1: text = ""; break;
                case 2: text = "Incompleto"; break;
            }
            return text;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
