/*
 * Turns a state into Spanish text, with 0 mapped to "." rather than to an empty string. Null and
 * unknown states give "", and StringEmptyToBoolConverter treats both "" and "." as not visible.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
	public class StateToTextConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			int state = 0;
			string text = "";
			if(value!=null){
				state = (int)value;
				switch (state)
				{
					case 0: text = "."; break;
					case 1: text = "Activa"; break;
					case 2: text = "Bloqueo por desuso"; break;
					case 3: text = "Deshabilitada"; break;
				}
			}
			return text;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
