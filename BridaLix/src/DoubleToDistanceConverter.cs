using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    /// <summary>
    /// Distance walked in metres, shown in m below 1 km and in km from there on.
    /// </summary>
    public class DoubleToDistanceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double metres = value is double ? (double)value : 0;
            return metres < 1000 ? string.Format("{0:0} m", metres) : string.Format("{0:0.00} km", metres / 1000);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
