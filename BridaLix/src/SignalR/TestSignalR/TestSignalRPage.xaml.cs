/*
 * Connects a ChatViewModel when the page appears and disconnects it when the page disappears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.SignalR.TestSignalR
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestSignalRPage : ContentPage
    {
        private ChatViewModel vm;

        /// <summary>
        /// Casts and caches BindingContext on first use, so later BindingContext changes are not
        /// picked up, and a non-ChatViewModel context makes the cast throw.
        /// </summary>
        private ChatViewModel VM =>
            vm ?? (vm = (ChatViewModel)BindingContext);

        public TestSignalRPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            VM.ConnectCommand.Execute(null);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            VM.DisconnectCommand.Execute(null);
        }
    }
}
