/*
 * Turns a boxed double number of seconds into short display text: seconds alone under a minute,
 * minutes and seconds under an hour, "1h" at exactly an hour, and hours and minutes above that,
 * with null shown as "0s".
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
	public class DoubleToStrTimeConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			string time = "0s";
			if(value!=null){
				int secs = System.Convert.ToInt32((Double)value);
				if(secs < 60){
					time = string.Format("{0}s", secs);
				}else if(secs < 3600){
					int seconds0;
					int minutes;
					minutes = secs / 60;
					seconds0 = (secs-(minutes*60));
					time = string.Format("{0}min {1}s", minutes, seconds0);
				}else if(secs == 3600){
					time = "1h";
				}else if(secs > 3600){
					int hours;
					int minutes;
					// For 3725 seconds this gives 1 hour and (3725 - 3600) / 60 = 2 minutes, so
					// "1h 2min"; the remaining seconds are dropped.
					hours = secs / 3600;
					minutes = (secs - (3600*hours))/60;
					time = string.Format("{0}h {1}min", hours, minutes);
				}
			}
			return time;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
