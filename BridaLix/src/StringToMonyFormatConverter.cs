using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    /// <summary>
    /// An amount (number or text) as money in the current culture; text that is no number is shown as it is.
    /// </summary>
    public class StringToMonyFormatConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double money;
            if (value is double)
            {
                money = (double)value;
            }
            else if (value == null || !double.TryParse(value.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out money))
            {
                return value?.ToString() ?? "";
            }
            return string.Format("{0}{1:C}", money >= 0 ? string.Empty : "-", Math.Abs(money));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
