namespace BridaLix
{
    /// <summary>
    /// TipoIdentificacion of a registered visit: 0 none, 1 voter card, 2 driving licence,
    /// 3 passport (as the guard's picker lists them), 4 a scanned QR invitation.
    /// </summary>
    public enum IdentificationType
    {
        QR = 4
    }
}
