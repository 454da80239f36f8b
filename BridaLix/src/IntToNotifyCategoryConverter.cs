/*
 * Names a notification category: 1 gives "Aviso del comité" and every other value gives "Logro",
 * which matches the split in IntCategoryToBannerStringConverter.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
	public class IntToNotifyCategoryConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			int category = (int)value;
			string strCategory = "";
			if(category == 1){
				strCategory = "Aviso del comité";
			}else{
				strCategory = "Logro";
			}
			return strCategory;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
