/*
 * Maps a status code to a hex colour string for binding, with a separate colour for each of 0, 1
 * and 2. An int outside 0–2 gives an empty string. A null or non-int value fails the cast and
 * gives "Gray".
 */
using System;
using System.Globalization;
using Xamarin.Forms;
namespace BridaLix.Converters.ComprobantesAportaciones
{
    public class IntToEstateColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                int type = (int)value;
                // Stays empty when no case matches, for example 3 gives "".
                string retval = "";
                switch (type)
                {
                    case 0:
                        retval = "#4287f5";
                        break;
                    case 1:
                        retval = "#3ccf74";
                        break;
                    case 2:
                        retval = "#cf3c3c";
                        break;
                }

                return retval;
            }
            catch
            {
                return "Gray";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
