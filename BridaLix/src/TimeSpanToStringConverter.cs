/*
 * Turns a bound TimeSpan into hh:mm:ss text for one-way display, since ConvertBack throws
 * NotSupportedException.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    public class TimeSpanToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string result = "";
            if (value != null)
            {
                // The unbox throws InvalidCastException unless value is a boxed TimeSpan.
                TimeSpan timeSpan = (TimeSpan)value;
               // Hours is the 0–23 component, not TotalHours, so days are dropped: 1 day 2 h 3 min
               // 4 s gives "02:03:04". A single-digit part gets a leading zero, so 7 becomes "07".
               var hours = timeSpan.Hours.ToString().Length > 1 ? timeSpan.Hours.ToString() : string.Format("0{0}", timeSpan.Hours);
               var minutes = timeSpan.Minutes.ToString().Length > 1 ? timeSpan.Minutes.ToString() : string.Format("0{0}", timeSpan.Minutes);
               var seconds = timeSpan.Seconds.ToString().Length > 1 ? timeSpan.Seconds.ToString() : string.Format("0{0}", timeSpan.Seconds);
                result = hours + ":"  + minutes + ":" + seconds;
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
