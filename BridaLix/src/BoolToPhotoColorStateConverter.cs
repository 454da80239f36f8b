using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    /// <summary>
    /// A photo already taken shows in the OK colour, a missing one in the accent colour.
    /// </summary>
    public class BoolToPhotoColorStateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? ResourceHelper.ThemeColor("OkColor", Color.FromHex("#22C064")) : ResourceHelper.ThemeColor("AccentColor", Color.FromHex("#F8036C"));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
