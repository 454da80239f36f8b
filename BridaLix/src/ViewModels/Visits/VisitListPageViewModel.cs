/*
 * Loads scheduled visits for this device from "VisitasProgramadas/" plus the device login code and
 * splits them into three bound lists: upcoming, favourites and this month. Each list has its own
 * loading indicator and its own empty flag. If the response reports the device login code as
 * incorrect, the user is logged out. The visit detail view models and VisitDetailPage ask for a
 * reload by sending "RecargarVisitList". A tap in any list goes through NavigateToVisitQrDetail,
 * which checks a platform permission and then pushes a detail page chosen by TipoVisita. Status
 * 401 goes to App.Logout.CheckToken, 0 to the offline state, 204 to all-empty and anything else to
 * the bad-request state.
 */
using BridaLix.Helpers.Enums;
using BridaLix.Models;
using BridaLix.Services;
using BridaLix.Views;
using BridaLix.Views.Visits;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.ObjectModel;
using System.IdentityModel.Tokens.Jwt;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BridaLix.ViewModels.Visits
{
    public class VisitListPageViewModel : ObservableObject
    {

        private bool _noconexion;
        private bool _noExistenVisitasMes;
        private bool _indicador;
        private bool _noExistenVisitasFuturas;
        private bool _noExistenVisitasFavoritas;
        private int _ejecuciones;
        /// <summary>
        /// Backs VisitsProgramadas, the upcoming list.
        /// </summary>
        private ObservableCollection<VisitModel> _visits;
        private ObservableCollection<VisitModel> _visitsFavoritos;
        private ObservableCollection<VisitModel> _visitsMes;
        private bool _favoriteIndicator;
        private bool _futureIndicator;
        private bool _monthIndicator;
        /// <summary>
        /// The three selected-item properties are set by the view's bindings; the matching commands
        /// read them when they run, so each must be set before its command fires.
        /// </summary>
        private VisitModel _visitFuturoSelected;
        private VisitModel _visitFavoriteSelected;
        private VisitModel _visitMonthSelected;
        private bool _showBadRequest;

        public VisitModel VisitFuturoSelected
        {
            get { return _visitFuturoSelected; }
            set { SetProperty(ref _visitFuturoSelected, value); }
        }

        public VisitModel VisitFavoriteSelected
        {
            get { return _visitFavoriteSelected; }
            set { SetProperty(ref _visitFavoriteSelected, value); }
        }

        public VisitModel VisitMonthSelected
        {
            get { return _visitMonthSelected; }
            set { SetProperty(ref _visitMonthSelected, value); }
        }

        public ObservableCollection<VisitModel> VisitsProgramadas
        {
            get { return _visits; }
            set { SetProperty(ref _visits, value); }
        }

        public ObservableCollection<VisitModel> VisitsFavoritos
        {
            get { return _visitsFavoritos; }
            set { SetProperty(ref _visitsFavoritos, value); }
        }

        public ObservableCollection<VisitModel> VisitsMes
        {
            get { return _visitsMes; }
            set { SetProperty(ref _visitsMes, value); }
        }

        public bool ShowBadRequest
        {
            get { return _showBadRequest; }
            set { SetProperty(ref _showBadRequest, value); }
        }
        public bool Noconexion
        {
            get
            {
                return _noconexion;
            }
            set
            {
                SetProperty(ref _noconexion, value);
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
                SetProperty(ref _indicador, value);
            }
        }

        public bool FavoriteIndicator
        {
            get { return _favoriteIndicator; }
            set
            {
                SetProperty(ref _favoriteIndicator, value);
            }
        }

        public bool FutureIndicator
        {
            get { return _futureIndicator; }
            set
            {
                SetProperty(ref _futureIndicator, value);
            }
        }

        public bool MonthIndicator
        {
            get { return _monthIndicator; }
            set
            {
                SetProperty(ref _monthIndicator, value);
            }
        }

        public bool NoExistenVisitasFuturas
        {
            get
            {
                return _noExistenVisitasFuturas;
            }
            set
            {
                SetProperty(ref _noExistenVisitasFuturas, value);
            }
        }

        public bool NoExistenVisitasFavoritas
        {
            get
            {
                return _noExistenVisitasFavoritas;
            }
            set
            {
                SetProperty(ref _noExistenVisitasFavoritas, value);
            }
        }

        public bool NoExistenVisitasMes
        {
            get
            {
                return _noExistenVisitasMes;
            }
            set
            {
                SetProperty(ref _noExistenVisitasMes, value);
            }
        }

        public int Ejecuciones
        {
            get
            {
                return _ejecuciones;
            }
            set
            {
                SetProperty(ref _ejecuciones, value);
            }
        }
        public INavigation Navigation { get; set; }

        public IDialogService Dialog { get; set; }

        public IConfigService _ConfigService { get; set; }

        public System.Windows.Input.ICommand ReconectarCommand { get; set; }

        public System.Windows.Input.ICommand VisitFuturoItemsSelectedCommand { get; set; }

        public System.Windows.Input.ICommand VisitFavoriteItemsSelectedCommand { get; set; }

        public System.Windows.Input.ICommand VisitMonthItemsSelectedCommand { get; set; }

        /// <summary>
        /// Subscribes to the reload messages before the first load, clears the empty and
        /// bad-request flags, then starts LoadData without awaiting it.
        /// </summary>
        public VisitListPageViewModel(INavigation navigation, IConfigService configService, IDialogService dialog) : base(false)
        {
            Navigation = navigation;
            _ConfigService = configService;
            Dialog = dialog;


            VisitFuturoItemsSelectedCommand = new Command(() => VisitFuturoItemsSelected());
            VisitFavoriteItemsSelectedCommand = new Command(() => VisitFavoriteItemsSelected());
            VisitMonthItemsSelectedCommand = new Command(() => VisitMonthItemsSelected());
            ReconectarCommand = new Command(() => Reconectar());

            // MessagingCenter only delivers to subscriptions whose sender type matches, so each of
            // the senders of "RecargarVisitList" needs its own subscription. Each one waits
            // 1.5 s before reloading.
            MessagingCenter.Subscribe<VisitSupplierDetailsPageViewModel, string>(this, "RecargarVisitList", async (sender, arg) =>
            {
                await Task.Delay(1500);
                LoadData();
            });
            MessagingCenter.Subscribe<VisitEmployedDetailsViewModel, string>(this, "RecargarVisitList", async (sender, arg) =>
            {
                await Task.Delay(1500);
                LoadData();
            });
            MessagingCenter.Subscribe<VisitTransportDetailsViewModel, string>(this, "RecargarVisitList", async (sender, arg) =>
            {

                await Task.Delay(1500);
                
                    LoadData();

            });

            MessagingCenter.Subscribe<VisitDetailPageViewModel, string>(this, "RecargarVisitList", async (sender, arg) =>
            {

                await Task.Delay(1500);

                LoadData();

            });

            // This sender is a page type rather than a view model, so messages sent from
            // VisitDetailPage itself also trigger a reload.
            MessagingCenter.Subscribe<VisitDetailPage, string>(this, "RecargarVisitList", async (sender, arg) =>
            {

                await Task.Delay(1500);

                LoadData();

            });

            NoExistenVisitasFuturas = false;
            NoExistenVisitasFavoritas = false;
            NoExistenVisitasMes = false;

            ShowBadRequest = false;
            LoadData();
        }

        public void Reconectar()
        {
            LoadData();
        }

        /// <summary>
        /// Resets every status flag and turns on all three indicators, then gives the bound lists
        /// empty collections so entries from the last load do not show while the request runs.
        /// </summary>
        public async void LoadData()
        {
            Noconexion = false;
            ShowBadRequest = false;
            FutureIndicator = true;
            FavoriteIndicator = true;
            MonthIndicator = true;
            NoExistenVisitasFuturas = false;
            NoExistenVisitasFavoritas = false;
            NoExistenVisitasMes = false;


            VisitsFavoritos = null;
            VisitsMes = null;

            HttpHelper<VisitasProgramadasModel> service = new HttpHelper<VisitasProgramadasModel>();

            VisitsProgramadas = new ObservableCollection<VisitModel>();
            VisitsFavoritos = new ObservableCollection<VisitModel>();
            VisitsMes = new ObservableCollection<VisitModel>();

            // The device login code becomes part of the path, so the server answers for this
            // device.
            var response = await service.GetRestServiceDataAsync("VisitasProgramadas/" + App.DeviceLoginCode.deviceCode);

            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                // On a 200 the response and its DeviceState are read without a null check. A wrong
                // login code logs out and returns early, so the three indicators stay on.
                if (response.DeviceState.deviceLoginCodeCorrecto == false)
                {
                    App.Logout.LogOut(Navigation, null);
                    return;

                }
                // A list is kept only when it has at least one item. Each model first gets its
                // display fields from GenerateFutureVisitFields, and then the server's collection
                // replaces the empty one. Otherwise the empty collection stays and the empty flag
                // is set.
                if (response.Programadas != null && response.Programadas.Count > 0)
                {
                    foreach(VisitModel model in response.Programadas)
                    {
                        model.GenerateFutureVisitFields();
                    }
                    VisitsProgramadas = response.Programadas;
                }
                else
                {
                    NoExistenVisitasFuturas = true;
                }
                // Favourites go through the same GenerateFutureVisitFields step as upcoming
                // visits.
                if (response.Favoritos != null && response.Favoritos.Count > 0)
                {
                    foreach (VisitModel model in response.Favoritos)
                    {
                        model.GenerateFutureVisitFields();
                    }
                    VisitsFavoritos = response.Favoritos;
                }
                else
                {
                    NoExistenVisitasFavoritas = true;
                }
                // Month visits are handled the same way as the other two lists.
                if (response.Mes != null && response.Mes.Count > 0)
                {
                    foreach (VisitModel model in response.Mes)
                    {
                        model.GenerateFutureVisitFields();
                    }
                    VisitsMes = response.Mes;
                }
                else
                {
                    NoExistenVisitasMes = true;
                }
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.NoContent)
            {
                NoExistenVisitasFuturas = true;
                NoExistenVisitasMes = true;
                NoExistenVisitasFavoritas = true;

            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
            {
                // After token handling, LoadData runs again and ErrorToken receives any failure
                // state.
                App.Logout.CheckToken(LoadData, ErrorToken);
            }
            else if ((int)service.StatusServer.StatusCode == 0)
            {
                Noconexion = true;
            }
            else
            {
                ShowBadRequest = true;
            }

            // Reached on every path except the early logout, so the indicators always turn off
            // once a response has been handled.
            FutureIndicator = false;
            FavoriteIndicator = false;
            MonthIndicator = false;

        }

        /// <summary>
        /// Maps CheckToken failure states to view flags; states other than 1 and 2 are ignored.
        /// </summary>
        public void ErrorToken(int state)
        {
            switch (state)
            {
                case 1: //error de server
                    Noconexion = true;
                    break;
                case 2: //bad request
                    ShowBadRequest = true;
                    break;
            }
        }

        /// <summary>
        /// Favourites open with the add-favourite option shown and delete hidden, and not as new.
        /// VisitFavoriteSelected must be non-null, because it is used before the null check in
        /// NavigateToVisitQrDetail.
        /// </summary>
        public void VisitFavoriteItemsSelected()
        {
            VisitFavoriteSelected.MostrarAgregarFavorito = true;
            VisitFavoriteSelected.MostrarAgregarFavorito = true;
            VisitFavoriteSelected.MostrarBorrar = false;
            NavigateToVisitQrDetail(VisitFavoriteSelected, false);
        }

        /// <summary>
        /// Month visits open as they are, with no option flags changed and isNew false.
        /// </summary>
        public void VisitMonthItemsSelected()
        {
            NavigateToVisitQrDetail(VisitMonthSelected, false);
        }

        /// <summary>
        /// Upcoming visits open as new (isNew true), with add-favourite shown and delete hidden;
        /// VisitFuturoSelected must be set.
        /// </summary>
        public void VisitFuturoItemsSelected()
        {
            VisitFuturoSelected.MostrarAgregarFavorito = true;
            VisitFuturoSelected.MostrarBorrar = false;
            NavigateToVisitQrDetail(VisitFuturoSelected, true);
        }

        /// <summary>
        /// async void, so a tap returns at once and navigation happens later. A null model does
        /// nothing. On iOS the current PhonePermission status is read, Android is treated as
        /// Granted, and any other platform keeps Unknown and so takes the permission branch.
        /// </summary>
        private async void NavigateToVisitQrDetail(VisitModel model, bool isNew)
        {
            if (model != null)
            {
                
                PermissionStatus status = PermissionStatus.Unknown;

                if (Device.RuntimePlatform == "iOS")
                {
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<PhonePermission>();
                }
                else if (Device.RuntimePlatform == "Android")
                {
                    status = PermissionStatus.Granted;
                }
                
                    // When not granted, the user is told why, the platform permission is
                    // requested, and the status is read again. Navigation happens only if the new
                    // status is Granted; otherwise the tap ends here with no page pushed.
                    if (status != PermissionStatus.Granted)
                    {
                        await Dialog.Message("Mensaje", "Es necesario conceder permisos para poder utilizar los códigos QR");


                        if (Device.RuntimePlatform == "iOS")
                        {
                            await CrossPermissions.Current.RequestPermissionsAsync(Permission.Photos);
                        }
                        else if (Device.RuntimePlatform == "Android")
                        {
                            await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                        }


                        if (Device.RuntimePlatform == "iOS")
                        {
                            status = await CrossPermissions.Current.CheckPermissionStatusAsync<PhonePermission>();
                        }
                        else if (Device.RuntimePlatform == "Android")
                        {
                            status = await CrossPermissions.Current.CheckPermissionStatusAsync<StoragePermission>();
                        }

                        if (status == PermissionStatus.Granted)
                        {
                            // This switch has no cases for VisitanteLinkAcceso or
                            // RecurrenteLinkAcceso, so both fall to the default branch and open
                            // VisitDetailPage with TipoVisita unchanged.
                            switch (model.TipoVisita)
                            {
                                case (int)TipoVisita.Visitante:
                                    await Navigation.PushAsync(new VisitDetailPage(model, isNew));
                                    break;
                                case (int)TipoVisita.Transporte:
                                    // The transport page is built without isNew, so new and
                                    // existing transport visits open the same way.
                                    await Navigation.PushAsync(new VisitTransportDetails(model));
                                    break;
                                case (int)TipoVisita.Proveedor:
                                    await Navigation.PushAsync(new VisitSupplierDetailsPage(model, isNew));
                                    break;
                                case (int)TipoVisita.Empledo:
                                    await Navigation.PushAsync(new VisitEmployedDetails(model, isNew));
                                    break;
                                default:
                                    await Navigation.PushAsync(new VisitDetailPage(model, isNew));
                                    break;
                            }
                        }
                            
                    }
                    else
                    {

                        // When the permission is granted, access-link visitors share the visitor
                        // page and recurrent access links share the employee page.
                        switch (model.TipoVisita)
                        {
                            case (int)TipoVisita.Visitante:
                            case (int)TipoVisita.VisitanteLinkAcceso:
                                await Navigation.PushAsync(new VisitDetailPage(model, isNew));
                                break;
                            case (int)TipoVisita.Transporte:
                                await Navigation.PushAsync(new VisitTransportDetails(model));
                                break;
                            case (int)TipoVisita.Proveedor:
                                await Navigation.PushAsync(new VisitSupplierDetailsPage(model, isNew));
                                break;
                            case (int)TipoVisita.Empledo:
                            case (int)TipoVisita.RecurrenteLinkAcceso:
                                await Navigation.PushAsync(new VisitEmployedDetails(model, isNew));
                                break;
                            default:
                                // An unknown type is rewritten to Visitante on the model itself
                                // before VisitDetailPage opens. The model is the list's own item,
                                // so the list keeps the new type.
                                model.TipoVisita = (int)TipoVisita.Visitante;
                                await Navigation.PushAsync(new VisitDetailPage(model, isNew));
                                break;
                        }
                    }
                
               
            }          
            
        }
    }
}
