/*
 * Numbers charge kinds explicitly from 1 to 6, so the default zero matches no member.
 */
namespace BridaLix.Helpers.Enums
{
    public enum CargosTipos
    {
        General = 1,
        Manual = 2,
        Anual = 3,
        Mensual = 4,
        Recargos = 5,
        Compras = 6
    }
}
