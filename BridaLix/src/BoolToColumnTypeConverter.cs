/*
 * Maps a bound bool to a grid width. A boxed true gives Star, which fills the space left over.
 * Anything else, null included, gives Auto, which fits the content.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    /// <summary>
    /// True gives a star column, false an automatic one.
    /// </summary>
    public class BoolToColumnTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? GridLength.Star : GridLength.Auto;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
