using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix.Converters
{
    /// <summary>
    /// Background style of the visit note: the accent colour for a new invitation, the note colour otherwise.
    /// </summary>
    public class IsNewToVisitColorBoxConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var style = new Style(typeof(BoxView));
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = value is bool && (bool)value ? ThemeColor("AccentColor", Color.FromHex("#F8036C")) : ThemeColor("NoteColor", Color.FromHex("#96D9E0")) });
            return style;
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
