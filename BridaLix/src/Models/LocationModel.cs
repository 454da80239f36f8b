/*
 * A latitude and longitude pair in doubles.
 */
using System;

namespace BridaLix.Models
{
    public class LocationModel
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }

        /// <summary>
        /// Joins both values with a comma and a space, so 19.4 and -99.1 give "19.4, -99.1". With
        /// no format provider, the decimal separator follows the current culture.
        /// </summary>
        public string Coordinate()
        {
            return String.Format("{0}, {1}", Latitude, Longitude);
        }
    }
}
