/*
 * Displays one voice call, keeping a CallVoicePageViewModel built from the given call in a public
 * field after the XAML loads.
 */
using BridaLix.Models;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CallVoiceView : Xamarin.Forms.ContentView
    {
        public CallVoicePageViewModel ViewModel;

        public CallVoiceView(UserCall userCall)
        {
            InitializeComponent();

            ViewModel = new CallVoicePageViewModel(userCall);
        }
    }
}
