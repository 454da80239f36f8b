/*
 * Guard screen for starting a visit registration, either by scanning an invitation QR code or by
 * going to a registration page. One ZXingScannerPage is created in the constructor, and scanResult
 * attaches its result handler there. InitScan only checks or requests camera permission and then
 * pushes that page. When a code is read, the handler takes the hash after the first '-', looks it
 * up at "visitasProgramadas/hash/" and checks use and expiry. If the invitation is valid, it opens
 * QrDetailPage and removes this option page from the stack. RegisterVisit picks the registration
 * page from the user's UsarRegistroManual setting.
 */
using BridaLix.Data;
using BridaLix.Models;
using BridaLix.Services;
using BridaLix.Views.GuardVisits;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;

namespace BridaLix
{
    public class GuardVisitOptionRegisterPageViewModel: ObservableObject
    {
        private AccesosModel _access;
        /// <summary>
        /// A single scanner instance, pushed again on every scan, so the same result handler serves
        /// every scan.
        /// </summary>
        private ZXingScannerPage scanPage;
        private int _configAccessIndex;
        public INavigation Navigation;
        public  int ConfigAccessIndex
        { get { return _configAccessIndex; }
            set { SetProperty(ref _configAccessIndex, value); }
        }
        /// <summary>
        /// The access passed to the constructor. Both the QR path and RegisterVisit use it.
        /// </summary>
        public AccesosModel AcceessSelected { get; set; }
        public ConfiguracionPuertasModel ConfiguracionPuertaSelected { get; set; }
        public AccesosModel Access
        {
            get { return _access; }
            set { SetProperty(ref _access, value); }
        }
        public IDialogService _DialogService { get; set; }
        public IConfigService Config { get; set; }
        public ICommand RegisterVisitCommand { get; set; }
        public Command InitScanCommand { get; set; }
        public GuardVisitOptionRegisterPageViewModel(INavigation navigation, IDialogService dialogService, IConfigService config,AccesosModel accesos )
        {
            Navigation = navigation;
            _DialogService = dialogService;
            Config = config;
            AcceessSelected = accesos;
            scanPage = new ZXingScannerPage
            {
                Title = "Escaner"
            };
            InitScanCommand = new Command(() => InitScan());
            RegisterVisitCommand = new Command(() => RegisterVisit());
            // The handler is attached with +=, so scanResult must run only once. A second call
            // would process each scan twice.
            scanResult();
        }
        /// <summary>
        /// Pushes the scanner at once if camera permission is already granted. Otherwise it may
        /// first show the rationale text, then requests permission, and either pushes the scanner
        /// or reports the denial.
        /// </summary>
        public async void InitScan()
        {
            if (scanPage!=null)
            {
                var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync<CameraPermission>();
                if (cameraStatus == PermissionStatus.Granted)
                {
                    await Navigation.PushAsync(scanPage);
                }
                else
                {
                    if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Camera))
                    {
                        await _DialogService.ShowMessage("Bridalix Visitantes necesita acceder a la cámara para escanear la invitación", "Aviso");
                    }
                    var results = await CrossPermissions.Current.RequestPermissionAsync<CameraPermission>();
                    if (results == PermissionStatus.Granted)
                    {
                        await Navigation.PushAsync(scanPage);
                    }
                    else
                    {
                        await _DialogService.ShowMessage("El permiso para la cámara fue denegado", "Aviso");
                    }
                }
            }
        }
        public void scanResult()
        {
            // Scanning is switched off first so no further results arrive. The pop, the request
            // and the dialogs then run on the main thread.
            scanPage.OnScanResult += (result) =>
            {
                scanPage.IsScanning = false;

                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Navigation.PopAsync();
                    string text = result.Text;
                    // Everything after the first '-' is the hash. For example, "ABC-12-XY" has its
                    // '-' at index 3, Remove(0, 4) leaves "12-XY", and that is appended to the
                    // lookup URL. Text without a '-' is rejected as an unknown code.
                    int positionsplit = text.IndexOf("-");
                    if (positionsplit != -1)
                    {
                        var hash = text.Remove(0, positionsplit + 1);
                        HttpHelper<VisitModel> apiHelper = new HttpHelper<VisitModel>();
                        VisitModel Response = await apiHelper.GetRestServiceDataAsync("visitasProgramadas/hash/" + hash);
                        if (apiHelper.StatusServer.StatusCode == System.Net.HttpStatusCode.OK)
                        {
                            if (Response != null)
                            {
                                // The invitation is accepted while either the entry or the exit is
                                // still unused. It is rejected only when both are used.
                                if (Response.UsoEntrada == false || Response.UsoSalida == false)
                                {
                                    // Expiry is compared to the current local date and time,
                                    // including the time of day. The expiry message shows only the
                                    // date, as dd/MM/yyyy.
                                    if (Response.FechaCaducidad >= DateTime.Now)
                                    {                                        
                                        // Passes a new AccesosModel with five properties copied
                                        // from the selected access. ConfiguracionPuertas is the
                                        // same reference, not a copy.
                                        AccesosModel _AccessSelected = new AccesosModel()
                                        { ClienteWS = AcceessSelected.ClienteWS, Id = AcceessSelected.Id, Nombre = AcceessSelected.Nombre, Identificador = AcceessSelected.Identificador, ConfiguracionPuertas = AcceessSelected.ConfiguracionPuertas };
                                        await Navigation.PushAsync(new QrDetailPage(Response, _AccessSelected));
                                        // Removed after the push, so going back from QrDetailPage
                                        // skips this option screen.
                                        RemovePage(typeof(GuardVisitOptionRegisterPage));
                                    }
                                    else
                                    {
                                        await _DialogService.ShowMessage("Esta invitación expiró el día " + Response.FechaCaducidad.ToString("dd/MM/yyyy") + ". Informe al visitante que necesita una nueva invitación ", "Aviso: El código QR ha caducado");
                                    }
                                }
                                else
                                { await _DialogService.ShowMessage("Esta invitación ya fue utilizada el día " + Response.FechaCaducidad.ToString("dd/MM/yyyy") + ". Informe al visitante que necesita una nueva invitación ", "Aviso: Código QR ya utilizado"); }
                            }
                            else { await _DialogService.ShowMessage("No se pudo obtener la información del visitante", "Aviso"); }
                        }
                        else
                        {
                            // 404 means the hash is unknown, status 0 means no connection, and any
                            // other non-200 status shows a generic error.
                            if (apiHelper.StatusServer.StatusCode == System.Net.HttpStatusCode.NotFound)
                            {
                                await _DialogService.ShowMessage("Código QR desconocido, por favor verifique que sea un código generado por la aplicación BridaLix", "Aviso");
                            }
                            else if ((int)apiHelper.StatusServer.StatusCode == 0)
                            {
                                await _DialogService.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                            }
                            else
                            {
                                await _DialogService.ShowMessage("Ocurrió un error inesperado, por favor inténtelo más tarde", "Error");
                            }
                        }
                    }
                    else
                    {
                        await _DialogService.ShowMessage("Código QR desconocido, por favor verifique que sea un código generado por la aplicación BridaLix", "Aviso");
                    }
                });
            };
        }
        /// <summary>
        /// Stops with a message if no access is set. Otherwise it opens QrRegisterVisit when
        /// UsarRegistroManual is true, or PhotoRegisterPage if not, then removes this option page
        /// so back skips it.
        /// </summary>
        public async void RegisterVisit()
        {
            LoginStatus loginStatus = Config.GetUserStatus();
            if (AcceessSelected == null)
            {
                await _DialogService.ShowMessage("Por favor seleccione una caseta", "Aviso");
                return;
            }
            if (loginStatus.configsGenerales.UsarRegistroManual == true)
            {
                await Navigation.PushAsync(new QrRegisterVisit(AcceessSelected));
            }
            else
            {
                await Navigation.PushAsync(new PhotoRegisterPage(AcceessSelected));
            }
            RemovePage(typeof(GuardVisitOptionRegisterPage));
        }
        /// <summary>
        /// Same first-match removal as in the report view model: the lowest page of exactly that
        /// type is removed from Application.Current.MainPage's stack, and nothing happens if none
        /// is found.
        /// </summary>
        public void RemovePage(Type Page)
        {
            var count = Application.Current.MainPage.Navigation.NavigationStack.Count;
            var pages = Application.Current.MainPage.Navigation;
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    if (pages.NavigationStack[i].GetType() == Page)
                    {
                        pages.RemovePage(pages.NavigationStack[i]);
                        break;
                    }
                }
            }
        }
    }
}
