namespace BridaLix
{
    public static class SecurityService
    {
        public static class Validations
        {
            /// <summary>
            /// State passed to a CheckToken error callback: 1 no connection, 2 any other failure.
            /// </summary>
            public enum SecurityState
            {
                ConnectionError = 1,
                ProcessError = 2
            }
        }
    }
}
