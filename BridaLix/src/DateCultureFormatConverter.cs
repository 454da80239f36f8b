/*
 * Formats a DateTime, or text that DateTime.TryParse accepts, with the pattern from the
 * overridable Format property. Subclasses replace that pattern to drop the time or shorten the
 * date.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    /// <summary>
    /// Date and time in the current culture, e.g. "05 marzo 2024 04:30 p. m.".
    /// </summary>
    public class DateCultureFormatConverter : IValueConverter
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
            // Uses CurrentCulture, not the culture argument of the binding.
            return date.ToString(Format, CultureInfo.CurrentCulture);
        }

        protected virtual string Format => "dd MMMM yyyy hh:mm tt";

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
