/*
 * Shows "[No registrado]" in place of a null, empty or single-space name; other whitespace, such
 * as two spaces, passes through unchanged.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
	public class StringNameToNoNameConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			string name = value?.ToString();
			if (name == null || name == " " || name == ""){
				name = "[No registrado]";
			}

			return name;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
