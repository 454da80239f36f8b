using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    /// <summary>
    /// Text colour of a family member: state 2 (blocked) is grey, the others use the base text colour.
    /// </summary>
    public class IntToColorUserConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToInt32(value ?? 0) == 2 ? ResourceHelper.ThemeColor("DisabledColor", Color.FromHex("#BBBBBB")) : ResourceHelper.ThemeColor("BaseTextColor", Color.FromHex("#666666"));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
