/*
 * Seven visit kinds numbered 1 to 7; VisitanteLinkAcceso and RecurrenteLinkAcceso are 6 and 7.
 */
namespace BridaLix.Helpers.Enums
{
    public enum TipoVisita
    {
        Visitante = 1,
        Transporte = 2,
        Evento = 3,
        Proveedor = 4,
        Empledo = 5,
        VisitanteLinkAcceso = 6,
        RecurrenteLinkAcceso = 7
    }
}
