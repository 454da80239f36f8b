using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    /// <summary>
    /// A door code other than "D" (disabled) or empty means the door can be used.
    /// </summary>
    public class CharToAccessBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string door = value?.ToString();
            return !string.IsNullOrEmpty(door) && door != "D";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
