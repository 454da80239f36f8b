/*
 * Names the kind of identification document for an integer code, with 0 to 3 each mapped to fixed
 * Spanish text and any other value to an empty string; the value must be a boxed int.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
	public class intTipoIdentificacionToStringConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			int id = (int)value;
			string newId = "";
			switch (id){
				case 0: newId = "Sin identificación"; break;
				case 1: newId = "Credenical de elector"; break;
				case 2: newId = "Licencia de conducir"; break;
				case 3: newId = "Pasaporte"; break;
			}
			return newId;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
