using System.Collections.Generic;

namespace BridaLix
{
    public static class RestConstants
    {
        /// <summary>
        /// Localities offered for a visit, by Device.RuntimePlatform; each entry holds two.
        /// </summary>
        public static IDictionary<string, string[]> LocalityCities = new Dictionary<string, string[]>
        {
            ["Android"] = new[] { "Local", "Foránea" },
            ["iOS"] = new[] { "Local", "Foránea" }
        };
    }
}
