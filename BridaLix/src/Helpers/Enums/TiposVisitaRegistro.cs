/*
 * Unlike the other visit enums, this one starts at zero, so Normal is the default.
 */
namespace BridaLix.Helpers.Enums
{
    public enum TiposVisitaRegistro
    {
        Normal = 0,
        Empleado = 1,
        Transporte = 2,
        Comida =3,
        Paqueteria = 4,
        Proveedor = 5
    }
}
