/*
 * Returns true when the value's text is neither empty nor exactly "Ninguna". Null gives false, and
 * any other object is judged by its ToString output.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    public class StringToVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool isVisible = false;
            if (value != null){
                string email = value.ToString();
                if (email!="" && email!="Ninguna"){
                    isVisible = true;
                }
            }

            return isVisible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
