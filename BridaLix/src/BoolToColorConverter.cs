using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    /// <summary>
    /// A registered phone number shows in the OK colour, an unregistered one in the disabled colour.
    /// </summary>
    public class BoolToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? ResourceHelper.ThemeColor("OkColor", Color.FromHex("#22C064")) : ResourceHelper.ThemeColor("DisabledColor", Color.FromHex("#BBBBBB"));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
