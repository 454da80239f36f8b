/*
 * Holds session state loaded from TokenRepository when it is constructed: whether a non-empty
 * token exists, its text and the user type. It also declares fields for a connection message and
 * the general configuration, which it does not set itself. Calling LoadToken again refreshes the
 * token fields.
 */
using BridaLix.Models;
using BridaLix.Repositories;
using Xamarin.Forms;

namespace BridaLix.Data
{
    public class LoginStatus
    {
        public string Problemaconexion { get; set; }


        public bool ExisteToken { get; set; }

        public int UserType { get; set; }

        public string TokenString { get; set; }

        public bool EstaCargadaConfiguracionGeneral { get; set; }

        public ConfigsGeneralesModel configsGenerales { get; set; }
        


        public LoginStatus()
        {
            LoadToken();

        }

        public void LoadToken()
        {
            
            // ExisteToken is reset first, so a failed or empty read never leaves it true from an
            // earlier call.
            ExisteToken = false;
            TokenRepository tokenRepository = new TokenRepository();
           
            Token tokenModel = tokenRepository.GetToken();

            if (tokenModel != null)
            {

                UserType = tokenModel.UserType;

              

                TokenString = tokenModel.token;

                // ExisteToken becomes true only for a non-null, non-empty token. UserType is still
                // copied when the token is empty.
                if (TokenString != null && TokenString != "")
                {
                    ExisteToken = true;
                }
                else
                {
                    ExisteToken = false;
                }
            }
            else
            {
                ExisteToken = false;
            }

            
        }



        

    }
}
