/*
 * Report payload with a family count and per-family FamilyInformation entries.
 */
using System.Collections.Generic;
namespace BridaLix.Models
{
    public class TarjetasReportMode
    {
       

        public int FamilyCount { get; set; }
        public List<FamilyInformation> FamilyInformation { get; set; }
    }
}
