/*
 * Code-behind for a Xamarin.Forms view whose layout is declared in XAML and compiled ahead of
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CallVoiceContactsItemView2 : ContentView
    {
        public CallVoiceContactsItemView2()
        {
            // Builds the XAML-declared children, so they exist only after this call returns.
            InitializeComponent();
        }
    }
}
