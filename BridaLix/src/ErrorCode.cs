namespace BridaLix
{
    /// <summary>
    /// State passed to a CheckToken error callback: 1 no connection, 2 any other failure.
    /// </summary>
    public enum ErrorCode
    {
        CONNEXION = 1,
        BADREQUEST = 2
    }
}
