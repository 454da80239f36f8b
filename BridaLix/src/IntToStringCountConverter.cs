/*
 * Pads small counts into a clock-like string: one digit becomes "00:0n" and two digits become
 * "00:nn", so 7 gives "00:07" and 42 gives "00:42".
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    public class IntToStringCountConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int number = (int)value;
            string strNum = number.ToString();
            // The length includes a minus sign, so -5 is padded as two characters. Numbers of
            // three or more characters are returned without padding.
            switch (strNum.Length)
            {
                case 1 : strNum = "00:0" + strNum; break;
                case 2 : strNum = "00:" + strNum; break;
            }
            return strNum;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
