/*
 * Maps a status code to a Spanish label: 0 is "Por Revisar", 1 is "Aprobado" and 2 is "Rechazado".
 * Any other int keeps the empty default. A null or non-int value fails the cast and lands in the
 * catch, which also returns an empty string.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix.Converters.ComprobantesAportaciones
{
    public class IntToEstateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                int type = (int)value;
                string retval = "";
                switch (type)
                {
                    case 0:
                        retval = "Por Revisar";
                        break;
                    case 1:
                        retval = "Aprobado";
                        break;
                    case 2:
                        retval = "Rechazado";
                        break;
                }

                return retval;
            }
            catch
            {
                return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
