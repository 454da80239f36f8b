/*
 * Picks a banner image file name from an integer category: 1 gives "AvisoBanner.png" and every
 * other value, including 0 and negatives, gives "LogroBanner.png".
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    public class IntCategoryToBannerStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int tipoBanner = (int)value;
            string banner = "";
            if (tipoBanner == 1){
                banner = "AvisoBanner.png";
            }else{
                banner = "LogroBanner.png";
            }
            return banner;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
