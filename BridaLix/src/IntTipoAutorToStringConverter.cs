/*
 * Turns an integer author type into a Spanish label: 1 is "Administrador", 2 is "Tu", 3 is
 * "Guardia", and anything else is empty. Codes 2 and 3 stand for different authors than in
 * IntGuardTipoAutorToStringConverter.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    public class IntTipoAutorToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int authorType = (int)value;
            string sAuthorType = "";
            switch(authorType){
                case 1: sAuthorType = "Administrador"; break;
                case 2: sAuthorType = "Tu"; break;
                case 3: sAuthorType = "Guardia"; break;
                
			}
			return sAuthorType;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
