/*
 * Wraps a non-empty stream in an ImageSource, and otherwise returns the "BillIcon" image name as a
 * fallback.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
	public class StreamToImageSourceConverter : IValueConverter
	{		
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			System.IO.Stream Valor = (System.IO.Stream)value;

			if(Valor != null && Valor.Length >0) 
				return ImageSource.FromStream(() => { Valor.Position = 0; return Valor; });

		    return "BillIcon";  
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
