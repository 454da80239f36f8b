/*
 * Edits one event. The constructor derives the time-of-day values Hora and HoraFin from the
 * event's start and end dates. SaveEvent posts the whole model to "Evento/EditarEvento" and, on
 * success, broadcasts "LoadEvents" and leaves the page.
 */
using BridaLix.Models;
using BridaLix.Resx;
using BridaLix.Services;
using System;
using System.Net;
using System.Windows.Input;
using Xamarin.Forms;
using BridaLix.Data;

namespace BridaLix
{
    public class EditEventViewModel : ObservableObject
    {
        #region Fields
        private EventModel _event;
        private bool _isLoading;
        #endregion

        #region Common Var
        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }
       
        public EventModel Event
        {
            get { return _event; }
            set { SetProperty(ref _event, value); }
        }
        #endregion

        #region Commands
        public ICommand SaveEventCommand { get; set; }
        #endregion

        #region Services
        public INavigation Navigation
        {
            get;
            set;
        }
        public IDialogService Dialog
        {
            get;
            set;
        }
        #endregion

        #region Constructor
        public EditEventViewModel(INavigation navigation, IDialogService dialog, EventModel @event) : base(false)
        {
            EventModel _event = @event;
            IsLoading = false;
            // Keeps only hours, minutes and seconds; for example, a FechaInicio at 14:30:15 on any
            // day gives a Hora of 14:30:15. Both values are set on the event before it is assigned
            // to Event.
            _event.Hora = new TimeSpan( _event.FechaInicio.Hour, _event.FechaInicio.Minute , _event.FechaInicio.Second);
            _event.HoraFin = new TimeSpan(_event.FechaFin.Hour, _event.FechaFin.Minute, _event.FechaFin.Second);
            Event = _event;
            Navigation = navigation;
            Dialog = dialog;
            SaveEventCommand = new Command(() =>
            {
                SaveEvent();
            });
        }
        #endregion

        #region Functions
        public async void SaveEvent()
        {
            try
            {
                IsLoading = true;
                HttpHelper<EventModel> service = new HttpHelper<EventModel>();
                EventModel edit = await service.PostServiceDataAsync("Evento/EditarEvento", Event);
                if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                {
                    // A 200 can still carry an application error. A non-zero ErrorCode shows the
                    // server's message and keeps the page open.
                    if (edit.Error.ErrorCode != 0)
                    {
                        await Dialog.ShowMessage(edit.Error.Message, AppResources.MessageDialogTitle);
                    }
                    else
                    {
                        // Only a save without error tells "LoadEvents" listeners to refresh before
                        // the page is popped.
                        MessagingCenter.Send(this, "LoadEvents", "");
                        await Navigation.PopAsync();
                    }
                }
                else if (service.StatusServer.StatusCode == 0)
                {
                    await Dialog.ShowMessage(AppResources.NoConnection, AppResources.MessageDialogTitle);
                }
                else
                {
                    await Dialog.ShowMessage(AppResources.UnExpectedError, AppResources.MessageDialogTitle);
                }

                IsLoading = false;
            }
            catch
            {
                // Any exception from the request or the dialogs lands here. IsLoading is reset
                // here because the reset at the end of the try block was skipped.
                await Dialog.ShowMessage(AppResources.UnExpectedError, AppResources.MessageDialogTitle);
                IsLoading = false;
            }
            
        }
        #endregion

    }
}
