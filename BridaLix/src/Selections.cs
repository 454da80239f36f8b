namespace BridaLix
{
    /// <summary>
    /// Yes/no flags stored as integers by the server, such as AperturaRemotaGuardia.
    /// </summary>
    public enum Selections
    {
        Yes = 1
    }
}
