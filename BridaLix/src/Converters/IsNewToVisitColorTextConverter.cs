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
            style.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = value is bool && (bool)value ? ResourceHelper.ThemeColor("InverseTextColor", Color.White) : ResourceHelper.ThemeColor("BaseTextColor", Color.FromHex("#666666")) });
            return style;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
