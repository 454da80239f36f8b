/*
 * Formats a count with the singular or plural event request word from AppResources. The singular
 * is used only when the count is exactly 1, so 2 gives "2 " followed by the plural resource.
 */
using System;
using System.Globalization;
using BridaLix.Resx;
using Xamarin.Forms;

namespace BridaLix
{
	public class IntToSolicitudeNomFormartConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			int ticket = (int)value;
			string strTicket;
			if (ticket == 1){
				strTicket = string.Format("{0} {1}", ticket, AppResources.EventRequest);
			}else{
				strTicket = string.Format("{0} {1}", ticket, AppResources.EventRequests);
			}

			return strTicket;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
