/*
 * Pairs a state name with its integer value.
 */
namespace BridaLix.Models
{
    public class IndicentStateModel
    {
        public string Name { get; set; }
        public int State { get; set; }
    }
}
