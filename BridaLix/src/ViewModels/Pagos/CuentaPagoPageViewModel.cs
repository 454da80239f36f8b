/*
 * Loads a single payment-account record from the "cuentaPago" endpoint and lets the user copy its
 * account, CLABE or card number to the clipboard. The constructor wires the commands and starts
 * the first load, and ReconectarCommand runs the same load again. LoadData clears the four result
 * flags and turns on the Indicador spinner. It then sets at most one flag from the HTTP status, so
 * the view shows one panel at a time. An Unauthorized reply sets no flag; instead LoadData and
 * ErrorToken are handed to App.Logout.CheckToken.
 */
using System;
using Xamarin.Forms.Xaml;
using BridaLix.Services;
using Xamarin.Forms;
using System.Net;
using System.Windows.Input;
using BridaLix.Models;
using Xamarin.Essentials;

namespace BridaLix.ViewModels.Pagos
{
    public class CuentaPagoPageViewModel : ObservableObject
    {
        private CuentaPagoModel _cuentaPago;
        private bool _noconexion;
        private bool _indicador;
        private bool _showItems;
        private bool _showBadRequest;
        private bool _showEmptyState;

        public bool ShowEmptyState
        {
            get => _showEmptyState;
            set => SetProperty(ref _showEmptyState, value);
        }

        public bool ShowItems
        {
            get => _showItems;
            set => SetProperty(ref _showItems, value);
        }

        public bool ShowBadRequest
        {
            get => _showBadRequest;
            set => SetProperty(ref _showBadRequest, value);
        }

        public bool Noconexion
        {
            get => _noconexion;
            set => SetProperty(ref _noconexion, value);
        }

        public bool Indicador
        {
            get => _indicador;
            set => SetProperty(ref _indicador, value);
        }

        public CuentaPagoModel CuentaPago
        {
            get => _cuentaPago;
            set => SetProperty(ref _cuentaPago, value);
        }

        /// <summary>
        /// Each copy command reads from CuentaPago, so it has something to copy only after a load
        /// has stored a record.
        /// </summary>
        public Command CopiarCuentaCommand { get; set; }
        public Command CopiarCLABECommand { get; set; }
        public Command CopiarTarjetaCommand { get; set; }
        public ICommand ReconectarCommand { get; set; }

        public IConfigService _ConfigService { get; set; }
        public IDialogService _DialogService { get; set; }
        public INavigation Navigation { get; set; }

        public CuentaPagoPageViewModel(INavigation navigation, IDialogService dialogService, IConfigService configService):base(false)
        {
            Navigation = navigation;
            _ConfigService = configService;
            _DialogService = dialogService;

            CopiarCuentaCommand = new Command(() => CopiarCuenta());
            CopiarCLABECommand = new Command(() => CopiarCLABE());
            CopiarTarjetaCommand = new Command(() => CopiarTarjeta());
            ReconectarCommand = new Command(() => Reconectar());

            // Called without await, so the constructor returns at the first await inside LoadData,
            // and the flags and CuentaPago change later when the reply arrives.
            LoadData();
        }
        public void Reconectar()
        {
            LoadData();
        }
        /// <summary>
        /// async void, so callers cannot await it. Each call creates its own HttpHelper, and the
        /// status checked below is the one left by that call's request.
        /// </summary>
        async void LoadData()
        {
            // Every flag is cleared first, so a retry after a lost connection does not leave the
            // old no-connection panel visible beside the new result.
            ShowItems = false;
            ShowBadRequest = false;
            ShowEmptyState = false;
            Noconexion = false;
            Indicador = true;

            HttpHelper<CuentaPagoModel> service = new HttpHelper<CuentaPagoModel>();
            CuentaPagoModel cp = await service.GetRestServiceDataAsync("cuentaPago");

            // OK is the only branch that replaces CuentaPago; on every other status the previous
            // record stays in place.
            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                CuentaPago = cp;
                ShowItems = true;
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
            {
                // No flag is set here, and Indicador is turned off just below. What appears next
                // depends on the two callbacks handed over: this same loader and ErrorToken.
                App.Logout.CheckToken(LoadData, ErrorToken);
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.NoContent)
            {
                ShowEmptyState = true;
            }
            else if (service.StatusServer.StatusCode == 0)
            {
                Noconexion = true;
            }
            else
            {
                ShowBadRequest = true;
            }

            // Runs for every status, including Unauthorized, without waiting for any CheckToken
            // callback.
            Indicador = false;
        }
        /// <summary>
        /// Callback given to CheckToken. State 1 shows the no-connection panel, state 2 shows the
        /// bad-request panel, and any other value changes nothing.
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
                default:
                    break;
            }
        }
        async void CopiarTarjeta()
        {
            // The confirmation dialog is shown only after the clipboard write has been awaited.
            await Clipboard.SetTextAsync(CuentaPago.Tarjeta);
            await _DialogService.ShowMessage("Número de Tarjeta copiado en el portapapeles", "Aviso");
        }
        async void CopiarCLABE()
        {
            await Clipboard.SetTextAsync(CuentaPago.CLABE);
            await _DialogService.ShowMessage("Número de Clabe copiado en el portapapeles", "Aviso");
        }
        async void CopiarCuenta()
        {
            await Clipboard.SetTextAsync(CuentaPago.Cuenta);
            await _DialogService.ShowMessage("Número de Cuenta copiado en el portapapeles", "Aviso");
        }
    }
}
