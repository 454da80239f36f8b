namespace BridaLix
{
    /// <summary>
    /// EntradaSalida of a registered visit: 1 entry, 2 exit, 0 when the door gives neither.
    /// </summary>
    public enum DataEntryType
    {
        Unknown = 0,
        EntryForQR = 1,
        OutgoingForQR = 2
    }
}
