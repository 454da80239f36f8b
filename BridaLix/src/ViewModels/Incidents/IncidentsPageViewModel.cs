/*
 * Loads the incident list from "incidencias/V2_0_8" and shows one of four outcomes: the list, an
 * empty state, no connection, or a bad-request panel. LoadData runs from the constructor and from
 * ReconectarCommand. It is also the retry handed to App.Logout.CheckToken, and it runs whenever a
 * "RecargarIncidentes" message comes from MainPageViewModel or IncidentDetailsPageViewModel.
 * Selecting an item opens IncidentDetailsPage for IncidenciasSelected, and the add command opens
 * IncidentNewPage.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Windows.Input;
using BridaLix.Models;
using BridaLix.Services;
using BridaLix.ViewModels.Main;
using BridaLix.Views.Incidents;
using Xamarin.Forms;

namespace BridaLix.ViewModels.Incidents
{
    public class IncidentsPageViewModel : ObservableObject
    {
        private bool _showBadRequest;
        private bool _noconexion;
        private bool _indicador;
        private bool _showItems;
        private bool _showEmptyState;

        public bool ShowEmptyState
        {
            get
            {
                return _showEmptyState;
            }

            set
            {
                SetProperty(ref _showEmptyState, value, nameof(ShowEmptyState));
            }
        }

        public bool ShowBadRequest
        {
            get
            {
                return _showBadRequest;
            }

            set
            {
                SetProperty(ref _showBadRequest, value, nameof(ShowBadRequest));
            }
        }

        public bool Noconexion
        {
            get
            {
                return _noconexion;
            }

            set
            {
                SetProperty(ref _noconexion, value, nameof(Noconexion));
            }
        }

        public bool Indicador
        {
            get
            {
                return _indicador;
            }

            set
            {
                SetProperty(ref _indicador, value, nameof(Indicador));
            }
        }

        public bool ShowItems
        {
            get
            {
                return _showItems;
            }

            set
            {
                SetProperty(ref _showItems, value, nameof(ShowItems));
            }
        }

        /// <summary>
        /// Replaced only when a load returns OK, so earlier items remain after a failed reload.
        /// </summary>
        public List<IncidentsModel> IncidenciasLista
        {
            get
            {
                return _incidenciasLista;
            }

            set
            {
                SetProperty(ref _incidenciasLista, value, nameof(IncidenciasLista));
            }
        }

        /// <summary>
        /// Must be set before ItemSelectedCommand runs, because ItemSelected passes it straight to
        /// the details page.
        /// </summary>
        public IncidentsModel IncidenciasSelected
        {
            get
            {
                return _incidenciasSelected;
            }

            set
            {
                SetProperty(ref _incidenciasSelected, value, nameof(IncidenciasSelected));
            }
        }

        private IncidentsModel _incidenciasSelected;

        private List<IncidentsModel> _incidenciasLista;

        public Command AgregarIncidenteCommand { get; set; }
        public Command ItemSelectedCommand { get; set; }
        public ICommand ReconectarCommand { get; set; }
        public INavigation Navigation { get; set; }
        public IConfigService _ConfigService { get; set; }

        public IncidentsPageViewModel(INavigation nav, IConfigService configService)
        {
            Navigation = nav;
            _ConfigService = configService;
            AgregarIncidenteCommand = new Command(() => { NuevoIncidente(); });
            ItemSelectedCommand = new Command(() => { ItemSelected(); });
            ReconectarCommand = new Command(() => { Reconectar(); });
            // Each subscription is tied to one sender type, so the same message from another
            // sender type does not reload the list. The string argument is ignored.
            MessagingCenter.Subscribe<MainPageViewModel, string>(this, "RecargarIncidentes", (sender, arg) =>
            {
                LoadData();
            });

            MessagingCenter.Subscribe<IncidentDetailsPageViewModel, string>(this, "RecargarIncidentes", (sender, arg) =>
            {
                LoadData();
            });

            LoadData();
        }

        public void Reconectar()
        {
            LoadData();
        }

        private async void ItemSelected()
        {
            await Navigation.PushAsync(new IncidentDetailsPage(IncidenciasSelected));
        }

        /// <summary>
        /// Public async void so it can be passed to App.Logout.CheckToken as a retry callback.
        /// </summary>
        public async void LoadData()
        {
            try
            {
                // Clearing every state flag first means only the one flag chosen below is true
                // afterwards.
                ShowItems = false;
                ShowBadRequest = false;
                ShowEmptyState = false;
                Noconexion = false;
                Indicador = true;
                var service = new HttpHelper<List<IncidentsModel>>();
                List<IncidentsModel> respuesta =
                    await service.GetRestServiceDataAsync("incidencias/V2_0_8");

                // OK publishes the list, NoContent shows the empty state, a status cast to 0 shows
                // no connection, Unauthorized goes to token checking, and any other status shows
                // the bad-request panel.
                if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                {
                    IncidenciasLista = respuesta;
                    ShowItems = true;
                }
                else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
                {
                    App.Logout.CheckToken(LoadData, ErrorToken);
                }
                else if (service.StatusServer.StatusCode == HttpStatusCode.NoContent)
                {
                    ShowEmptyState = true;
                }
                else if ((int)service.StatusServer.StatusCode == 0)
                {
                    Noconexion = true;
                }
                else
                {
                    ShowBadRequest = true;
                }
                Indicador = false;
            }
            catch
            {
                // An exception clears the other flags and the indicator and falls back to the
                // bad-request panel.
                ShowItems = false;
                ShowEmptyState = false;
                Noconexion = false;
                Indicador = false;
                ShowBadRequest = true;
            }
        }

        /// <summary>
        /// State 1 shows the no-connection state and 2 shows the bad-request panel; other values
        /// change nothing.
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

        private async void NuevoIncidente()
        {
            await Navigation.PushAsync(new IncidentNewPage());
        }
    }
}
