/*
 * Maps a door code to a theme colour by an exact, case-sensitive match on the value's ToString.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    /// <summary>
    /// Colour of a door code: entries, exits and pedestrian doors each have their theme colour; others are grey.
    /// </summary>
    public class CharToAccesColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null becomes the empty string, which falls to the grey default like any unknown
            // code, "D" and lowercase codes included.
            string door = value?.ToString() ?? "";
            switch (door)
            {
                case "E": return ResourceHelper.ThemeColor("AccessDoorIn", Color.FromHex("#D63B65"));
                case "S": return ResourceHelper.ThemeColor("AccessDoorOut", Color.FromHex("#0877BE"));
                // P, PE and PS share one colour, so direction is not told apart for pedestrian
                // doors.
                case "P":
                case "PE":
                case "PS": return ResourceHelper.ThemeColor("AccessDoorPedestrian", Color.FromHex("#08BE9D"));
            }
            return ResourceHelper.ThemeColor("DisabledColor", Color.FromHex("#BBBBBB"));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Works one way only, so writing back throws.
            throw new NotImplementedException();
        }
    }
}
