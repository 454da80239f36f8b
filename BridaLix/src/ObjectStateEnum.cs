namespace BridaLix
{
    /// <summary>
    /// Change state of an edited record sent back to the server.
    /// </summary>
    public enum ObjectStateEnum
    {
        None = 0,
        Modified = 1,
        Deleted = 2
    }
}
