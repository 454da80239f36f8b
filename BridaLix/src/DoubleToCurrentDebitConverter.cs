using System;
using System.Globalization;
using BridaLix.Converters.Aportaciones;
using Xamarin.Forms;

namespace BridaLix
{
    /// <summary>
    /// Label style of a balance: blue in favour (above 0), red in debt (below 0), green when settled.
    /// </summary>
    public class DoubleToCurrentDebitConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Color color = TotalToColorConverter.BalanceColor(value is double ? (double)value : 0);
            var style = new Style(typeof(Label));
            style.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = color });
            return style;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
