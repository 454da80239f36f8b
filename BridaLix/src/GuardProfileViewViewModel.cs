/*
 * Shows the guard's profile and the app version, and lets the guard log out. The constructor
 * stores the navigation and wires LogOutCommand to LogOut. It then copies
 * RutaBase.AppResidentVersion into AppVersion and starts LoadData, which asks the "Guardia"
 * endpoint for a GuardProfileModel. An OK response with a non-null body replaces MainProfile. An
 * Unauthorized response hands LoadData back to App.Logout.CheckToken as the retry. Any other
 * status leaves the profile as it was.
 */
using System;
using System.Windows.Input;
using System.Net;
using Xamarin.Forms;
using BridaLix.Models;
using BridaLix.Services;

namespace BridaLix
{
    public class GuardProfileViewViewModel : ObservableObject
    {
        #region Properties


        public string AppVersion
        {
            get { return _appVersion; }
            set { SetProperty(ref _appVersion, value); }
        }
        public GuardProfileModel MainProfile
        {
            get { return _mainProfile; }
            set { SetProperty(ref _mainProfile, value); }
        }

        #endregion

        #region Events

        #endregion

        #region Commands

        public ICommand LogOutCommand { get; set; }

        #endregion

        #region Vars

        private GuardProfileModel _mainProfile;
        private string _appVersion;

        #endregion

        #region Services

        #endregion

        #region Design properties

        #endregion

        #region Navigation

        public INavigation Navigation { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Vista modelo para el perfil del guardia
        /// </summary>
        public GuardProfileViewViewModel(INavigation navigation) : base(false)
        {
            Navigation = navigation;

            LogOutCommand = new Command(() =>
            {
                LogOut();
            });

            AppVersion = RutaBase.AppResidentVersion;

            // LoadData is async void and runs only up to its first await here, so the constructor
            // returns while MainProfile is still null and the view fills in later.
            LoadData();
        }

        #endregion

        #region Commands methods

        public async void LoadData()
        {
            var service = new HttpHelper<GuardProfileModel>();
            var list = await service.GetRestServiceDataAsync("Guardia");
            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                if (list != null)
                {
                    MainProfile = list;
                }
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
            {
                // LoadData is passed as the retry callback; the null second argument means no
                // error callback is given for this page.
                App.Logout.CheckToken(LoadData, null);
            }
        }

        public async void LogOut()
        {
            // The LogActivityModel text names this page and method, so the logout is logged with
            // where it came from.
            App.Logout.LogOut(Navigation, new LogActivityModel{Actividad = "Activity: logOut, AplicationPage: GuardProfileView, Method: LogOut"});
        }
        #endregion

    }
}
