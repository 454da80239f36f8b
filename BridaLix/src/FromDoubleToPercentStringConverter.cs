/*
 * Shows a boxed double fraction as percent text, returning an empty string for null and "0%" for
 * NaN.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    public class FromDoubleToPercentStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string vote = "";
            if(value!=null){
                double numero = (double)value;
                if (!Double.IsNaN(numero))
                {
                    // The fraction is scaled by 100 and printed with up to 15 significant digits,
                    // so 0.25 becomes "25%"; the current culture decides the decimal separator.
                    vote = string.Format("{0:G15}%",numero*100);
                }else
                {
                    vote = "0%";
                }
            }
            return vote;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
