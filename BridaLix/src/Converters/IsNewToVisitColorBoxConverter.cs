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
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = value is bool && (bool)value ? ResourceHelper.ThemeColor("AccentColor", Color.FromHex("#F8036C")) : ResourceHelper.ThemeColor("NoteColor", Color.FromHex("#96D9E0")) });
            return style;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
