/*
 * Exposes the app-wide connection object and login status held as static members of App, and lets
 * callers record whether the server is responding.
 */
using BridaLix.Data;
using BridaLix.Helpers;

namespace BridaLix.Services
{
    public class ConfigService : IConfigService
    {
        public Existeconexion GetConection()
        {
            return App.Conexion;
        }

        public LoginStatus GetUserStatus()
        {
            return App.LoginUserStatus;
        }

        public void SetConectionState(bool IsServerResponding)
        {
            App.Conexion.IsServerResponding = IsServerResponding;
        }
    }
}
