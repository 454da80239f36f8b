/*
 * Formats a visit deadline into a Spanish notice that the link is deactivated unless arrival comes
 * before that time; conversion is one-way only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    public class VisitDateToExpireNoteConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime date = (DateTime)value;
            string result = "";

            // hh with tt is a 12-hour clock plus an AM/PM designator, so 14:05:09 prints as
            // 02:05:09. Current culture, not the culture parameter, supplies the designator and
            // the "/" separator.
            result = string.Format("El chofer o repartidor deberá llegar antes de {0:dd/MM/yyyy hh:mm:ss tt} o el enlace quedará desactivado", date);
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
