using System;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
	/// <summary>
	/// One to many converter. For use in XAML data bindings.
	/// </summary>
	public class OneToManyConverter : IValueConverter
	{
		/// <summary>
		/// Converts a value.
		/// </summary>
		/// <returns>The converted value.</returns>
		/// <param name="value">Value.</param>
		/// <param name="targetType">Target type.</param>
		/// <param name="parameter">Parameter.</param>
		/// <param name="culture">Culture.</param>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The repeat count comes from the parameter, either as an int or as a string. An
			// unparseable string leaves it at 0.
			int count = 0;
			if (parameter is int)
            {
                int index = (int)parameter;
                count = index;
            }
			else
			{
				var str = parameter as string;
				if (str != null)
					int.TryParse(str, out count);
			}
			if (count > 0)
			{
				// The same value is repeated count times, each paired with its index. Example:
				// count 3 gives indices 0, 1 and 2.
				var result = new object[count];
				for (int i = 0; i < count; i++)
				{
					result[i] = new {
						Element = value,
						Index = i
					};
				}
				return result;
			}
			else
			{
				// A count of zero or less still yields one entry at index 0, so the result is
				// never empty.
				return new[] { new {
						Element = value,
						Index = 0
					}};
			}
		}

		/// <summary>
		/// Converts a value back.
		/// Not implemented.
		/// </summary>
		/// <returns>The value back.</returns>
		/// <param name="value">Value.</param>
		/// <param name="targetType">Target type.</param>
		/// <param name="parameter">Parameter.</param>
		/// <param name="culture">Culture.</param>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
