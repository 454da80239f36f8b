/*
 * Wraps a single family code string.
 */
namespace BridaLix.Models
{
    public class CodigoFamiliaModel
    {
        public string FamilyCode { get; set; }
    }
}
