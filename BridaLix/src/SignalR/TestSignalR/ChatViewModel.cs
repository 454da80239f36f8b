/*
 * Drives a SignalR group chat page through one hub connection built at construction, with commands
 * to connect, disconnect, join a group and send. Incoming group messages and local status notes
 * are appended to Messages on the main thread. The Closed handler reconnects automatically unless
 * Disconnect set stopRequested first, and Connect clears that flag before starting. ChatMessage
 * carries the group name and text that the page edits and that EntrarGupo and SendMessage send to
 * the hub.
 */
using Microsoft.AspNetCore.SignalR.Client;
using MvvmHelpers;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BridaLix.SignalR.TestSignalR
{
    public class ChatViewModel : BaseViewModel
    {
        HubConnection hubConnection;
        /// <summary>
        /// Set only by Disconnect and cleared by Connect; the Closed handler reads it to tell a
        /// requested stop from a dropped connection.
        /// </summary>
        bool stopRequested;

        public ChatMessage ChatMessage { get; }

        public ObservableRangeCollection<ChatMessage> Messages { get; }

        bool isConnected;
        /// <summary>
        /// The setter queues SetProperty on the main thread, so the backing field changes only when
        /// that queued call runs, not when the setter returns.
        /// </summary>
        public bool IsConnected { get => isConnected; set => Device.BeginInvokeOnMainThread(() =>SetProperty(ref isConnected, value)); }

        public Command SendMessageCommand { get; }
        public Command ConnectCommand { get; }
        public Command DisconnectCommand { get; }
        public Command EntrarGrupoCommand { get; }

        public ChatViewModel()
        {
            ChatMessage = new ChatMessage();
            Messages = new ObservableRangeCollection<ChatMessage>();
            SendMessageCommand = new Command(async () => await SendMessage());
            ConnectCommand = new Command(async () => await Connect());
            DisconnectCommand = new Command(async () => await Disconnect());
            EntrarGrupoCommand = new Command(async () => await EntrarGupo());
            

            // The URL is plain concatenation, so the base route must already end with a path
            // separator for the hub segment to join correctly.
            hubConnection = new HubConnectionBuilder()
                .WithUrl(RutaBase.rutaBase + "SignalRHub")
                .Build();

            hubConnection.Closed += async (error) =>
            {
                SendLocalMessage("Connection Closed...");
                isConnected = false;
                Device.BeginInvokeOnMainThread(() => OnPropertyChanged(nameof(IsConnected)));
                if (stopRequested)
                    return;
                // Waits a whole number of seconds from 0 to 4 before retrying; for example, Next
                // returning 3 gives a 3000 ms delay.
                await Task.Delay(random.Next(0, 5) * 1000);
                await Connect();
            };

            hubConnection.On<string>("EnviarMensajeGrupo", (message) =>
            {
                // Only the text arrives from the hub, so the local entry has no User and begins
                // with the bare " says " prefix.
                var newMessage = $" says {message}";
                SendLocalMessage(newMessage);
            });
        }

        private async Task EntrarGupo()
        {
            try
            {
                await hubConnection.InvokeAsync("AddToGroupAsync", ChatMessage.Grupo);
            }
            catch (Exception ex)
            {
                SendLocalMessage($"Join group failed: {ex}");
            }

        }

        Random random = new Random();
        async Task Connect()
        {
            stopRequested = false;
            if (IsConnected)
                return;

            try
            {
                await hubConnection.StartAsync();
                IsConnected = true;
                SendLocalMessage("Connected...");
            }
            catch (Exception ex)
            {
                SendLocalMessage($"Connection error: {ex}");
            }
        }

        async Task Disconnect()
        {
            if (!IsConnected)
                return;

            stopRequested = true;
            await hubConnection.StopAsync();
            IsConnected = false;
            SendLocalMessage("Disconnected...");
        }

        async Task SendMessage()
        {
            try
            {
                IsBusy = true;
                // Passes the group, the name of the client method the hub should call back (the
                // same name registered in the constructor), and the text.
                await hubConnection.InvokeAsync("SendGroupSignalRAsync", ChatMessage.Grupo, "EnviarMensajeGrupo", ChatMessage.Message);
            }
            catch (Exception ex)
            {
                SendLocalMessage($"Send failed: {ex}");
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void SendLocalMessage(string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // Marshalled to the main thread because the page binds to Messages and callers
                // such as the Closed handler can run on another thread.
                Messages.Add(new ChatMessage { Message = message });
            });
        }
    }
}
