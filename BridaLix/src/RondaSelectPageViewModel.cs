/*
 * Lists the available rondas and opens the chosen one. LoadData fetches them once from the
 * constructor and maps the HTTP status to the view flags. ItemSelected makes sure location
 * permission is granted before it pushes the ronda page modally. The view writes the selection
 * through RondaSelected, which raises no change notification.
 */
using BridaLix.Controls;
using BridaLix.Models;
using BridaLix.Services;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace BridaLix
{
    public class RondaSelectPageViewModel : ObservableObject
    {
        #region Attributes
        bool _noContent;
        bool _indicator;
        bool _showBadRequest;
        bool _noconexion;
        bool _showItems;
        List<RondaModel> _rondasList;
        RondaModel _rondaSelected;
        #endregion

        #region Propierties
        public bool ShowItems
        {
            get { return _showItems; }
            set
            {
                SetProperty(ref _showItems, value);
            }
        }
        public bool NoContent
        {
            get { return _noContent; }
            set
            {
                SetProperty(ref _noContent, value);
            }
        }
        public bool Indicator
        {
            get { return _indicator; }
            set
            {
                SetProperty(ref _indicator, value);
            }
        }
        public bool ShowBadRequest
        {
            get { return _showBadRequest; }
            set
            {
                SetProperty(ref _showBadRequest, value);
            }
        }
        public bool Noconexion
        {
            get { return _noconexion; }
            set
            {
                SetProperty(ref _noconexion, value);
            }
        }

        /// <summary>
        /// Plain setter without SetProperty, so the view is not notified when it changes; the
        /// constructor starts it as an empty RondaModel, so it is not null before any selection.
        /// </summary>
        public RondaModel RondaSelected {
            get { return _rondaSelected; }
            set { _rondaSelected = value; } 
        }
        public List<RondaModel> RondasList
        {
            get { return _rondasList; }
            set
            {
                SetProperty(ref _rondasList, value);
            }
        }
        public ICommand ItemSelectedCommand { get; set; }
        #endregion
        #region Services
        public IDialogService Dialog { get; set; }
        public INavigation Navigation { get; set; }
        #endregion

        public RondaSelectPageViewModel(INavigation navigation, IDialogService dialog) : base(false)
        {
            Navigation = navigation;
            Dialog = dialog;

            RondaSelected = new RondaModel();
            NoContent = false;
            Indicator = false;
            ShowBadRequest = false;
            Noconexion = false;
            ShowItems = false;

            ItemSelectedCommand = new Command(() => ItemSelected());
            LoadData();
        }

        /// <summary>
        /// Clears every state flag, fetches the list and sets an outcome flag from the status: 200
        /// shows the list, 204 the empty view, 0 the offline view, and other codes the error view,
        /// while 401 goes to a token check that may rerun this method.
        /// </summary>
        public async void LoadData()
        {
            Indicator = true;

            NoContent = false;
            ShowBadRequest = false;
            Noconexion = false;
            ShowItems = false;

            var service = new HttpHelper<List<RondaModel>>();
            var request = await service.GetRestServiceDataAsync("Rondas");

            if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.OK)
            {
                RondasList = request;
                ShowItems = true;
            }
            else if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {

                App.Logout.CheckToken(() => { this.LoadData(); }, ErrorToken);
               
            }
            else if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.NoContent)
            {
                NoContent = true;
            }
            else if ((int)service.StatusServer.StatusCode == 0)
            {
                Noconexion = true;
            }
            else
            {
                ShowBadRequest = true;
            }

            Indicator = false;
        }

        /// <summary>
        /// Failure callback for the token check: 1 shows the offline view and 2 the error view;
        /// other values change nothing.
        /// </summary>
        public void ErrorToken(int state)
        {
            switch (state)
            {
                case 1:
                    Noconexion = true;                    
                    break;
                case 2:
                    ShowBadRequest = true;
                    break;
            }
        }

        /// <summary>
        /// Opens the ronda page only once location permission is granted, and requests the
        /// permission when it is not yet granted.
        /// </summary>
        public async void ItemSelected()
        {
            if (RondaSelected != null)
            {
                //Primero checamos los permisos
                var status = await CrossPermissions.Current.CheckPermissionStatusAsync<LocationPermission>();

                if (status != PermissionStatus.Granted)
                {
                    // The explanation is shown before the system request only when the plugin
                    // reports that it should be.
                    if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.LocationWhenInUse))
                    {
                        await Dialog.ShowMessage("El permiso de localización es necesario", "Aviso");
                    }

                    status = await CrossPermissions.Current.RequestPermissionAsync<LocationPermission>();
                }

                if (status == PermissionStatus.Granted)
                {
                    await Navigation.PushModalAsync(new RondasPage(RondaSelected));
                }
                else if (status != PermissionStatus.Unknown)
                {
                    await Dialog.ShowMessage("El permiso de localización fue denegado", "Aviso");
                }

                
            }
        }
    }
}
