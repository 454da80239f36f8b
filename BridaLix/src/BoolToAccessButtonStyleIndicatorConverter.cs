/*
 * Builds a new Button style on each conversion, with a transparent background and a text colour
 * from the theme chosen by the bound bool.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    /// <summary>
    /// Style of the previous/next arrows: dark when there is a page that way, light otherwise.
    /// </summary>
    public class BoolToAccessButtonStyleIndicatorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var style = new Style(typeof(Button));
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent });
            // Only a boxed true takes IndicatorSelect. False, null or a value of another type
            // takes IndicatorUnSelect.
            style.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = value is bool && (bool)value ? ResourceHelper.ThemeColor("IndicatorSelect", Color.FromHex("#1C1C1C")) : ResourceHelper.ThemeColor("IndicatorUnSelect", Color.FromHex("#C7C7C7")) });
            return style;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Works one way only, so a two-way binding that writes back throws.
            throw new NotImplementedException();
        }
    }
}
