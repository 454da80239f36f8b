using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    /// <summary>
    /// Colour of a door code: entries, exits and pedestrian doors each have their theme colour; others are grey.
    /// </summary>
    public class CharToAccesColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string door = value?.ToString() ?? "";
            switch (door)
            {
                case "E": return ThemeColor("AccessDoorIn", Color.FromHex("#D63B65"));
                case "S": return ThemeColor("AccessDoorOut", Color.FromHex("#0877BE"));
                case "P":
                case "PE":
                case "PS": return ThemeColor("AccessDoorPedestrian", Color.FromHex("#08BE9D"));
            }
            return ThemeColor("DisabledColor", Color.FromHex("#BBBBBB"));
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
