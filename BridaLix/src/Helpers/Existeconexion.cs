/*
 * Records the outcome of a connection check. Conectado sets a status text on App.LoginUserStatus
 * and the IsServerResponding flag, then returns the inverse of its argument.
 */
namespace BridaLix.Helpers
{
    public class  Existeconexion
    {
        public bool Conectado(bool conexion)
        {
            // The result is inverted: it is true only when the connection failed.
            if (conexion)
            {
                App.LoginUserStatus.Problemaconexion = "Ok";
                IsServerResponding = true;
                return false;
            }
            else
            {
                App.LoginUserStatus.Problemaconexion = "Problema conexion";
                IsServerResponding = false;
                return true;
            }
           

        }

        public bool IsNetWorkConnected{ get; set; }
        public bool IsServerResponding { get; set; }

        public string OneSignalId { get; set; }

        public Existeconexion() 
        {
            
        }

    }
}
