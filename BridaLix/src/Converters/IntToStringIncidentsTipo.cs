/*
 * Maps an incident type to its Spanish label: 0 gives "Mantenimiento" and 1 gives "Seguridad".
 * These are the same codes IntToStringImageTipoConverter uses to pick an image style.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix.Converters
{
    public class IntToStringIncidentsTipo : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var retval = "";
                // Null or non-int input throws here, and the catch turns it into an empty string.
                // Other ints, such as 2, also give an empty string.
                _ = (int)value;
                if (value is int)
                {
                    switch ((int)value)
                    {
                        case 0:
                            retval = "Mantenimiento";
                            break;
                        case 1:
                            retval = "Seguridad";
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
