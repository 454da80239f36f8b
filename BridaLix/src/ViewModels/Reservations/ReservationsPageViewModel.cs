/*
 * Loads the shared areas from the "AreasCompartidas" service and turns the HTTP status into view
 * flags: item list, empty list, no connection or bad request, with Indicador as the busy flag.
 * After a successful load it makes a second request for the family's reservations to decide
 * whether the my-reservations button shows, and a MessagingCenter message from
 * MyReservationsViewModel can change the same flag later. An unauthorized status goes to
 * App.Logout.CheckToken, with LoadData as the retry and ErrorToken as the failure path. The
 * constructor runs the first load, and ReconectarCommand runs it again.
 */
using System.Collections.Generic;
using System.Net;
using System.Windows.Input;
using BridaLix.Models;
using BridaLix.Services;
using Xamarin.Forms;

namespace BridaLix.ViewModels.Reservations
{
    /// <summary>
    /// Lists the community's shared areas. The "my reservations" bar shows only while the family
    /// has reservations.
    /// </summary>
    public class ReservationsPageViewModel : ObservableObject
    {
        #region Fields
        /// <summary>
        /// In this class the list is only ever replaced by a newly loaded one, never edited in
        /// place.
        /// </summary>
        List<ReservationsModel> _reservaciones;
        bool _showItems;
        bool _isVisibleMyReservationsButton;
        bool _noExistenAreasComunes;
        bool _showBadRequest;
        bool _noconexion;
        bool _indicador;
        #endregion

        #region Properties
        public List<ReservationsModel> Reservaciones { get => _reservaciones; set => SetProperty(ref _reservaciones, value); }
        public bool ShowItems { get => _showItems; set => SetProperty(ref _showItems, value); }
        public bool IsVisibleMyReservationsButton { get => _isVisibleMyReservationsButton; set => SetProperty(ref _isVisibleMyReservationsButton, value); }
        public bool NoExistenAreasComunes { get => _noExistenAreasComunes; set => SetProperty(ref _noExistenAreasComunes, value); }
        public bool ShowBadRequest { get => _showBadRequest; set => SetProperty(ref _showBadRequest, value); }
        public bool Noconexion { get => _noconexion; set => SetProperty(ref _noconexion, value); }
        public bool Indicador { get => _indicador; set => SetProperty(ref _indicador, value); }

        public ICommand ReconectarCommand { get; set; }
        public INavigation Navigation { get; set; }
        public IConfigService _ConfigService { get; set; }
        #endregion

        #region Constructor
        public ReservationsPageViewModel(INavigation navigation, IConfigService configService) : base(false)
        {
            Navigation = navigation;
            _ConfigService = configService;
            ReconectarCommand = new Command(() => LoadData());
            // MyReservations reports the family's count after each load.
            MessagingCenter.Subscribe<MyReservationsViewModel, int>(this, "CantidadMyReservations", (sender, count) =>
            {
                // A count of zero or less hides the button.
                IsVisibleMyReservationsButton = count > 0;
            });
            LoadData();
        }
        #endregion

        #region Methods
        public async void LoadData()
        {
            // Every state flag is reset first, so a retry from ReconectarCommand does not leave
            // the previous error view showing next to the new result.
            Indicador = true;
            ShowItems = false;
            ShowBadRequest = false;
            NoExistenAreasComunes = false;
            Noconexion = false;

            HttpHelper<List<ReservationsModel>> service = new HttpHelper<List<ReservationsModel>>();
            // Success is read from service.StatusServer after the call, so response alone does not
            // tell a failure from an empty result.
            var response = await service.GetRestServiceDataAsync("AreasCompartidas");
            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                // A null or empty list with status 200 counts as having no shared areas, not as an
                // error.
                if (response != null && response.Count > 0)
                {
                    foreach (var area in response)
                    {
                        // This is set before the list is assigned, so the template sees it at
                        // once; for example, an area whose Imagen is null gets ExisteImagen false.
                        area.ExisteImagen = !string.IsNullOrEmpty(area.Imagen);
                    }
                    Reservaciones = response;
                    ShowItems = true;
                }
                else
                {
                    NoExistenAreasComunes = true;
                }
                // This call is not awaited, so Indicador clears before the count arrives. It runs
                // only after a 200, so a failed list load leaves the button as it was.
                LoadMyReservationsCount();
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
            {
                // The method does not wait for the token check; it falls through and clears
                // Indicador straight away.
                App.Logout.CheckToken(LoadData, ErrorToken);
            }
            else if ((int)service.StatusServer.StatusCode == 0)
            {
                // A status code of 0 is treated as no response from the server at all.
                Noconexion = true;
            }
            else
            {
                ShowBadRequest = true;
            }
            // This runs on every path, including the unauthorized one.
            Indicador = false;
        }

        /// <summary>
        /// Callers cannot await this async void method or see its exceptions. Only a 200 changes
        /// the button; any other status leaves it as it is.
        /// </summary>
        async void LoadMyReservationsCount()
        {
            HttpHelper<List<ReservationsModel>> service = new HttpHelper<List<ReservationsModel>>();
            var response = await service.GetRestServiceDataAsync("AreasCompartidas/ReservacionesFamilia/");
            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                // This follows the same rule as the MessagingCenter handler, and whichever of the
                // two writes last decides the visibility.
                IsVisibleMyReservationsButton = response != null && response.Count > 0;
            }
        }

        /// <summary>
        /// Failure callback for CheckToken: state 1 shows the no-connection view and any other
        /// value shows the bad-request view.
        /// </summary>
        public void ErrorToken(int state)
        {
            if (state == 1)
            {
                Noconexion = true;
            }
            else
            {
                ShowBadRequest = true;
            }
        }
        #endregion
    }
}
