/*
 * Registration kinds numbered explicitly from 1 to 5, leaving zero unnamed.
 */
namespace BridaLix.Helpers.Enums
{
    public enum TiposRegistro
    {
        Manual = 1,
        Fotografias = 2,
        Qr = 3,
        Peaton = 4,
        Proveedor = 5
    }
}
