/*
 * Backs the invitation page for one event. The constructor builds the greeting text and the
 * registration link from the event. The commands copy that text to the clipboard, pass it to the
 * system share sheet, or close the modal page. Construction also removes a NewEventPage from the
 * main page's navigation stack.
 */
using System;
using System.Windows.Input;
using BridaLix.Models;
using BridaLix.Resx;
using BridaLix.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BridaLix
{
    public class InvitationPageViewModel : ObservableObject
    {

        public string HelloInvitation
        {
            get { return _helloInvitation;}
            set { SetProperty(ref _helloInvitation, value); }
        }

        public EventModel Event
        {
            get { return _event; }
            set { SetProperty(ref _event, value); }
        }
        public string UrlEvent 
        {
            get { return _urlEvent; }
            set { SetProperty(ref _urlEvent, value); }
        }
        public string FechaHora
        {
            get { return fechaHora; }
            set { SetProperty(ref fechaHora, value); }
        }
        public ICommand CloseInvitationCommand { get; set; }
        public ICommand CopyInvitationCommand { get; set; }
        public ICommand ShareInvitationCommand { get; set; }
        public INavigation Navigation { get; set; }
        public IDialogService Dialog { get; set; }

        private EventModel _event;
        
        private string _urlEvent;
        private string fechaHora;
        private string _helloInvitation;


        public InvitationPageViewModel(INavigation navigation, IDialogService dialog, EventModel @event) : base(false)
        {
            Event = @event;
            Navigation = navigation;
            Dialog = dialog;

            // This uses the application's main page stack, not the Navigation passed in. When no
            // NewEventPage is on it, nothing changes.
            RemovePage(typeof(NewEventPage));

            // The link is the server base route with the event's IdentificadorEvento as the
            // idEvento query value.
            UrlEvent = RutaBase.rutaServidorBridalix + "Evento/Preregistro?idEvento=" + Event.IdentificadorEvento;
            // The event name is trimmed and wrapped in quotes, and a null Nombre throws here. The
            // start is shown as short date, then short time, both formatted by the current
            // culture.
            HelloInvitation = AppResources.EventInvitationHello + " \"" + Event.Nombre.Trim() + "\" " + AppResources.EventInvitationDate1 + " "
                + Event.FechaInicio.ToShortDateString() + " " + AppResources.EventInvitationDate2 + " " + Event.FechaInicio.ToShortTimeString();

            CopyInvitationCommand = new Command(() => {
                CopyInvitatio();
            });

            ShareInvitationCommand = new Command(() => {
                ShareInvitation();
            });

            CloseInvitationCommand = new Command(() =>
            {
                CloseInvitation();
            });

        }

        public async void CloseInvitation()
        {
            await Navigation.PopModalAsync();
        }

        public async void CopyInvitatio()
        {
            try
            {
                // Greeting, link label and link are separated by blank lines. ShareInvitation
                // sends the same text.
                await Clipboard.SetTextAsync(HelloInvitation + " \n\n" + AppResources.EventLinkRegister + " \n\n" + UrlEvent);
                await Dialog.ShowMessage(AppResources.EventCopyOk, AppResources.MessageDialogTitle);
            }
            catch
            {
                // A failure of the clipboard write or of the success dialog shows EventCopyError
                // instead.
                await Dialog.ShowMessage(AppResources.EventCopyError, AppResources.MessageDialogTitle);
            }
        }

        public async void ShareInvitation()
        {
                var text = new ShareTextRequest
                {
                    Text = HelloInvitation + " \n\n" + AppResources.EventLinkRegister + " \n\n" + UrlEvent,
                    Title = Event.Nombre,
                    Uri = UrlEvent
                };

                await Share.RequestAsync(text);
        }
        /// <summary>
        /// Removes only the first page whose exact type equals Page, so a subclass does not match.
        /// The loop stops right after the removal and never reads an index of the shrunken stack.
        /// </summary>
        public void RemovePage(Type Page)
        {
            int cnPagesNotavigation = Application.Current.MainPage.Navigation.NavigationStack.Count;

            var pageNavigation = Application.Current.MainPage.Navigation;

            if (cnPagesNotavigation > 0)
            {
                for (int i = 0; i < cnPagesNotavigation; i++)
                {
                    if (@pageNavigation.NavigationStack[i].GetType() == Page)
                    {
                        @pageNavigation.RemovePage(@pageNavigation.NavigationStack[i]);
                        break;
                    }

                }
            }
        }

    }
}
