/*
 * Turns an integer author type into a Spanish label, with 1, 2 and 3 mapped to fixed words and any
 * other number to an empty string. Here 2 is "Residente" and 3 is "Tu", which differs from
 * IntTipoAutorToStringConverter.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    public class IntGuardTipoAutorToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int author = (int)value;
            string strAuthor = "";

            switch (author)
            {
                case 1: strAuthor ="Administrador"; break;
                case 2: strAuthor = "Residente"; break;
                case 3: strAuthor = "Tu"; break;
            }
            return strAuthor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
