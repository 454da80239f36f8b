/*
 * Drives a press-and-hold panic button that posts a guard emergency alert. PanicButtonDown starts
 * a one-second Device timer whose ticks count up TimerCounter. On the third tick the alert is
 * posted on a background task, unless PanicButtonUp has cleared EnableTimer first, in which case
 * the next tick resets and stops. The reply sets SendStatusMessage, and the message box is shown
 * for three seconds. An Unauthorized reply sets ReSendAlert and passes PanicButtonDown and
 * ErrorToken to App.Logout.CheckToken, so a later PanicButtonDown posts on its first tick rather
 * than its third.
 */
using BridaLix.Services;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BridaLix
{
    public class PanicGuardPageViewModel : ObservableObject
    {
        private int _timerCounter;
        public Command PanicButtonCommand { get; set; }
        public int TimerCounter { get { return _timerCounter; } set { SetProperty(ref _timerCounter, value); } }
        private bool _enablePanicButton;
        public bool EnablePanicButton { get { return _enablePanicButton; } set { SetProperty(ref _enablePanicButton, value); } }
        private bool _showMessageBox;
        public bool ShowMessageBox { get { return _showMessageBox; } set { SetProperty(ref _showMessageBox, value); } }
        private string _panicImageButton;
        public string PanicImageButton { get { return _panicImageButton; } set { SetProperty(ref _panicImageButton, value); } }
        private string _sendStatusMessage;
        public string SendStatusMessage { get { return _sendStatusMessage; } set { SetProperty(ref _sendStatusMessage, value); } }
        private bool _sendMessageDone;
        public bool SendMessageDone { get { return _sendMessageDone; } set { SetProperty(ref _sendMessageDone, value); } }
        /// <summary>
        /// When true, the next tick posts at once instead of waiting for TimerCounter to reach 3.
        /// Only an Unauthorized reply sets it, and every other reply and ErrorToken clear it.
        /// </summary>
        private bool ReSendAlert;

        public IDialogService Dialog { get; set; }

        public PanicGuardPageViewModel(IDialogService dialog)
        {
            Dialog = dialog;
            ShowMessageBox = false;
            SendMessageDone = true;
            SendStatusMessage = "";
            ReSendAlert = false;
            PanicButtonCommand = new Command(() =>
            {
                PanicButtonDown();
            });
            PanicImageButton = "NormalSOS";
        }

        /// <summary>
        /// Cleared by PanicButtonUp and when a post starts. The tick callback returns it, so false
        /// ends the timer's recurrence.
        /// </summary>
        private bool EnableTimer = true;
        /// <summary>
        /// Bumped by each PanicButtonDown so that timers from earlier presses stop themselves,
        /// leaving one counting timer.
        /// </summary>
        private int _timerGeneration;
        public void PanicButtonDown()
        {
            TimerCounter = 0;
            EnableTimer = true;
            int generation = ++_timerGeneration;
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                // This tick belongs to a timer from an earlier press, so it returns false to end
                // that timer without touching shared state.
                if (generation != _timerGeneration)
                    return false;
                if (EnableTimer)
                {
                    TimerCounter++;
                    // Example: pressed at 0 s, the ticks at 1, 2 and 3 s give counts 1, 2 and 3,
                    // and the post starts on the third. If released at 2.5 s, the 3 s tick takes
                    // the else branch instead.
                    if (TimerCounter == 3 || ReSendAlert)
                    {
                        // Cleared before posting so this tick returns false and the timer ends;
                        // sending again needs a new press.
                        EnableTimer = false;
                        SendMessageDone = false;
                        SendStatusMessage = "Enviando";
                        Task.Run(async () =>
                        {
                            var service = new HttpHelper<Models.EmergencyRegisterModel>();
                            await service.PostServiceDataNoReturnAsync("botonEmergencia/EmitirAlertaGuardia", new Models.EmergencyRegisterModel { Menssage = "¡¡Emergencia en el fraccionamiento!!", Ubication = "10.000000, -80.000000" });
                            SendMessageDone = true;
                            ShowMessageBox = true;
                            if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.OK)
                            {
                                SendStatusMessage = "Mensaje Enviado";
                                ReSendAlert = false;
                            }
                            else if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                            {
                                ReSendAlert = true;
                                App.Logout.CheckToken(PanicButtonDown, ErrorToken);
                            }
                            else if (service.StatusServer.StatusCode == 0)
                            {
                                await Dialog.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                                ReSendAlert = false;
                            }
                            else
                            {
                                SendStatusMessage = "Error enviando mensaje";
                                ReSendAlert = false;
                            }
                            // Blocks this worker thread for three seconds so the result box stays
                            // visible before it is hidden.
                            Thread.Sleep(3000);
                            ShowMessageBox = false;

                        });
                    }
                }
                else
                {
                    // Reached only when the button was released before the third tick; the false
                    // returned below ends the timer.
                    TimerCounter = 0;
                    SendMessageDone = true;
                }

                return EnableTimer;
            });
        }
        /// <summary>
        /// Passed to App.Logout.CheckToken alongside PanicButtonDown. It drops the pending resend
        /// and shows a dialog for connection and process errors; any other state shows nothing.
        /// </summary>
        public async void ErrorToken(int state)
        {
            ReSendAlert = false;
            switch (state)
            {
                case (int)SecurityService.Validations.SecurityState.ConnectionError:
                    await Dialog.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso"); break;
                case (int)SecurityService.Validations.SecurityState.ProcessError:
                    await Dialog.ShowMessage("Error guardando comprobante por favor inténtelo más tarde", "Error"); break;
            }
        }
        /// <summary>
        /// Only clears the flag. The running timer sees it on its next tick, resets the counter and
        /// stops.
        /// </summary>
        public void PanicButtonUp()
        {
            EnableTimer = false;
            TimerCounter = 0;
        }
    }
}
