using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
	/// <summary>
	/// Item at index converter. For use in XAML data bindings.
	/// </summary>
	public class ItemAtConverter : IValueConverter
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
			// The index comes from the parameter, either as an int or as a string. An unparseable
			// string leaves the index at 0.
			int index = 0;
			if (parameter is int)
				index = (int)parameter;
			else
			{
				var str = parameter as string;
				if (str != null)
					int.TryParse(str, out index);
			}
			// Only IList values are indexed. Any other value, including null, is returned
			// unchanged.
			var ienum = value as IList;
			if (ienum != null)
			{
				// An index past the end gives null instead of throwing. A negative index is not
				// caught here.
				return (ienum.Count <= index)
                    ? null
					: ienum[index];
			}
			return value;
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
