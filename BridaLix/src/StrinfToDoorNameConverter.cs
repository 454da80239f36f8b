/*
 * Expands a door code to a Spanish name. "E", "S", "P", "PE" and "PS" are matched exactly and
 * case-sensitively, any other text gives an empty string, and null makes ToString throw.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
	public class StrinfToDoorNameConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			string door = value.ToString();
			string sDoor = "";
			switch(door){
				case "E": sDoor = "Entrada"; break;
				case "S": sDoor = "Salida"; break;
				case "P": sDoor = "Peatonal"; break;
				case "PE": sDoor = "Peatonal entrada"; break;
				case "PS": sDoor = "Peatonal salida"; break;
			}
			return sDoor;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
