using System;
using System.Globalization;
using BridaLix.Converters.Aportaciones;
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
            Color color = TotalToColorConverter.BalanceColor(value is double ? (double)value : 0);
            var style = new Style(typeof(VisualElement));
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = color });
            return style;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
