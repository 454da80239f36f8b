/*
 * Returns fixed Spanish text for cancellation states 1, 2 and 3, and an empty string for 0 and
 * every other value. Unlike in EventStateToStringConverter, state 3 here means cancellation is in
 * progress.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
	public class StateCancelToTextConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			int state = (int)value;
			string description = "";
			switch(state){
                case 1: description = "Pendeinte de cancelar"; break;
                case 2: description = "Cancelado"; break;
                case 3: description = "Cancelando..."; break;
                default: description = "";break;
			}
			return description;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
