/*
 * Shows a fraction as a whole percent, so 0.42 gives "42%"; conversion is one-way only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    public class VotesPorcentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string result = "";
            if (value != null)
            {
                // Null gives the empty string and NaN gives "0%". Convert.ToInt32 rounds halves to
                // even, so 0.125 becomes 12.5 and then "12%".
                double val = (double)value;
               if (!double.IsNaN(val))
                {
                    val = val * 100;
                    int score = System.Convert.ToInt32(val);
                       result = string.Format("{0}%", score);
                }
                else
                {
                    result = "0%";
                }
             
                
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
