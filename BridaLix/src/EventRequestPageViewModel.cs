/*
 * Backs the page that lists the pre-registration requests of one event. LoadData fetches them from
 * "Evento/Preregistro/{id}" using the event's Id and gives each request the dialog service and
 * whether the event is still running. It sets SolicitudesCount and at most one of the ShowItems,
 * NoContent, NoConexion or ShowBadRequest flags. The request items drive further work through
 * MessagingCenter: "LoadSolicitudes" triggers a reload and "EventLoadingIndicator" sets IsLoading
 * directly. Close pops the modal page.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Windows.Input;
using BridaLix.Models;
using BridaLix.Services;
using Xamarin.Forms;

namespace BridaLix
{
    public class EventRequestPageViewModel : ObservableObject
    {
        private List<EventPreRegistroModel> _eventPreRegistroList;
        private bool _isLoading;
        private bool _noContent;
        private bool _showItems;
        private int _solicitudesCount;
        private bool _showBadRequest;
        private bool _noConexion;
        private EventModel _event;

        public int SolicitudesCount
        {
            get { return _solicitudesCount;}
            set { SetProperty(ref _solicitudesCount, value); }
        }
        public bool ShowItems
        {
            get { return _showItems;}
            set { SetProperty(ref _showItems, value); }
        }

        public bool NoConexion
        {
            get { return _noConexion; }
            set { SetProperty(ref _noConexion, value); }
        }
        public bool ShowBadRequest
        {
            get { return _showBadRequest;}
            set { SetProperty(ref _showBadRequest, value); }
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }
        public bool NoContent
        {
            get { return _noContent; }
            set { SetProperty(ref _noContent, value); }
        }
        public List<EventPreRegistroModel> EventPreRegistroList
        {
            get { return _eventPreRegistroList; }
            set { SetProperty(ref _eventPreRegistroList, value); }
        }

        public EventModel Event
        {
            get { return _event;}
            set { SetProperty(ref _event, value); }
        }

        public ICommand ReconectarCommand { get; set; }
        public ICommand CloseCommand { get; set; }
        public INavigation Navigation { get; set; }
        public IDialogService Dialog { get; set; }


        public EventRequestPageViewModel(INavigation navigation,IDialogService dialog, EventModel @event) : base(false)
        {
            Navigation = navigation;
            Dialog = dialog;
            // Event is set before LoadData runs because the request path reads Event.Id. A null
            // event would throw there.
            Event = @event;
            IsLoading = false;
            NoContent = false;
            ShowItems = false;
            NoConexion = false;
            ShowBadRequest = false;



            CloseCommand = new Command( () => 
            {
                Close();
            });

            ReconectarCommand = new Command(() => {
                Reconectar();
            });

            // Both subscriptions accept messages only from an EventPreRegistroModel sender, and
            // nothing here removes them.
            MessagingCenter.Subscribe<EventPreRegistroModel, string>(this, "LoadSolicitudes", (sender,arg) => 
            { 
                LoadData(); 
            });
            MessagingCenter.Subscribe<EventPreRegistroModel,bool>(this, "EventLoadingIndicator",(sender,arg) => 
            {
                // The bool payload becomes IsLoading exactly as sent, so an item can raise or
                // clear the loading state for its own request.
                IsLoading = arg; 
            });

            LoadData();
        }

        public void Reconectar() {
            LoadData();
        }

        public async void LoadData()
        {
            IsLoading = true;
            NoContent = false;
            ShowItems = false;
            NoConexion = false;
            ShowBadRequest = false;

            HttpHelper<List<EventPreRegistroModel>> service = new HttpHelper<List<EventPreRegistroModel>>();
            // With Event.Id 42 the path is "Evento/Preregistro/42".
            List<EventPreRegistroModel> eventPreRegistroList = await service.GetRestServiceDataAsync(string.Format("Evento/Preregistro/{0}", Event.Id));

            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                foreach (var preRegistro in eventPreRegistroList)
                {
                    preRegistro.Dialog = Dialog;
                    // IsOnDate is true only while the event's FechaFin is later than now. For an
                    // event that ended yesterday, every request gets false.
                    preRegistro.IsOnDate = (Event.FechaFin > DateTime.Now ? true : false);
                }

                EventPreRegistroList = eventPreRegistroList;
                // NoContent resets the count to 0. The error paths leave whatever value the last
                // load set.
                SolicitudesCount = EventPreRegistroList.Count;
                ShowItems = true;
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
            {
                // CheckToken gets LoadData to run again and ErrorToken for state 1 (no connection)
                // or 2 (bad request).
                App.Logout.CheckToken(LoadData, ErrorToken);
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.NoContent)
            {
                NoContent = true;
                SolicitudesCount = 0;
            }
            else if ((int)service.StatusServer.StatusCode == 0)
            {
                NoConexion = true;
            }
            else
            {
                ShowBadRequest = true;
            }

            IsLoading = false;
        }

        public void ErrorToken(int state)
        {
            switch (state)
            {
                case 1:
                    NoConexion = true;
                    break;
                case 2:
                    ShowBadRequest = true;
                    break;
            }
        }

        public async void Close()
        {
            await Navigation.PopModalAsync();
        }
    }
}
