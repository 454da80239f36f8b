/*
 * Builds a count label from the number and a localized word from AppResources. Only exactly 1 uses
 * the singular Guest resource, so 0 and 3 both get the plural Guests resource, for example "3 "
 * followed by that text.
 */
using System;
using System.Globalization;
using BridaLix.Resx;
using Xamarin.Forms;

namespace BridaLix
{
	public class IntToGuestNomFormatConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			int ticket = (int)value;
            string strTicket;
            if(ticket == 1){
                strTicket = string.Format("{0} {1}", ticket, AppResources.Guest);
            }else{
				strTicket = string.Format("{0} {1}", ticket, AppResources.Guests);
            }

            return strTicket;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
