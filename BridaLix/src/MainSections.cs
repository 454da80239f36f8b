namespace BridaLix
{
    /// <summary>
    /// Tab index of a main page section, as ISectionService counts them.
    /// </summary>
    public enum MainSections
    {
        NotifySection = 3
    }
}
