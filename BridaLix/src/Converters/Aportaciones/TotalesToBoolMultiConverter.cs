/*
 * Combines several bound values of a multi-binding into one bool.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace BridaLix.Converters.Aportaciones
{
    /// <summary>
    /// True when any of the bound totals is not zero.
    /// </summary>
    public class TotalesToBoolMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or empty array gives false. Only boxed doubles count, so an int 5 or the
            // string "5" is ignored, while NaN counts as non-zero.
            return values != null && values.Any(v => v is double && (double)v != 0);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
