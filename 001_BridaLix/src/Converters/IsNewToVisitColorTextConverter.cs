using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix.Converters
{
    /// <summary>
    /// Text style of the visit note: light on a new invitation's accent box, base text colour otherwise.
    /// </summary>
    public class IsNewToVisitColorTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var style = new Style(typeof(Label));
            style.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = value is bool && (bool)value ? ThemeColor("InverseTextColor", Color.White) : ThemeColor("BaseTextColor", Color.FromHex("#666666")) });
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
