/*
 * Turns a balance type code into a localized caption from AppResources: 0 for no debt, 1 for a
 * positive balance and 2 for total debt. These are the same codes IntToColorSaldoTypeConverter
 * colours. Other ints give an empty string, and null or a non-int throws at the cast.
 */
using BridaLix.Resx;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix.Converters.Pagos
{
    public class IntToSaldoTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int type = (int)value;
            string retval = ""; 
            switch(type)
            {
                case 0:
                    retval = AppResources.NoDebt;
                    break;
                case 1:
                    retval = AppResources.PositiveBalance;
                    break;
                case 2:
                    retval = AppResources.TotalDebt;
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
