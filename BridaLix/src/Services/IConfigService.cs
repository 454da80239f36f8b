/*
 * Reads connection and user login status, and records whether the server is responding.
 */
using BridaLix.Data;

namespace BridaLix.Services
{
    public interface IConfigService
    {
        Helpers.Existeconexion GetConection();
        void SetConectionState(bool IsServerResponding);
        LoginStatus GetUserStatus();

    }
}
