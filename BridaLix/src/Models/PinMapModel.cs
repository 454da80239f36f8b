/*
 * Describes one map pin by type, LocationModel coordinate, label and address.
 */
namespace BridaLix.Models
{
    public class PinMapModel
    {
        public string PinType { get; set; }
        public LocationModel Coordinate { get; set; }
        public string PinLabel { get; set; }
        public string Adress { get; set; }
    }
}
