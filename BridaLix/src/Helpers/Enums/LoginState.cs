/*
 * Three explicitly numbered login outcomes starting at 1, leaving zero as an unnamed default.
 */
namespace BridaLix.Helpers.Enums
{
    public enum LoginState
    {
        Entro = 1,
        NoEntro = 2,
        CambiarInterfaz = 3
    }
}
