/*
 * Pairs a name string with a lada string.
 */
namespace BridaLix
{
    public class InternationalLadas
    {
        public string name { get; set; }
        public string lada { get; set; }
    }
}
