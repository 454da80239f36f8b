using System;

namespace BridaLix
{
    /// <summary>
    /// Backend addresses and the app version sent to it. The server root comes from the
    /// environment variable BRIDALIX_API_URL (default http://127.0.0.1:5080/) and is read on
    /// every access, so it can be set before the app starts.
    /// </summary>
    public static class RutaBase
    {
        private const string VariableServidor = "BRIDALIX_API_URL";
        private const string ServidorPorDefecto = "http://127.0.0.1:5080/";

        /// <summary>
        /// Web server root (admin panel, event pre-registration links); always ends with '/'.
        /// </summary>
        public static string rutaServidorBridalix
        {
            get
            {
                string ruta = Environment.GetEnvironmentVariable(VariableServidor);
                if (string.IsNullOrWhiteSpace(ruta))
                {
                    ruta = ServidorPorDefecto;
                }
                return ruta.EndsWith("/") ? ruta : ruta + "/";
            }
        }

        /// <summary>
        /// REST base; HttpHelper appends routes such as "Account/Login_V2_0_5".
        /// </summary>
        public static string rutaBase => rutaServidorBridalix + "api/";

        /// <summary>
        /// Script that opens a door by phone call when the panel cannot be reached.
        /// </summary>
        public static string phpCall => rutaServidorBridalix + "php/abrirPuerta.php";

        public static string AppResidentVersion => "3.0.0";
    }
}
