/*
 * Invitation kinds with explicit values; 2 is skipped, so Node is 3.
 */
namespace BridaLix.Helpers.Enums
{
    public enum TipoInvitacion
    {
        QrCode = 0,
        AccessLink = 1,
        Node = 3
    }
}
