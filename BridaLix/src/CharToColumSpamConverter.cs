using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    /// <summary>
    /// Column span for a door beside the given one: it takes both columns when that door is disabled ("D" or empty).
    /// </summary>
    public class CharToColumSpamConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string door = value?.ToString();
            return string.IsNullOrEmpty(door) || door == "D" ? 2 : 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
