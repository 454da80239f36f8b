/*
 * Returns a Xamarin.Forms Color rather than a hex string for a permission state. States 0, 1 and 2
 * each have their own color, and any other value falls back to the color built from "#000000".
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    public class PermissionStateToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int state = (int)value;
            Color _color = Color.FromHex("#000000");
            switch (state)
            {
                case 0: _color = Color.FromHex("#4aaad4"); break;
                case 1: _color = Color.FromHex("#5cbf3b"); break;
                case 2: _color = Color.FromHex("#bd553a"); break;
            }
            return _color;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
