/*
 * Ends a session and checks tokens with the server. Both LogOut overloads save an empty token,
 * clear local keys and in-memory token fields, and wipe badge, notification and user data. They
 * also turn notifications off where a permissions row exists, then make a new LoginPage the root.
 * The navigation overload can first post an activity record. CheckToken sends the current token
 * with a salted SHA-256 hash. It stores the returned token and role and runs the callback only
 * when the reply's hash matches.
 */
using System.Net;

using Xamarin.Forms;

using BridaLix.Models;
using BridaLix.Services;
using BridaLix.Repositories;
using System;
using BridaLix.Views.Login;

namespace BridaLix.Helpers
{
    public class LogOutHelper
    {
        private string salt = "TOKEN_HASH_SALT_PLACEHOLDER";

        public async void LogOut(Page pagina)
        {
            Token tokenOut = new Token()
            {
                token = ""
            };

            // The token is overwritten with an empty string rather than removed.
            await App.Database.SaveTokenAsync(tokenOut);

            await App.LocalStringStorage.LimpiarRegistrosLocales();
            // The in-memory flags are reset here too, because LoginStatus only reads stored data
            // when constructed or when LoadToken runs.
            App.LoginUserStatus.ExisteToken = false;

            App.LoginUserStatus.TokenString = null;

            NotifyBadgeRepository notifyBadgeRepository = new NotifyBadgeRepository();
            notifyBadgeRepository.ClearData();

            NotifyRepository notifyRepository = new NotifyRepository();
            notifyRepository.ClearAllData();

            UserRepository userRepository = new UserRepository();
            userRepository.ClearData();

            //Notificaciones off
            PermissionsRepository permissionsRepository = new PermissionsRepository();
            if (permissionsRepository.GetPermissions() != null)
            {
                permissionsRepository.SetNotifyPermission(new Permissions()
                {
                    Notifications = false
                });
            }

            // Pops the old stack to its root before the main page is replaced. The second overload
            // skips this and only replaces the page.
            await pagina.Navigation.PopToRootAsync();



            // A new NavigationPage root discards the old navigation stack, so back navigation
            // cannot reach the logged-in pages.
            Application.Current.MainPage = new NavigationPage(new LoginPage());

        }

        public async void LogOut(INavigation navigation,LogActivityModel logActivity=null)
        {
            // Created first so UserData.UserName can be read for the activity text before
            // ClearData wipes the user data.
            UserRepository userRepository = new UserRepository();
            if (logActivity != null)
            {
                
                    HttpHelper<LogActivityModel> httpHelper = new HttpHelper<LogActivityModel>();

                    logActivity.Modifico = "Aplicacion: Morada, Usuario: "+ userRepository.UserData.UserName;
                    // The activity post is awaited before any local data is cleared.
                    await httpHelper.PostServiceDataNoReturnAsync("Account/LogActivity", logActivity);
                

            }
            
            Token tokenOut = new Token()
            {
                token = ""
            };

            await App.Database.SaveTokenAsync(tokenOut);

            await App.LocalStringStorage.LimpiarRegistrosLocales();
            App.LoginUserStatus.ExisteToken = false;

            App.LoginUserStatus.TokenString = null;

            NotifyBadgeRepository notifyBadgeRepository = new NotifyBadgeRepository();
            notifyBadgeRepository.ClearData();

            NotifyRepository notifyRepository = new NotifyRepository();
            notifyRepository.ClearAllData();

            userRepository.ClearData();

            //Notificaciones off
            PermissionsRepository permissionsRepository = new PermissionsRepository();
            if (permissionsRepository.GetPermissions() != null)
            {
                permissionsRepository.SetNotifyPermission(new Permissions()
                {
                    Notifications = false
                });
            }

            Application.Current.MainPage = new NavigationPage(new LoginPage());

        }
       

        public async void CheckToken(Action callBack, Action<int> errorCallBack = null)
        {
            string token = App.LoginUserStatus.TokenString;

            // The server check runs for any token other than the empty string.
            if (token != "")
            {
                HttpHelper<VerificarTokenModel> service = new HttpHelper<VerificarTokenModel>();

                string tokenToHash = GenerarHash.GenerarHashSha256(token + salt);

                // The request carries both the token and its salted SHA-256 hash.
                VerificarTokenModel res = await service.PostServiceDataAsync("Account/ExpiracionToken",
                    new VerificarTokenModel()
                    {
                        Token = token,
                        TokenHash = tokenToHash
                    });


                if (service.StatusServer.StatusCode == HttpStatusCode.OK)                
                {

                    if (res != null && res.Token != null && res.Token != "" )
                    {


                       
                        TokenRepository tokenRepository = new TokenRepository();

                        string hashToken = GenerarHash.GenerarHashSha256(res.Token + salt);

                        // The returned token is accepted only when hashing it with the same salt
                        // reproduces the server's TokenHash. Otherwise nothing is saved and
                        // neither callback runs.
                        if (hashToken == res.TokenHash)
                        {

                            // The role saved with the token is derived from the new token by
                            // ObtainUserType.ObtainRole.
                            int roleId = ObtainUserType.ObtainRole(res.Token);

                            await App.Database.SaveTokenAsync(new Token
                            {
                                token = res.Token,
                                UserType = roleId
                            });

                            // Only TokenString is refreshed in memory; ExisteToken and UserType on
                            // LoginUserStatus keep their values.
                            App.LoginUserStatus.TokenString = res.Token;

                            callBack?.Invoke();
                        }
                      




                    }

                }
                else if ((int) service.StatusServer.StatusCode == 0)
                {
                    // A status code of 0 gives error code 1 and any other non-OK status gives 2.
                    // An OK reply with an empty token or a mismatched hash calls neither callback.
                    errorCallBack?.Invoke(1);
                }
                else
                {
                    errorCallBack?.Invoke(2);
                }


            }


        }
    }
}
