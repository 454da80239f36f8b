/*
 * Upper-case counterpart of IntToStringIncidentsTipo: 0 gives "MANTENIMIENTO", 1 gives
 * "SEGURIDAD", and every other int gives an empty string.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix.Converters
{
    public class IntToStringIncidentsTipoAllCaps : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var retval = "";
                // The cast throws on null or a non-int, and the catch returns an empty string, so
                // the label is blank in that case too.
                _ = (int)value;
                if (value is int)
                {
                    switch ((int)value)
                    {
                        case 0:
                            retval = "MANTENIMIENTO";
                            break;
                        case 1:
                            retval = "SEGURIDAD";
                            break;
                    }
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
