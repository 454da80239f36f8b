/*
 * Picks one of two Style resources from the application's resource dictionary for an incident
 * type. Type 0 gives the tool image style and type 1 the security image style.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix.Converters
{
    public class IntToStringImageTipoConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Stays null for any other int, so the target gets no style.
                Style retval = null;
                _ = (int)value;
                if (value is int)
                {
                    switch ((int)value)
                    {
                        case 0:
                            // The resource indexer throws if the key is not defined. The catch
                            // then returns an empty string rather than a Style, the same result as
                            // for null or non-int input.
                            retval = Application.Current.Resources["IncidentToolImageStyle"] as Style;
                            break;
                        case 1:
                            retval = Application.Current.Resources["IncidentSecurityImageStyle"] as Style;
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
