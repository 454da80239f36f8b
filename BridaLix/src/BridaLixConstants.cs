namespace BridaLix
{
    public static class BridaLixConstants
    {
        /// <summary>
        /// Values of a door's AperturaRemotaGuardia: whether the guard may open it from the app.
        /// </summary>
        public enum BtnGuardState
        {
            Enabled = 1
        }
    }
}
