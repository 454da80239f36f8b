/*
 * Chooses an image file name for a bill's review state: 0, 1 and 2 map to the verifying, approved
 * and rejected images, and any other value maps to an empty string.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
	public class IntReviewStateToImageConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			int reviewState = (int)value;
            string image = "";
            switch (reviewState)
            {
                case 0: image = "BillVerifying.png"; break;
                case 1: image = "BillApproved.png"; break;
                case 2: image = "BillRejected.png"; break;
            }

			return image;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
