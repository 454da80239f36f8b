/*
 * Turns an integer login type into a boolean: only 2 gives false, while 0, 1 and every other value
 * give true. The value must be a boxed int.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    public class IntLoginTypeToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int type = (int)value;

            switch (type)
            {
                case 0: return true;
                case 1: return true;
                case 2: return false;
            }
            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
