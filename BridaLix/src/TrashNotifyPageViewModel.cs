/*
 * Sends one notice request to the "RegistroVisita/AvisoBasura" endpoint when its command runs, and
 * reports the result through the injected dialog service. SendTrashMessageCommand calls
 * SendTrashMessage. That method uses EnabledButton as a guard against a second run while a request
 * is pending, and raises Indicator for the same span.
 */
using System;
using System.Net;
using System.Windows.Input;
using BridaLix.Models;
using BridaLix.Services;
using Xamarin.Forms;

namespace BridaLix
{
    public class TrashNotifyPageViewModel
    {
        private bool _indicator;
        public bool Indicator
        {
            get => _indicator;
            set => _indicator = value;
        }

        private bool _enabledButton;
        public bool EnabledButton
        {
            get => _enabledButton;
            set => _enabledButton = value;
        }

        public ICommand SendTrashMessageCommand { get; set; }
        public IDialogService Dialog { get; set; }

        public TrashNotifyPageViewModel(IDialogService dialog)
        {
            Indicator = false;
            EnabledButton = true;
            Dialog = dialog;

            SendTrashMessageCommand = new Command(() => SendTrashMessage());
        }


        public async void SendTrashMessage()
        {
            // EnabledButton is cleared before the first await and set again only after the result
            // dialog is dismissed, so a tap in between falls through without sending a second
            // request.
            if (EnabledButton)
            {
                Indicator = true;
                EnabledButton = false;

                var service = new HttpHelper<ErrorModel>();
                var restResult = await service.GetRestServiceDataAsync("RegistroVisita/AvisoBasura");
                // An OK status with ErrorCode 1 in the body shows the fixed success text. Any
                // other ErrorCode shows the server's own Message. A status code of 0 is reported
                // as a missing connection, and any other non-OK status as an unexpected error.
                if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                {
                    if (restResult.ErrorCode == 1)
                    {
                        await Dialog.ShowMessage("Mensaje enviado", "Aviso");
                        

                    }
                    else
                    {
                        await Dialog.ShowMessage(restResult.Message, "Aviso");
                       
                    }

                }
                else if (service.StatusServer.StatusCode == 0)
                {
                    await Dialog.ShowMessage("Por favor verifique que tenga conexión a Internet", "Aviso");
                }

                else
                {

                    await Dialog.ShowMessage("Ha surgido un error inesperado, por favor inténtelo más tarde", "Aviso");
                }
                Indicator = false;
                EnabledButton = true;
            }
        }
    }
}
