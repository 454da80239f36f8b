/*
 * Turns a balance type code into a localized caption from AppResources. Code 1 gives the
 * additional positive balance text and 2 the additional total debt text. Code 0 and any other int
 * give an empty string, and a null or non-int value throws at the cast.
 */
using BridaLix.Resx;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix.Converters.Pagos
{
    public class IntToSaldoAdicionalTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int type = (int)value;
            string retval = "";
            switch (type)
            {
                case 1:
                    retval = AppResources.AditionalPositiveBalance;
                    break;
                case 2:
                    retval = AppResources.AditionalTotalDebt;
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
