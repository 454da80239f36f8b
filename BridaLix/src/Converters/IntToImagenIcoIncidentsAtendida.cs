/*
 * Maps an attention status from 0 to 4 to the file name of a status icon. The order matches the
 * labels of IntToStringIncidentsAtendida, so 0 gives the sent icon and 4 the cancelled one.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix.Converters
{
    public class IntToImagenIcoIncidentsAtendida : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Stays empty for ints outside 0–4, for example 5 gives no file name.
                var retval = "";
                // The cast throws for null or a non-int, and the catch returns an empty string, so
                // the bound image gets no file.
                _ = (int)value;
                if (value is int)
                {
                    switch ((int)value)
                    {
                        case 0:
                            retval = "Enviado2x.png";
                            break;
                        case 1:
                            retval = "Procesando2x.png";
                            break;
                        case 2:
                            retval = "Finalizado2x.png";
                            break;
                        case 3:
                            retval = "En_Pausa2x.png";
                            break;
                        case 4:
                            retval = "Cancelado2x.png";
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
