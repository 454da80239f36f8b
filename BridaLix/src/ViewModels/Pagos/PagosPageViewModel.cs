/*
 * Loads the current month's balance from "Pagos/Mes" and turns the response status into a set of
 * visibility flags for loading, results, no connection and bad request. ShowRecord comes from
 * App.LoginUserStatus.configsGenerales, which MainPageViewModel fills from the server or with
 * defaults. The commands push the history page and the current-month details page, and Reconectar
 * simply reruns LoadData.
 */
using BridaLix.Helpers;
using BridaLix.Models;
using BridaLix.Services;
using BridaLix.Views.Pagos;

using System;
using System.Net;
using System.Runtime.CompilerServices;
using System.Windows.Input;

using Xamarin.Forms;

namespace BridaLix.ViewModels.Pagos
{
    public class PagosPageViewModel : ObservableObject
    {
        #region [FIELD]

        /// <summary>
        /// Set to null at the start of each load, so nothing from the previous result stays on
        /// screen while a request is pending.
        /// </summary>
        private PagosModel _saldo;
        private bool _isLoading;
        private bool _ShowItems;
        private bool _showEmptyState;
        private bool _showCurrentMonthBadRequest;
        private bool _noconexion;
        private bool _mostrarVentanas;
        private bool _showCurrentMonth;
        private bool _showHistoryMonthsBadRequest;
        private bool _showHistoryMonthsNoContent;
        private bool _showList;
        private bool _adicionalesVisibles;
        private bool _visibleDetallesList;
        private string _detallesPosition;
        private string _detallesSize;
        private string _detallesTexto;
        private bool _showRecord;

        #endregion [FIELD]
        #region [COMMAND]

        public Command NavigateToHistoryCommand { get; set; }
        public Command DetallesCommand { get; set; }

        #endregion [COMMAND]
        #region [VARIABLES]

        public bool ShowList
        {
            get { return _showList; }
            set
            {
                SetProperty(ref _showList, value);
            }
        }

        public bool ShowHistoryMonthsNoContent
        {
            get { return _showHistoryMonthsNoContent; }
            set
            {
                SetProperty(ref _showHistoryMonthsNoContent, value);
            }
        }

        public bool ShowHistoryMonthsBadRequest
        {
            get { return _showHistoryMonthsBadRequest; }
            set
            {
                SetProperty(ref _showHistoryMonthsBadRequest, value);
            }
        }

        public bool ShowCurrentMonth
        {
            get { return _showCurrentMonth; }
            set
            {
                SetProperty(ref _showCurrentMonth, value);
            }
        }

        public bool ShowCurrentMonthBadRequest
        {
            get { return _showCurrentMonthBadRequest; }
            set
            {
                SetProperty(ref _showCurrentMonthBadRequest, value);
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

        public bool ShowEmptyState
        {
            get { return _showEmptyState; }
            set
            {
                SetProperty(ref _showEmptyState, value);
            }
        }

        public bool ShowItems
        {
            get { return _ShowItems; }
            set
            {
                SetProperty(ref _ShowItems, value);
            }
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                SetProperty(ref _isLoading, value);
            }
        }

        public bool VisibleDetallesList
        {
            get { return _visibleDetallesList; }
            set
            {
                SetProperty(ref _visibleDetallesList, value);
            }
        }

        public ICommand ReconectarCommand { get; set; }

        public PagosModel Saldo
        {
            get
            {
                return _saldo;
            }

            set
            {
                SetProperty(ref _saldo, value);
            }
        }

        public bool MostrarVentanas
        {
            get { return _mostrarVentanas; }
            set
            {
                SetProperty(ref _mostrarVentanas, value);
            }
        }

        public bool ShowRecord
        {
            get { return _showRecord; }
            set
            {
                SetProperty(ref _showRecord, value);
            }
        }

        public bool AdicionalesVisibles
        {
            get { return _adicionalesVisibles; }
            set
            {
                SetProperty(ref _adicionalesVisibles, value);
            }
        }

        public string DetallesPosition
        {
            get => _detallesPosition;
            set => SetProperty(ref _detallesPosition, value);
        }

        public string DetallesSize
        {
            get => _detallesSize;
            set => SetProperty(ref _detallesSize, value);
        }

        public string DetallesTexto
        {
            get => _detallesTexto;
            set => SetProperty(ref _detallesTexto, value);
        }

        #endregion [VARIABLES]
        #region [PROTECTED]

        public INavigation Navigation { get; set; }
        public IConfigService _ConfigService { get; set; }

        #endregion [PROTECTED]

        #region [CONSTRUCTOR]

        public PagosPageViewModel(INavigation navigation, IConfigService configService) : base(false)
        {
            Navigation = navigation;
            _ConfigService = configService;
            NavigateToHistoryCommand = new Command(() => NavigateToHistory());
            DetallesCommand = new Command(() => DetallesCurrentMonth());
            ReconectarCommand = new Command(() => Reconectar());
            VisibleDetallesList = false;
            DetallesTexto = "Mostrar Detalles";
           
            // The configs are loaded asynchronously elsewhere and may not be there yet. In that
            // case the record is shown, which matches the true default the main view model stores
            // when the config request fails.
            if (App.LoginUserStatus.configsGenerales != null)
            {
              
                ShowRecord = App.LoginUserStatus.configsGenerales.TomarEnCuentaCargosAnteriores;
            }
            else
            {
                ShowRecord = true;
               
            }

            LoadData();
        }

        #endregion [CONSTRUCTOR]

        public void Reconectar()
        {
            LoadData();
        }

        #region [Commands]

        private void NavigateToHistory()
        {
            // The push is not awaited, so the command returns before navigation finishes.
            Navigation.PushAsync(new HistoryMonthsPaysPage());
        }

        private async void DetallesCurrentMonth()
        {
            await Navigation.PushAsync(new PagosDetailsCurrentMonthPage());
        }

        #endregion [Commands]

        #region [Methods]

        /// <summary>
        /// Async void and started from the constructor and from Reconectar. Every flag the response
        /// can turn on is reset first, so a retry starts from a blank state. The status code then
        /// selects exactly one of the branches below.
        /// </summary>
        public async void LoadData()
        {
            try
            {
                IsLoading = true;
                Noconexion = false;
                ShowItems = false;
                AdicionalesVisibles = false;
                ShowCurrentMonth = false;
                ShowCurrentMonthBadRequest = false;
                Saldo = null;

                HttpHelper<PagosModel> service = new HttpHelper<PagosModel>();
                PagosModel RestPagos = await service.GetRestServiceDataAsync("Pagos/Mes");
                if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                {
                    ShowCurrentMonth = true;
                    ShowItems = true;
                    // A zero EstadoSaldoAdicional hides the additional balance, and any other
                    // value shows it.
                    if(RestPagos.EstadoSaldoAdicional == 0 )
                    {
                        AdicionalesVisibles = false;
                    }
                    else
                    {
                        AdicionalesVisibles = true;
                    }
                    // The first character of each amount is dropped, and the rest is parsed and
                    // re-formatted as currency in the current culture. For example, "$1234.5"
                    // becomes "1234.5", then 1234.5, then "$1,234.50" under an en-US culture. Text
                    // that fails to parse throws, and the catch below then leaves Saldo null.
                    RestPagos.Saldo = !string.IsNullOrEmpty(RestPagos.Saldo) ? string.Format("{0:C2}", Convert.ToDouble(RestPagos.Saldo.Remove(0, 1))) : RestPagos.Saldo;
                    RestPagos.SaldoAdicional = !string.IsNullOrEmpty(RestPagos.SaldoAdicional) ? string.Format("{0:C2}", Convert.ToDouble(RestPagos.SaldoAdicional.Remove(0, 1))) : RestPagos.SaldoAdicional;
                    Saldo = RestPagos;
                }
                else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // CheckToken gets this method as the retry. IsLoading is still set to false
                    // below, and the retry sets it back to true when it runs.
                    App.Logout.CheckToken(() => LoadData(), new Action<int>(ErrorToken));
                }
                else if (service.StatusServer.StatusCode == HttpStatusCode.NoContent)
                {
                    // A 204 shows a zero balance, but ShowItems and ShowCurrentMonth stay false
                    // after the reset above.
                    Saldo = new PagosModel
                    {
                        Saldo = "$0.00"
                    };
                }
                else if ((int)service.StatusServer.StatusCode == 0)
                {
                    // A status of 0 means no HTTP response came back.
                    Noconexion = true;
                }
                else
                {
                    ShowCurrentMonthBadRequest = true;
                }
                IsLoading = false;
            }
            catch
            {
                // Any exception only clears IsLoading. The other flags stay as they were reset at
                // the start of the load.
                IsLoading = false;
            }
        }

        /// <summary>
        /// Failure callback for CheckToken. State 1 shows the no-connection view, state 2 shows the
        /// bad-request view, and any other value changes nothing.
        /// </summary>
        public void ErrorToken(int state)
        {
            switch (state)
            {
                case 1:
                    Noconexion = true;
                    break;

                case 2:
                    ShowCurrentMonthBadRequest = true;
                    break;
            }
        }

        #endregion [Methods]
    }
}
