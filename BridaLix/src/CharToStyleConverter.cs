/*
 * Builds a new Button style for each door code: background from the door colour, white text and
 * corner radius 22.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    /// <summary>
    /// Button style of a door code, filled with the door's colour (see CharToAccesColorConverter).
    /// </summary>
    public class CharToStyleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Reuses the door colour rules, so the button fill matches the door's colour
            // elsewhere, and an unknown code gives the grey fill.
            Color color = (Color)new CharToAccesColorConverter().Convert(value, typeof(Color), null, culture);
            var style = new Style(typeof(Button));
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = color });
            style.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Color.White });
            style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 22 });
            return style;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Works one way only, so writing back throws.
            throw new NotImplementedException();
        }
    }
}
