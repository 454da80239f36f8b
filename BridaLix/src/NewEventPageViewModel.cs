/*
 * Backs the new event form. SaveEvent validates the name and posts the event to
 * "Evento/NuevoEventoV_2_0_7". On success it sends "LoadEvents" so the event list reloads, then
 * opens the invitation page for the event the server returned. Server errors, a missing connection
 * and exceptions are shown as dialogs, and IsLoading covers the whole save.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using BridaLix.Models;
using BridaLix.Resx;
using BridaLix.Services;
using Xamarin.Forms;

namespace BridaLix
{

    public class NewEventPageViewModel : ObservableObject
    {
        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }
        /// <summary>
        /// Name and Description raise no change notification, unlike the date and time properties.
        /// </summary>
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime StartDate
        {
            get { return _startDate; }
            set { SetProperty(ref _startDate, value); }
        }
        public DateTime EndDate
        {
            get { return _endDate; }
            set { SetProperty(ref _endDate, value); }
        }
        public TimeSpan StartTime
        {
            get { return _startTime;}
            set { SetProperty(ref _startTime, value); }
        }
        public TimeSpan EndTime
        {
            get { return _endTime;}
            set { SetProperty(ref _endTime, value); }
        }

        private EventModel _event;
        private bool _isLoading;
        private DateTime _startDate;
        private DateTime _endDate;
        private TimeSpan _startTime;
        private TimeSpan _endTime;

        
        public ICommand SaveEventCommand { get; set; }
        public INavigation Navigation { get; set; }
        public IDialogService Dialog { get; set; }


        public NewEventPageViewModel(INavigation navigation,IDialogService dialog) : base(false)
        {
            Navigation = navigation;
            Dialog = dialog;

            IsLoading = false;

            // Both dates start at the current date and time. StartTime and EndTime start at zero.
            StartDate = DateTime.Now;
            EndDate = DateTime.Now;

            SaveEventCommand = new Command(() => {
                SaveEvent();
            });
        }

        public async void SaveEvent()
        {
            try
            {
                // IsLoading is set before validation, and a failed check still reaches the reset
                // below.
                IsLoading = true;

                HttpHelper<EventModel> service = new HttpHelper<EventModel>();

                if (await DataVerification() == true)
                {
                    // Dates and times travel in separate fields: StartDate and EndDate as
                    // FechaInicio and FechaFin, StartTime and EndTime as Hora and HoraFin.
                    EventModel evento = await service.PostServiceDataAsync("Evento/NuevoEventoV_2_0_7", new EventModel
                    {
                        Nombre = Name,
                        Descripcion = Description,
                        FechaInicio = StartDate,
                        FechaFin = EndDate,
                        Hora = StartTime,
                        HoraFin = EndTime
                    });

                    if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                    {
                        // A returned event with no Error, or with ErrorCode 0, counts as success.
                        // Any other code shows the server's message. A null body makes
                        // evento.Error throw, which the catch below reports as UnExpectedError.
                        if (evento.Error != null)
                        {
                            if (evento.Error.ErrorCode == 0)
                            {
                                
                                // This is sent before the modal opens. EventListPageViewModel
                                // listens for it from this sender type and reloads.
                                MessagingCenter.Send(this, "LoadEvents", "");
                                await Navigation.PushModalAsync(new InvitationPage(evento));
                            }
                            else
                            {
                                await Dialog.ShowMessage(evento.Error.Message, AppResources.MessageDialogTitle);
                            }
                        }
                        else
                        {
                            MessagingCenter.Send(this, "LoadEvents", "");
                            await Navigation.PushModalAsync(new InvitationPage(evento));
                        }
                    }
                    else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        // CheckToken gets SaveEvent to run again. That rerun validates and posts
                        // the same form values.
                        App.Logout.CheckToken(SaveEvent, ErrorToken);
                    }
                    else if ((int)service.StatusServer.StatusCode == 0)
                    {
                        await Dialog.ShowMessage(AppResources.NoConnection, AppResources.MessageDialogTitle);
                    }
                    else
                    {
                        await Dialog.ShowMessage(AppResources.UnExpectedError, AppResources.MessageDialogTitle);
                    }
                }

                IsLoading = false;
            }
            catch
            {
                await Dialog.ShowMessage(AppResources.UnExpectedError, AppResources.MessageDialogTitle);
                IsLoading = false;
            }

        }

        /// <summary>
        /// Only Name is checked. Null or "" fails with EventCheckName, while a name made of spaces
        /// passes.
        /// </summary>
        public async Task<bool> DataVerification()
        {
            bool sucess = true;

            if (Name == "" || Name == null)
            {
                sucess = false;
                await Dialog.ShowMessage(AppResources.EventCheckName, AppResources.MessageDialogTitle);
            }
           
            return sucess;
        }

        /// <summary>
        /// Failure callback for CheckToken. State 1 shows NoConnection and 2 shows UnExpectedError.
        /// Any other value shows nothing.
        /// </summary>
        public async void ErrorToken(int state)
        {
            switch (state)
            {
                case 1:
                    await Dialog.ShowMessage(AppResources.NoConnection, AppResources.MessageDialogTitle);
                    break;
                case 2:
                    await Dialog.ShowMessage(AppResources.UnExpectedError, AppResources.MessageDialogTitle);
                    break;
                default: break;
            }

        }
        
    }
}
