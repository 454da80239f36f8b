using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    /// <summary>
    /// Date and time of a visit entry or exit, or "Sin registro" while it is not recorded.
    /// </summary>
    public class DateVisitToStringFormatConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is DateTime) || ((DateTime)value).Year <= 1990)
            {
                return "Sin registro";
            }
            return ((DateTime)value).ToString("dd/MM/yyyy hh:mm tt", CultureInfo.CurrentCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
