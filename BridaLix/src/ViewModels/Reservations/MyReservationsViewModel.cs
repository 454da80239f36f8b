/*
 * Loads the family's shared-area reservations from "AreasCompartidas/ReservacionesFamilia/", gives
 * each one a status colour and QR visibility, and broadcasts how many there are through
 * "CantidadMyReservations". Reservation cells talk back through two MessagingCenter subscriptions
 * keyed on ReservationsModel senders: "OpenMenu" picks a reservation by Id and opens an action
 * sheet that can post a cancellation and then reload, and "QrPreview" opens a modal PreviewPage.
 * Indicador, ShowItems and Noconexion are the flags the view binds to for loading, list and
 * offline states. A 401 hands control to App.Logout.CheckToken, with LoadData to call back and
 * ErrorToken for failures, and status 0 counts as no connection.
 */
using BridaLix.Models;
using BridaLix.Resx;
using BridaLix.Services;
using BridaLix.Views;
using System;
using System.Collections.Generic;
using System.Net;
using Xamarin.Forms;

namespace BridaLix.ViewModels.Reservations
{
    public class MyReservationsViewModel : ObservableObject
    {

        /// <summary>
        /// Replaced as a whole list on each successful load; it is a plain List, so the view sees
        /// new data only when this property is reassigned.
        /// </summary>
        private List<ReservationsModel> _misReservaciones;
        private ReservationsModel reservacionSeleccionada;
        private string _mensajeBorrarReservacion;
        private bool _noconexion;
        private bool _indicador;
        private bool _showItems;

        public bool ShowItems
        {
            get
            {
                return _showItems;
            }
            set
            {
                SetProperty(ref _showItems, value);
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

        public string MensajeBorrarReservacion
        {
            get
            {
                return _mensajeBorrarReservacion;
            }
            set
            {
                SetProperty(ref _mensajeBorrarReservacion, value);
            }
        }
        public List<ReservationsModel> MisReservaciones
        {
            get
            {
                return _misReservaciones;
            }
            set
            {
                SetProperty(ref _misReservaciones, value);
            }
        }
        public ReservationsModel ReservacionSeleccionada
        {
            get
            {
                return reservacionSeleccionada;
            }
            set
            {
                SetProperty(ref reservacionSeleccionada, value);
            }
        }

        public System.Windows.Input.ICommand ReconectarCommand { get; set; }
        public System.Windows.Input.ICommand ItemSelectedCommand { get; set; }

        public IDialogService _dialogService { get; set; }
        public INavigation Navigation { get; set; }
        /// <summary>
        /// Starts in the loading state with the list hidden. LoadData is async void and is not
        /// awaited, so the constructor returns before any data arrives.
        /// </summary>
        public MyReservationsViewModel(IDialogService dialogService, INavigation navigation) : base(false)
        {
            Indicador = true;
            ShowItems = false;

            Navigation = navigation;
            _dialogService = dialogService;
            ReconectarCommand = new Command(() => Reconectar());


            // Selects the first reservation whose Id equals the sent value and opens the options
            // sheet for it; an unmatched Id does nothing. This depends on MisReservaciones having
            // been set by a successful LoadData, because it stays null until then.
            MessagingCenter.Subscribe<ReservationsModel, long>(this, "OpenMenu", (sender, arg) =>
            {
                foreach (var reservacion in MisReservaciones)
                {
                    if (reservacion.Id == arg)
                    {
                        ReservacionSeleccionada = reservacion;
                        ItemSelected();
                        break;
                    }
                }

            });

            // Null or empty QR text is ignored; otherwise the text is passed to PreviewPage, which
            // is pushed modally.
            MessagingCenter.Subscribe<ReservationsModel, string>(this, "QrPreview", async (sender, arg) =>
            {
                if (!String.IsNullOrEmpty(arg))
                {
                    await Navigation.PushModalAsync(new PreviewPage(arg));
                }

            });

            LoadData();
        }

        /// <summary>
        /// Shows an options sheet with Cancel and CancelReservation, and acts only when
        /// CancelReservation is chosen, so any other result leaves everything unchanged. Any
        /// exception thrown here is caught, and its message is only stored in a local.
        /// </summary>
        async private void ItemSelected()
        {
            try
            {

                string action = await _dialogService.ShowActionSheet(AppResources.Options, AppResources.Cancel, null, AppResources.CancelReservation);
                if (action == AppResources.CancelReservation)
                {

                    Indicador = true;

                    HttpHelper<ReservationsModel> service = new HttpHelper<ReservationsModel>();
                    // Posts the whole selected reservation as the request body.
                    var result = await service.PostServiceDataModelAsync("AreasCompartidas/Cancelar", ReservacionSeleccionada);


                    if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                    {

                        // A 200 response can still carry an application error, which is shown to
                        // the user instead of reloading.
                        if (!result.Error)
                        {
                            LoadData();
                        }
                        else
                        {
                            await _dialogService.ShowMessage(result.Message, AppResources.MessageDialogTitle);
                        }

                    }
                    else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        // The callback passed here is LoadData, so after token handling the list
                        // is reloaded; the cancellation itself is not posted again by this code.
                        App.Logout.CheckToken(LoadData, ErrorToken);
                    }
                    else if ((int)service.StatusServer.StatusCode == 0)
                    {
                        Noconexion = true;
                        ShowItems = false;
                    }

                    // Statuses other than 200, 401 and 0 change no flags here apart from turning
                    // the indicator off.
                    Indicador = false;
                }

            }
            catch (Exception ex)
            {
                var exMsg = ex.Message;
            }
        }

        public void Reconectar()
        {
            LoadData();
        }

        /// <summary>
        /// async void, so callers cannot await it and overlapping calls can run at once. The
        /// request is sent before the flags are reset, so the flags change only after the response
        /// arrives.
        /// </summary>
        async void LoadData()
        {

            HttpHelper<List<ReservationsModel>> service = new HttpHelper<List<ReservationsModel>>();
            var response = await service.GetRestServiceDataAsync("AreasCompartidas/ReservacionesFamilia/");

            Indicador = true;
            ShowItems = false;
            Noconexion = false;

            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                // A 200 with a null body leaves ShowItems false and the previous list in place.
                if (response != null)
                {
                    ShowItems = true;

                    MisReservaciones = response;

                    //actualizar color del estado de la reservacion
                    foreach (var item in MisReservaciones)
                    {
                        // The status text is compared with localized resource strings, so only an
                        // exact match chooses a colour. Only Approved shows the QR, and any
                        // unmatched text gets the grey colour.
                        if (item.EstadoDescripcion == AppResources.Approved)
                        {
                            item.ColorEstado = "#41b06c";
                            item.ShowQr = true;
                        }
                        else if (item.EstadoDescripcion == AppResources.HoldOn)
                        {
                            item.ColorEstado = "#d4a304";
                            item.ShowQr = false;
                        }
                        else if (item.EstadoDescripcion == AppResources.Rejected)
                        {
                            item.ColorEstado = "Red";
                            item.ShowQr = false;
                        }
                        else
                        {
                            item.ColorEstado = "#969595";
                            item.ShowQr = false;
                        }

                        // Any non-null note sets the flag, an empty string included.
                        if (item.NotaRechazo != null)
                        {
                            item.ExisteNotaRechazo = true;
                        }
                        else
                        {
                            item.ExisteNotaRechazo = false;
                        }
                    }

                    Noconexion = App.Conexion.Conectado(true);

                    int count = response.Count;
                    // Other pages get the reservation count, for example 3 for a three-item
                    // response; this message is sent only on the 200 path with a non-null body.
                    MessagingCenter.Send<MyReservationsViewModel, int>(this, "CantidadMyReservations", count);
                }

            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
            {
                App.Logout.CheckToken(LoadData, ErrorToken);
            }
            else if ((int)service.StatusServer.StatusCode == 0)
            {
                Noconexion = true;
            }
            Indicador = false;

        }

        /// <summary>
        /// Only state 1 is handled and sets the offline flag; every other state leaves the view
        /// unchanged.
        /// </summary>
        public void ErrorToken(int state)
        {
            switch (state)
            {
                case 1: //error de server
                    Noconexion = true;
                    break;
            }
        }
    }
}
