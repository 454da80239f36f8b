/*
 * Builds a new Label style on each conversion whose only setter is the text colour, chosen by the
 * bound bool.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    /// <summary>
    /// Style of a page dot: the current page is dark, the others light.
    /// </summary>
    public class BoolToAccessLabelStyleIndicatorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var style = new Style(typeof(Label));
            // Only a boxed true takes IndicatorSelect. False, null or a value of another type
            // takes IndicatorUnSelect.
            style.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = value is bool && (bool)value ? ResourceHelper.ThemeColor("IndicatorSelect", Color.FromHex("#1C1C1C")) : ResourceHelper.ThemeColor("IndicatorUnSelect", Color.FromHex("#C7C7C7")) });
            return style;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Works one way only, so writing back throws.
            throw new NotImplementedException();
        }
    }
}
