/*
 * Backs the event list page. LoadData fetches events from the "Evento" endpoint and publishes them
 * through EventList. It turns the HTTP status into at most one of the ShowItems, NoContent,
 * NoConexion or ShowBadRequest flags, with IsLoading true while the request runs. The constructor
 * wires the commands, subscribes to "LoadEvents" reloads and starts the first load without
 * awaiting it. ItemSelected offers an action sheet for the chosen event and opens the invitation,
 * guest, request or edit pages, or starts CancelEvent. An optional Post passed to the constructor
 * makes the next successful load open the matching event's request or guest page by itself.
 */
using System;
using System.Collections.ObjectModel;
using System.Net;
using System.Windows.Input;
using BridaLix.Models;
using BridaLix.Resx;
using BridaLix.Services;
using Xamarin.Forms;

namespace BridaLix
{
    public class EventListPageViewModel : ObservableObject
    {

        private ObservableCollection<EventModel> _eventList;

        public int RowHeight
        {
            get { return _rowHeight;}
            set { SetProperty(ref _rowHeight, value); }
        }
        public bool ShowBadRequest
        {
            get { return _showBadRequest;}
            set { SetProperty(ref _showBadRequest, value); }
        }
        public bool IsLoading
        {
            get { return _isLoading;}
            set { SetProperty(ref _isLoading, value); }
        }
        public bool NoConexion
        {
            get { return _noConexion;}
            set { SetProperty(ref _noConexion, value); }
        }
        public bool ShowItems
        {
            get { return _showItems; }
            set { SetProperty(ref _showItems, value); }
        }
        public bool NoContent
        {
            get { return _noContent; }
            set { SetProperty(ref _noContent, value); }
        }
        public EventModel SelectedEvent
        {
            get { return _selectedEvent;}
            set { SetProperty(ref _selectedEvent, value); }
        }
        public ObservableCollection<EventModel> EventList
        {
            get { return _eventList; }
            set { SetProperty(ref _eventList, value); }
        }
        public INavigation Navigation { get; set; }
        public IDialogService Dialog { get; set; }
        public IConfigService Config { get; set; }

        private EventModel _selectedEvent;

        private bool _noConexion;
        private bool _showItems;
        private bool _noContent;
        private bool _isLoading;
        private bool _showBadRequest;
        private int _rowHeight;
        

        public ICommand ReconectarCommand { get; set; }
        public ICommand NavigateToNewEventPageCommand { get; set; }
        public ICommand ItemSelectedCommand { get; set; }

        private bool _ShowCreador;

        public EventListPageViewModel(INavigation navigation, IDialogService dialog, IConfigService config,Post preReg = null) : base(false)
        {
            Navigation = navigation;
            Dialog = dialog;
            Config = config;

            ShowItems = false;
            NoContent = false;
            NoConexion = false;
            IsLoading = false;
            ShowBadRequest = false;
            // Only LoadData reads _preRegistro, and only after an OK response. The default null
            // skips the automatic navigation.
            _preRegistro = preReg;

            NavigateToNewEventPageCommand = new Command(() => {
                NavigateToNewEventPage();
            } );

            ItemSelectedCommand = new Command(() =>
            {
                ItemSelected();
            });

            ReconectarCommand = new Command(() => {
                Reconectar();
            });

            // NewEventPageViewModel and EditEventViewModel send "LoadEvents" after a successful save, so the list
            // reloads without the user pulling it. The subscriptions are never removed here.
            MessagingCenter.Subscribe<NewEventPageViewModel,string>(this,"LoadEvents",(sender,arg) => {
                LoadData();
            });
            MessagingCenter.Subscribe<EditEventViewModel, string>(this, "LoadEvents", (sender, arg) => {
                LoadData();
            });
            
            // LoadData is async void, so the constructor returns while the first request is still
            // running.
            LoadData();
        }

        Post _preRegistro;

        public void Reconectar() {
            LoadData();
        }

        /// <summary>
        /// Each call first resets all four state flags. After a reload, no error state from an
        /// earlier load is left showing.
        /// </summary>
        public async void LoadData()
        {
            ShowItems = false;
            NoContent = false;
            NoConexion = false;
            IsLoading = true;
            ShowBadRequest = false;

            var Service = new HttpHelper<ObservableCollection<EventModel>>();
            var Eventos = new ObservableCollection<EventModel>(); 

            Config.GetUserStatus();
           
            RowHeight = 80;
            _ShowCreador = false;

            Eventos = await Service.GetRestServiceDataAsync("Evento");

            // Only the OK branch assigns EventList. On any other status the previous list stays as
            // it was and only the flags change.
            if (Service.StatusServer.StatusCode == HttpStatusCode.OK)
            {

                foreach (EventModel temp in Eventos)
                {
                    // _ShowCreador is set to false just above on every load, so each loaded event
                    // gets ShowCreador false.
                    temp.ShowCreador = _ShowCreador;
                }

                EventList = Eventos;
                ShowItems = true;



                // Category 12 opens the pre-registration requests and 13 opens the guest list. Any
                // other category matches no branch and opens nothing. _preRegistro is cleared once
                // used, so a later reload does not push the same modal again.
                if (_preRegistro != null)
                {
                    foreach (EventModel evento in EventList)
                    {
                        // An event matches when its Id equals the Post's Id2. If no event matches,
                        // nothing opens, but _preRegistro is still cleared.
                        if (evento.Id == _preRegistro.Id2)
                        {
                            if (_preRegistro.Category == 12)
                            {
                                await Navigation.PushModalAsync(new EventRequestPage(evento));
                            }
                            else if (_preRegistro.Category == 13)
                            {
                                await Navigation.PushModalAsync(new EventGuestsPage(evento));
                            }
                        }
                    }
                    _preRegistro = null;
                }
                

            }
            else if (Service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
            {
                // CheckToken receives LoadData to run again and ErrorTokenList for its failure
                // states. IsLoading drops to false below as soon as CheckToken returns.
                App.Logout.CheckToken(LoadData, ErrorTokenList);
            }
            else if (Service.StatusServer.StatusCode == HttpStatusCode.NoContent)
            {
                NoContent = true;
            }
            else if ((int)Service.StatusServer.StatusCode == 0)
            {
                NoConexion = true;
            }
            else
            {
                ShowBadRequest = true;
            }

            IsLoading = false;
        }

        /// <summary>
        /// Failure callback for CheckToken. State 1 shows the no-connection state and 2 the
        /// bad-request state. Any other value changes nothing.
        /// </summary>
        public void ErrorTokenList(int state)
        {
            switch (state)
            {
                case 1:
                    NoConexion = true;
                    break;
                case 2:
                    ShowBadRequest = true; break;
            }
        }

        public async void NavigateToNewEventPage()
        {
            await Navigation.PushAsync(new NewEventPage());
        }

        public async void ItemSelected()
        {
            // With no event selected the command does nothing.
            if (SelectedEvent != null)
            {
                var action = await Dialog.ShowActionSheet(AppResources.EventOptions, AppResources.Cancel, null, new string[]{AppResources.Invitation,
                                                                                                              AppResources.GuestList,
                                                                                                              AppResources.PreRequest,
                                                                                                              AppResources.EditDate,
                                                                                                              AppResources.CancelEvent});
                // Invitation, EditDate and CancelEvent need the event's FechaFin to be later than
                // DateTime.Now. For an event that ended an hour ago they show EventFinished
                // instead. GuestList and PreRequest open for any date.
                if (action == AppResources.Invitation)
                {
                    if (SelectedEvent.FechaFin > DateTime.Now)
                    {
                        await Navigation.PushModalAsync(new InvitationPage(SelectedEvent));
                    }
                    else
                    {
                        await Dialog.ShowMessage(AppResources.EventFinished, AppResources.MessageDialogTitle);
                    }
                }
                else if (action == AppResources.GuestList)
                {
                    await Navigation.PushModalAsync(new EventGuestsPage(SelectedEvent));
                }
                else if (action == AppResources.PreRequest)
                {
                    await Navigation.PushModalAsync(new EventRequestPage(SelectedEvent));
                }
                else if (action == AppResources.EditDate)
                {
                    if (SelectedEvent.FechaFin > DateTime.Now)
                    {
                        await Navigation.PushAsync(new EditEvent(SelectedEvent));
                    }
                    else
                    {
                        await Dialog.ShowMessage(AppResources.EventFinished, AppResources.MessageDialogTitle);
                    }
                }
                else if (action == AppResources.CancelEvent)
                {
                    if (SelectedEvent.FechaFin > DateTime.Now)
                    {
                        // CancelEvent is started without being awaited, so the line that clears
                        // SelectedEvent below runs while the cancel request is still in flight.
                        CancelEvent();
                    }
                    else
                    {
                        await Dialog.ShowMessage(AppResources.EventFinished, AppResources.MessageDialogTitle);
                    }
                }
                else
                {
                    // Cancel, a dismissed sheet or any unmatched choice sends "UnSelectListEvents"
                    // from this view model.
                    MessagingCenter.Send(this, "UnSelectListEvents", "");
                }

                // The selection is cleared after every action, so the next tap starts with nothing
                // selected. CancelEvent copes with this by capturing the event before it yields.
                SelectedEvent = null;
            }

        }

        /// <summary>
        /// The retry through CheckToken calls CancelEvent again with the event it was started for.
        /// </summary>
        public async void CancelEvent()
        {
            // The event is copied before the first await, because ItemSelected clears
            // SelectedEvent once this method yields. The retry writes this copy back through the
            // backing field and then runs CancelEvent again.
            var evento = SelectedEvent;
            if (SelectedEvent != null)
            {
                IsLoading = true;

                HttpHelper<EventModel> service = new HttpHelper<EventModel>();
                // Only the Id is sent. The request body is a new EventModel with every other field
                // left at its default.
                await service.PostServiceDataAsync("Evento/CancelarEvento", new EventModel { Id = SelectedEvent.Id });

                if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                {
                    // A successful cancel reloads the whole list from the server rather than
                    // removing the one event locally.
                    LoadData();
                }
                else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
                {
                    App.Logout.CheckToken(() => { _selectedEvent = evento; CancelEvent(); }, ErrorToken);
                }
                else
                {
                    await Dialog.ShowMessage(AppResources.UnExpectedError, AppResources.MessageDialogTitle);
                }

                IsLoading = false;
            }
        }

        /// <summary>
        /// Unlike ErrorTokenList, these failures are shown as dialogs, not page states. Any other
        /// state value shows nothing.
        /// </summary>
        public async void ErrorToken(int state)
        {
            switch (state)
            {
                case 1:
                    await Dialog.ShowMessage(AppResources.NoConnection, AppResources.MessageDialogTitle);break;
                case 2:
                    await Dialog.ShowMessage(AppResources.UnExpectedError, AppResources.MessageDialogTitle);break;
                default:break;
            }

        }
    }
}
