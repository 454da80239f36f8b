/*
 * Builds a two-entry list of locality city names, read from a per-platform table in RestConstants
 * keyed by the current runtime platform.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace BridaLix
{
    public class CitiesHomeVisit
    {
        public string CityLocality { get; set; }

        public static List<CitiesHomeVisit> RetriveLocalityCities()
            => new List<CitiesHomeVisit>()
            {
                new CitiesHomeVisit()
                {
                    // The entry at index 1 is placed first and the entry at index 0 second.
                    CityLocality = RestConstants.LocalityCities[Device.RuntimePlatform][1]
                },
                new CitiesHomeVisit()
                {
                    CityLocality = RestConstants.LocalityCities[Device.RuntimePlatform][0]
                }
            };
    }
}
