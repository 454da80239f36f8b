/*
 * Drives the status screen shown after a visit is registered. It posts a notice to
 * "PanelAccesos/Monitoreo" and, depending on the flags in OpenGateParameter, may post a remote
 * open request to "PanelAccesos/AbrirPuerta". For each request it exposes loading, ok and fail
 * flags, a status text and a card height for the view to bind to. The constructor starts both
 * requests without awaiting them, so they run at the same time and each updates only its own group
 * of properties. A 401 on either request goes through App.Logout.LogOut. A status of 0 on the gate
 * request switches to the no-connection state, and ReconectarCommand then retries whichever
 * request has not succeeded.
 */
using BridaLix.Models;
using BridaLix.Services;
using BridaLix.Views;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace BridaLix
{
    public class AccessVisitReporPageViewModel : ObservableObject
    {
        private OpenGateParameterModel _openGateParameter;
        private int _messageHeight;
        private int _openHeight;
        private bool _openGateOk = false;
        private bool _openGateIsLoading;
        private bool _messageIsLoading;
        private bool _messageOk;
        private string _messageContent;
        private string _gateContent;

        private bool _messageFail = false;
        private bool _openGateFail = false;
        private bool _openGateDebit = false;
        private bool _noConexion;
        private bool _showItems;

        private bool _showMessagetryAgain;
        private bool _showOpenGateTryAgain;
        private int _bitacoraHight;

        /// <summary>
        /// Card height in device units; it is set only in the constructor, to 110 on iOS and 140 on
        /// other platforms.
        /// </summary>
        public int BitacoraHight { get { return _bitacoraHight; } set { SetProperty(ref _bitacoraHight, value); } }
        public bool ShowMessagetryAgain
        {
            get { return _showMessagetryAgain; }
            set { SetProperty(ref _showMessagetryAgain, value); }
        }

        public bool ShowOpenGateTryAgain
        {
            get { return _showOpenGateTryAgain; }
            set { SetProperty(ref _showOpenGateTryAgain, value); }
        }

        public bool NoConexion
        {
            get { return _noConexion; }
            set { SetProperty(ref _noConexion, value); }
        }

        public bool ShowItems
        {
            get { return _showItems; }
            set { SetProperty(ref _showItems, value); }
        }

        public string MessageContent
        {
            get { return _messageContent; }
            set { SetProperty(ref _messageContent, value); }
        }

        public string GateContent
        {
            get { return _gateContent; }
            set { SetProperty(ref _gateContent, value); }
        }

        public int MessageHeight
        {
            get { return _messageHeight; }
            set { SetProperty(ref _messageHeight, value); }
        }

        public int OpenHeight
        {
            get { return _openHeight; }
            set { SetProperty(ref _openHeight, value); }
        }

        public bool OpenGateOk
        {
            get { return _openGateOk; }
            set { SetProperty(ref _openGateOk, value); }
        }

        public bool OpenGateFail
        {
            get { return _openGateFail; }
            set { SetProperty(ref _openGateFail, value); }
        }

        public bool OpenGateDebit
        {
            get { return _openGateDebit; }
            set { SetProperty(ref _openGateDebit, value); }
        }

        public bool OpenGateIsLoading
        {
            get { return _openGateIsLoading; }
            set { SetProperty(ref _openGateIsLoading, value); }
        }

        public bool MessageIsLoading
        {
            get { return _messageIsLoading; }
            set { SetProperty(ref _messageIsLoading, value); }
        }
        public bool MessageOk
        {
            get { return _messageOk; }
            set { SetProperty(ref _messageOk, value); }
        }
        public bool MessageFail
        {
            get { return _messageFail; }
            set { SetProperty(ref _messageFail, value); }
        }
        /// <summary>
        /// Supplies RFID, Identificator and Door for both requests, plus the flags the constructor
        /// reads to decide whether a remote open is attempted.
        /// </summary>
        public OpenGateParameterModel OpenGateParameter
        {
            get { return _openGateParameter; }
            set
            {
                SetProperty(ref _openGateParameter, value);
            }
        }
        /// <summary>
        /// Used by ClosePage to pop the modal and passed to App.Logout.LogOut. RemovePage does not
        /// use it; it works on Application.Current.MainPage.Navigation instead.
        /// </summary>
        public INavigation Navigation { get; set; }
        public ICommand SendMessageAgainCommand { get; set; }
        public ICommand OpenGateAgainCommand { get; set; }
        public ICommand ReconectarCommand { get; set; }
        public ICommand ClosePageCommand { get; set; }

        public AccessVisitReporPageViewModel(INavigation navigation , OpenGateParameterModel openGateParameter)
        {

            OpenGateParameter = openGateParameter;
            Navigation = navigation;
            // Drops the registration pages from the stack so that going back from this screen
            // skips the finished flow; each call removes at most the first page of that type.
            // Deferred until the calling page has pushed this one through its own Navigation.
            Device.BeginInvokeOnMainThread(() =>
            {
            RemovePage(typeof(QrRegisterVisit));
            RemovePage(typeof(WalkRegisterPage));
            RemovePage(typeof(QrDetailPage));
            RemovePage(typeof(PhotoRegisterPage));
            RemovePage(typeof(ScheduleVisitPage));
            RemovePage(typeof(ScheduleRegisterPage));
            RemovePage(typeof(Views.GuardVisits.EmployedRegisterPage));
            });
            // Starting heights depend on the platform. SendMessage and OpenGate later enlarge a
            // card when its text grows longer.
            if (Device.RuntimePlatform == "iOS")
            {
                OpenHeight = 110;
                MessageHeight = 110;
                BitacoraHight = 110;
            }
            else
            {
                BitacoraHight = 140;
                OpenHeight = 140;
                MessageHeight = 140;
            }
            // Puts every flag and text into a neutral state before any request starts, so no card
            // shows ok or fail while its request is pending.
            OpenGateIsLoading = false;
            MessageIsLoading = false;
            OpenGateOk = false;
            MessageOk = false;
            OpenGateDebit = false;

            MessageFail = false;
            OpenGateFail = false;
            ShowItems = true;
            NoConexion = false;
            ShowMessagetryAgain = false;
            ShowOpenGateTryAgain = false;
            MessageContent = "";

            GateContent = "";
            SendMessageAgainCommand = new Command(() => SendMessage());
            OpenGateAgainCommand = new Command(() => OpenGate());
            ReconectarCommand = new Command(() => Reconectar());
            ClosePageCommand = new Command(() => ClosePage());
            // SendMessage is async void and returns at its first await, so the gate request below
            // starts before the notice has finished.
            SendMessage();
            // Remote opening is attempted only when AllowGuardRemoteOpen is set, and then only if
            // OpenUserDebitVisit is true or FamilyEnabled is set. If AllowGuardRemoteOpen is
            // false, every gate flag stays false and GateContent stays empty.
            if (openGateParameter.AllowGuardRemoteOpen)
            {
                if (openGateParameter.OpenUserDebitVisit == true)
                {
                    OpenGate();
                }
                else
                {
                    if (openGateParameter.FamilyEnabled)
                    {
                        OpenGate();
                    }
                    else
                    {
                        // Neither condition holds, so no request is made. The card shows the debt
                        // notice instead and is raised to 170 so the longer text fits.
                        OpenGateDebit = true;
                        OpenHeight = 170;
                        GateContent = "Por políticas del residencial, el acceso no se abrirá de forma remota." +
                            " Debido a que el residente que se pretende visitar cuenta con adeudo";
                    }
                }
            }
        }
        /// <summary>
        /// Closes through the modal stack (PopModalAsync), not the navigation stack.
        /// </summary>
        public async void ClosePage()
        {
            await Navigation.PopModalAsync();
        }
        /// <summary>
        /// Retries only the requests that have not reported success. A request that already
        /// succeeded is not sent again.
        /// </summary>
        public void Reconectar()
        {
            if (!MessageOk)
            {
                SendMessage();
            }
            if (!OpenGateOk)
            {
                OpenGate();
            }
        }
        /// <summary>
        /// Clears its flags, shows a sending text, then posts the notice. On 200 it shows success.
        /// On 401 it logs the user out. Any other status, including 0, shows the failure text,
        /// turns on the retry button and raises the card to 150 on iOS or 170 elsewhere.
        /// </summary>
        private async void SendMessage()
        {

            MessageIsLoading = true;
            MessageFail = false;
            MessageOk = false;
            ShowItems = true;
            NoConexion = false;
            ShowMessagetryAgain = false;
            MessageContent = "Enviando aviso...";
            // A new helper is created for each call, so StatusServer reflects only this request.
            HttpHelper<AccessDoorModel> apiHelper = new HttpHelper<AccessDoorModel>();
            await apiHelper.PostServiceDataNoReturnAsync("PanelAccesos/Monitoreo",
                new AccessDoorModel()
                {
                    Rfid = OpenGateParameter.RFID,
                    Identificador = OpenGateParameter.Identificator,
                    Puerta = OpenGateParameter.Door.ToString()
                });

            if (apiHelper.StatusServer.StatusCode == System.Net.HttpStatusCode.OK)
            {
                MessageContent = "Aviso enviado al residente correctamente";
                MessageOk = true;
                ShowItems = true;
            }
            else
            {

                if (apiHelper.StatusServer.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    HttpHelper<LogActivityModel> log = new HttpHelper<LogActivityModel>();
                    App.Logout.LogOut(Navigation,new LogActivityModel {
                        Actividad = "Activity: Error logOut, AplicationPage: AccessVisitReporPage, Method: SendMessage, ApiController: PanelAccesos, ApiAction: Monitoreo"});                    
                }
                else
                {               
                    MessageContent = "Lo sentimos no se pudo enviar el aviso al residente, por favor inténtelo de nuevo";
                    MessageFail = true;
                    ShowMessagetryAgain = true;
                    if (Device.RuntimePlatform == "iOS")
                    {
                        MessageHeight = 150;
                    }
                    else
                    {
                        MessageHeight = 170;
                    }
                }
            }
            // Runs after every branch, so the spinner stops whatever the outcome.
            MessageIsLoading = false;
        }

        /// <summary>
        /// Same reset-and-post pattern as SendMessage, but the response body is read as well. A 200
        /// can still mean failure, depending on Bandera. A status of 0 replaces the cards with the
        /// no-connection view.
        /// </summary>
        private async void OpenGate()
        {

            OpenGateIsLoading = true;
            OpenGateOk = false;
            OpenGateFail = false;
            ShowItems = true;
            NoConexion = false;
            ShowOpenGateTryAgain = false;
            GateContent = "Abriendo...";
            HttpHelper<AccessDoorModel> apiHelper = new HttpHelper<AccessDoorModel>();
            AccessDoorModel response = await apiHelper.PostServiceDataAsync("PanelAccesos/AbrirPuerta",
                new AccessDoorModel()
                {
                    Rfid = OpenGateParameter.RFID,
                    Identificador = OpenGateParameter.Identificator,
                    Puerta = OpenGateParameter.Door.ToString()
                });
            // A 200 only means the server answered. Bandera true means the access panel could not
            // be reached, and that is treated as a failure the user can retry.
            if (apiHelper.StatusServer.StatusCode == System.Net.HttpStatusCode.OK)
            {
                ShowItems = true;
                if (response.Bandera == true)
                {
                    OpenGateFail = true;
                    OpenGateOk = false;
                    ShowOpenGateTryAgain = true;
                    if (Device.RuntimePlatform == "iOS")
                    {
                        OpenHeight = 170;
                    }
                    else
                    {
                        OpenHeight = 170;
                    }
                    GateContent = "No fue posible establecer comunicación con el panel de control de acceso, por favor inténtelo de nuevo";
                }
                else
                {
                    OpenGateOk = true;
                    OpenGateFail = false;
                    ShowOpenGateTryAgain = false;

                    if (Device.RuntimePlatform == "iOS")
                    {
                        OpenHeight = 110;
                    }
                    else
                    {
                        OpenHeight = 150;
                    }
                    GateContent = "Apertura remota realizada correctamente";
                }
            }
            else
            {
                // 401 logs the user out. Status 0 hides the cards and shows the no-connection
                // state. Any other status shows a failure with no retry button, asking the user to
                // open another way.
                if (apiHelper.StatusServer.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    App.Logout.LogOut(Navigation, new LogActivityModel
                    {
                        Actividad = "Activity: Error logOut, AplicationPage: AccessVisitReporPage, Method: OpenGate, ApiController: PanelAccesos, ApiAction: AbrirPuerta"
                    });
                }
                else if((int)apiHelper.StatusServer.StatusCode == 0)
                {
                    ShowItems = false;
                    NoConexion = true;

                }
                else
                {
                    GateContent = "Ocurrió un error inesperado, por favor utilice otro método de apertura";
                    OpenGateFail = true;
                    ShowOpenGateTryAgain = false;
                    if (Device.RuntimePlatform == "iOS")
                    {
                        OpenHeight = 170;
                    }
                    else
                    {
                        OpenHeight = 150;
                    }
                }
            }
            // Clears the gate spinner on every path, including the logout and no-connection
            // branches.
            OpenGateIsLoading = false;
        }

        /// <summary>
        /// Scans the main navigation stack from the bottom and removes the first page whose runtime
        /// type exactly equals Page; subclasses do not match. It then stops, so at most one page is
        /// removed per call. If no page matches, or the stack is empty, nothing changes. The count
        /// is read once before the loop, which is fine here because the loop breaks immediately
        /// after a removal.
        /// </summary>
        public void RemovePage(Type Page)
        {
            var count = Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Count;
            var pages = Xamarin.Forms.Application.Current.MainPage.Navigation;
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
