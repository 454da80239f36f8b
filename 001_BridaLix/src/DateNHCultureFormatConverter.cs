using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    /// <summary>
    /// Date without hours in the current culture, e.g. "05 marzo 2024".
    /// </summary>
    public class DateNHCultureFormatConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime date;
            if (value is DateTime)
            {
                date = (DateTime)value;
            }
            else if (value == null || !DateTime.TryParse(value.ToString(), out date))
            {
                return "";
            }
            return date.ToString("dd MMMM yyyy", CultureInfo.CurrentCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
