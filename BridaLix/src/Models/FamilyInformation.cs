/*
 * Carries a family name with its member count and card count.
 */
namespace BridaLix.Models
{
    public class FamilyInformation
    {
        public string FamilyName { get; set; }
        public int Members { get; set; }
        public int TarjetasCount { get; set; }
    }
}
