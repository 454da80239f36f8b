namespace BridaLix
{
    /// <summary>
    /// Tipo of a booth notice sent to a family (NotificacionesGuardia/AvisoCaseta).
    /// </summary>
    public enum MessageAdviceTypes
    {
        Food = 1,
        Visit = 2,
        Package = 3,
        Transport = 4,
        Receipt = 5
    }
}
