/*
 * Splits a bound sequence into consecutive groups of a fixed size so a layout can show several
 * items per row. Convert reads the group size from the binding parameter and, when it is positive,
 * passes the sequence to GetElements; otherwise the value is returned unchanged. Each group is an
 * anonymous object whose Items property holds an array of elements, and the last group is
 * shortened to the number of leftover elements.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix
{
    /// <summary>
    /// Grouped converter. For use in XAML data bindings.
    /// </summary>
    public class ListToGroupsConverter : IValueConverter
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
            // The parameter may be an int or a numeric string. A failed parse, or any other type,
            // leaves the size at 0, which turns grouping off.
            int groupSize = 0;
            if (parameter is int)
                groupSize = (int)parameter;
            else
            {
                var str = parameter as string;
                if (str != null)
                    int.TryParse(str, out groupSize);
            }
            if (groupSize > 0)
            {
                var ienum = value as IEnumerable;
                if (ienum != null)
                {
                    return GetElements(groupSize, ienum);
                }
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

        /// <summary>
        /// Builds the groups in one pass: counter is the slot for the next element, and it wraps to
        /// 0 when a group fills, at which point the full array is added.
        /// </summary>
        Collection<object> GetElements(int groupSize, IEnumerable elements)
        {
            Collection<object> result = new Collection<object>();
            int counter = 0;
            object[] currentGroup = null;
            foreach (var element in elements)
            {
                if (counter == 0)
                {
                    currentGroup = new object[groupSize];
                }
                currentGroup[counter] = element;
                counter = (counter + 1) % groupSize;
                if (counter == 0)
                {
                    result.Add(new { Items = currentGroup });
                }
            }
            // Leftover elements leave counter above zero. For example, 7 items with size 3 end
            // with counter 1, so the last group is copied into a one-element array. An empty
            // sequence adds no groups.
            if (counter > 0)
            {
                if (counter < groupSize)
                {
                    var previousGroup = currentGroup;
                    currentGroup = new object[counter];
                    Array.Copy(previousGroup, currentGroup, counter);
                }
                result.Add(new { Items = currentGroup });
            }
            return result;
        }
    }
}
