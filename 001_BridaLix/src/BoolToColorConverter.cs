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
            return value is bool && (bool)value ? ThemeColor("OkColor", Color.FromHex("#22C064")) : ThemeColor("DisabledColor", Color.FromHex("#BBBBBB"));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private static Color ThemeColor(string key, Color fallback)
        {
            object color = null;
            return Application.Current != null && Application.Current.Resources.TryGetValue(key, out color) && color is Color ? (Color)color : fallback;
        }
    }
}
