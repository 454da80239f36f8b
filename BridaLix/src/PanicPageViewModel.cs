/*
 * Runs a resident's hold-to-send help button with the same timing as the guard page, but posts to
 * a different endpoint with a different message. Each press starts a one-second timer that posts
 * once TimerCounter reaches 3, while a release first makes the next tick reset and stop. The reply
 * decides the status text or dialog, and the result box shows for three seconds. After an
 * Unauthorized reply, ReSendAlert makes the press rerun through App.Logout.CheckToken post on its
 * first tick.
 */
using BridaLix.Services;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BridaLix
{
    public class PanicPageViewModel : ObservableObject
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
        /// Set only by an Unauthorized reply; while true, a tick posts immediately instead of at
        /// count 3. Every other outcome and ErrorToken reset it.
        /// </summary>
        private bool ReSendAlert;

        public IDialogService Dialog { get; set; }

        public PanicPageViewModel(IDialogService dialog)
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
        /// The tick callback returns this value, so clearing it by release or by starting a post
        /// ends the timer.
        /// </summary>
        private bool EnableTimer = true;
        /// <summary>
        /// Each press takes a new number; timers holding an older number stop on their next tick,
        /// so repeated presses never run parallel counters.
        /// </summary>
        private int _timerGeneration;
        public void PanicButtonDown()
        {
            TimerCounter = 0;
            EnableTimer = true;
            int generation = ++_timerGeneration;
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                // Stale timer from a previous press: end it silently.
                if (generation != _timerGeneration)
                    return false;
                if (EnableTimer)
                {
                    TimerCounter++;
                    // Example: ticks at 1, 2 and 3 s after the press raise the count to 3 and
                    // trigger the post. A release at 1.5 s makes the 2 s tick reset instead.
                    if (TimerCounter == 3 || ReSendAlert)
                    {
                        // Stops this timer after the current tick, so one hold sends at most one
                        // alert.
                        EnableTimer = false;
                        SendMessageDone = false;
                        SendStatusMessage = "Enviando";
                        Task.Run(async () =>
                        {
                            var service = new HttpHelper<Models.EmergencyRegisterModel>();
                            await service.PostServiceDataNoReturnAsync("botonEmergencia/emitirAlerta", new Models.EmergencyRegisterModel { Menssage = "¡¡Necesito ayuda!!", Ubication = "10.000000, -80.000000" });
                            SendMessageDone = true;
                            ShowMessageBox = true;
                            if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.OK)
                            {
                                SendStatusMessage = "Mensaje Enviado";
                                ReSendAlert = false;
                            }
                            else if (service.StatusServer.StatusCode ==  System.Net.HttpStatusCode.Unauthorized)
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
                            // Holds the worker thread for three seconds while the result box is
                            // visible.
                            Thread.Sleep(3000);
                            ShowMessageBox = false;

                        });
                    }
                }
                else
                {
                    // Only a release before the third tick gets here; returning false next ends
                    // the timer.
                    TimerCounter = 0;
                    SendMessageDone = true;
                }

                return EnableTimer;
            });
        }
        /// <summary>
        /// Given to App.Logout.CheckToken together with PanicButtonDown. It cancels the resend and
        /// reports connection or process errors, while other states are ignored.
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
        /// The timer is not stopped here; its next tick sees the cleared flag, resets and ends.
        /// </summary>
        public void PanicButtonUp()
        {
            EnableTimer = false;
            TimerCounter = 0;
        }
    }
}
