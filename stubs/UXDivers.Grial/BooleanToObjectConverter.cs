// Stand-in for UXDivers.Grial's BooleanToObjectConverter<T>: maps a bool to TrueValue or FalseValue.
using System;
using System.Globalization;
using Xamarin.Forms;

namespace UXDivers.Grial
{
    public class BooleanToObjectConverter<T> : IValueConverter
    {
        public T TrueValue { get; set; }

        public T FalseValue { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool flag && flag ? TrueValue : FalseValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Equals(value, TrueValue);
        }
    }
}
