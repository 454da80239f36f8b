/*
 * Maps an attention status from 0 to 4 to a Spanish label, from "Enviada" through "Cancelada". The
 * order is the same one the icon and colour converters use for that status.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix.Converters
{
    public class IntToStringIncidentsAtendida : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var retval = "";
                // A null or non-int value makes this cast throw, and the catch returns an empty
                // string. An int outside 0–4 gets the same empty result from the untouched
                // default.
                _ = (int)value;
                if (value is int)
                {
                    switch ((int)value)
                    {
                        case 0:
                            retval = "Enviada";
                            break;
                        case 1:
                            retval = "Procesando";
                            break;
                        case 2:
                            retval = "Finalizado";
                            break;
                        case 3:
                            retval = "Pausada";
                            break;
                        case 4:
                            retval = "Cancelada";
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
