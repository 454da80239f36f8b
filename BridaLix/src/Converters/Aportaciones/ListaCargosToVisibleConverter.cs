using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix.Converters.Aportaciones
{
    /// <summary>
    /// The charges block is shown only when the list has items.
    /// </summary>
    public class ListaCargosToVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is System.Collections.IEnumerable && ((System.Collections.IEnumerable)value).GetEnumerator().MoveNext();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
