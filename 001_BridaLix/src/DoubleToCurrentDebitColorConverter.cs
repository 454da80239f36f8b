using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    /// <summary>
    /// Background style of a balance band: blue in favour (above 0), red in debt (below 0), green when settled.
    /// </summary>
    public class DoubleToCurrentDebitColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double total = value is double ? (double)value : 0;
            Color color = total > 0 ? ThemeColor("DebitColor", Color.FromHex("#1E8ED9"))
                : total < 0 ? ThemeColor("PayDebitColor", Color.Red)
                : ThemeColor("OkColor", Color.FromHex("#22C064"));
            var style = new Style(typeof(VisualElement));
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = color });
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
