/*
 * Rechecks the user's role with the server unless a ten-second waiting period from an earlier
 * check is still running. When the server reports a role change, it stores the new token and role
 * and signals the home page to reload. Verificar gates the check with a "TiempoRol" entry in local
 * string storage. MedirTiempo sets that entry and the timer's handler clears it. VerificarRol
 * accepts a new token only if its SHA-256 hash, with a fixed key appended, matches the hash sent
 * alongside it.
 */
using BridaLix.Models;
using BridaLix.Services;
using System;
using System.Security.Cryptography;
using System.Text;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BridaLix.Data
{
    public class VerifyRole
    {
        /// <summary>
        /// The 10000 ms interval is the 10-second wait before "TiempoRol" is cleared again.
        /// </summary>
        System.Timers.Timer timer = new System.Timers.Timer(10000);
        public VerifyRole()
        {
        }
        public async void MedirTiempo()
        {
            await App.LocalStringStorage.SaveLocalData("TiempoRol", "Espera");
            timer.Elapsed += tiempoDeEspera;
            timer.Start();
        }

        private async void tiempoDeEspera(object sender, System.Timers.ElapsedEventArgs e)
        {
            timer.Stop();
            await App.LocalStringStorage.SaveLocalData("TiempoRol", null);
        }
        //Verifica si se puede verificar el rol de usuario
        public void Verificar()
        {
            string ComprobarTiempo;
            
            // This is read before MedirTiempo stores "Espera". So the first call sees null and
            // checks the role, while a call before the timer fires sees "Espera" and skips the
            // check.
            ComprobarTiempo = App.LocalStringStorage.GetLocalData("TiempoRol");
            MedirTiempo();
            
            if (ComprobarTiempo == null)
            {
                VerificarRol();
            }
        }

        public async void VerificarRol()
        {
            try
            {
                var tokenBridalix = App.Database.GetToken();
                // A null token object throws here and is swallowed by the outer catch, as is any
                // request failure.
                if (tokenBridalix.token != "" && tokenBridalix.token != null)
                {
                    var HttpHelperClass = new HttpHelper<VerificarTokenModel>();
                    var model = await HttpHelperClass.GetRestServiceDataAsync($"Account/VerificarRol/");

                    if (HttpHelperClass.StatusServer.StatusDescription == "OK")
                    {
                        // Nothing changes unless the reply flags the current role as incorrect.
                        if (model.RolCorrecto == false)
                        {
                            string key = "<ROLE_HASH_KEY>";
                            // Both hashes are upper-case hex compared case-sensitively, so the
                            // server's TokenHash must be upper-case too.
                            if (GenerarHashSha256(model.Token + key) == model.TokenHash)
                            {
                                int tipoRol = ObtainUserType.ObtainRole(model.Token);
                                tokenBridalix.UserType = tipoRol;
                                tokenBridalix.token = model.Token;
                                await App.Database.SaveTokenAsync(tokenBridalix);
                                App.LoginUserStatus.UserType = tipoRol;
                                App.LoginUserStatus.TokenString = tokenBridalix.token;
                                try
                                {
                                    // Vibration can throw on devices without support, and that
                                    // must not stop the reload message below.
                                    Xamarin.Essentials.Vibration.Vibrate(TimeSpan.FromSeconds(1));
                                }
                                catch { }
                                MessagingCenter.Send(this, "RecargarPaginaHome", "");
                            }
                        }
                    }
                }
            }
            catch { }
        }
        private string GenerarHashSha256(string cadena)
        {
            try
            {
                using (SHA256 sha256 = SHA256.Create())
                {
                    byte[] hashBytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(cadena));
                    // BitConverter produces dash-separated upper-case pairs. Removing the dashes
                    // leaves 64 hex characters.
                    return BitConverter.ToString(hashBytes).Replace("-", "");
                }
            }
            catch
            {
                // This marker never equals a 64-character hash, so a hashing failure rejects the
                // token.
                return "Error";
            }
        }
    }
}
