/*
 * Maps an attention status from 0 to 4 to a hex colour. Status 0 uses the same grey that is the
 * default for every other int.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix.Converters
{
    public class IntToColorAtendidaConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // The grey default covers ints outside 0–4, for example 7 gives "#919191".
                var retval = "#919191";
                // This cast throws on null or a non-int, and the catch then returns an empty
                // string. Once the cast succeeds, the is-int check below always holds.
                _ = (int)value;
                if (value is int)
                {
                    switch ((int)value)
                    {
                        case 0:
                            retval = "#919191";
                            break;
                        case 1:
                            retval = "#6A9BE4";
                            break;
                        case 2:
                            retval = "#35B07A";
                            break;
                        case 3:
                            retval = "#EBBB36";
                            break;
                        case 4:
                            retval = "#DE3B2E";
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
