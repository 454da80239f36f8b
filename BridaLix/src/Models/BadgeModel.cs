/*
 * Wraps a single integer count under a lowercase badge property.
 */
namespace BridaLix.Models
{
    public class BadgeModel
    {
        public int badge { get; set; }
    }
}
