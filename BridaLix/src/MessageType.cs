namespace BridaLix
{
    /// <summary>
    /// Post.Category values of the notifications a guard opens; the same numbers the resident
    /// list reads (1 and 2 notices, 4 emergency, 7 incidents).
    /// </summary>
    public enum MessageType
    {
        Announcement = 1,
        Information = 2,
        Emergency = 4,
        IncidentCommentReport = 7
    }
}
