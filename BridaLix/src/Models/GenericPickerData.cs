/*
 * A picker entry pairing display text with an integer id.
 */
namespace BridaLix.Models
{
    public class GenericPickerData
    {
        public string Value { get; set; }
        public int Id { get; set; }
    }
}
