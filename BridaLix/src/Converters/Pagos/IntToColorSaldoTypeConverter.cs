/*
 * Colours a balance type code, choosing between two palettes by the app's current theme id. Codes
 * 0, 1 and 2 each have a colour, and 0 uses the same green in both palettes. Any other int keeps
 * "Black".
 */
using BridaLix.Resx;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix.Converters.Pagos
{
    public class IntToColorSaldoTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // There is no catch here, so null or a non-int value throws.
            int type = (int)value;
            bool tema_claro = true;
            string retval = "Black";
            // Only themeId 2 selects the second colour of each pair. For example, type 1 gives
            // "#0ccdfa" under theme 2 and "#1e8ed9" under any other theme.
            if(App.Theme.themeId == 2)
            {
                tema_claro = false;
            }
            switch (type)
            {
                case 0:
                    retval = tema_claro ? "#22C064" : "#22C064";
                    break;
                case 1:
                    retval = tema_claro ? "#1e8ed9" : "#0ccdfa";
                    break;
                case 2:
                    retval = tema_claro ? "Red" : "#e4584d";
                    break;
            }

            return retval;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
