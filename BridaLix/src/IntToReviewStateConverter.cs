/*
 * Maps a bill's review state code to its Spanish label.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    /// <summary>
    /// Review state of a bill in words; same states as IntReviewStateToImageConverter.
    /// </summary>
    public class IntToReviewStateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a boxed int becomes -1 and falls through to "", as does any code
            // other than 0, 1 or 2. For example 3, or a boxed long 1, gives "".
            switch (value is int ? (int)value : -1)
            {
                case 0: return "Por Revisar";
                case 1: return "Aprobado";
                case 2: return "Rechazado";
            }
            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
