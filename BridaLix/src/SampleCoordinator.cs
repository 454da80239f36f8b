namespace BridaLix
{
    /// <summary>
    /// Keeps the options menu entry chosen last.
    /// </summary>
    public static class SampleCoordinator
    {
        public static MenuModel SelectedSample { get; set; }
    }
}
