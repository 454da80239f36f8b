/*
 * A Xamarin.Forms content view whose constructor loads its XAML-declared layout.
 */
using Xamarin.Forms;

namespace BridaLix {
    public partial class CallVoiceContactsItemView : ContentView {
        public CallVoiceContactsItemView() {
            InitializeComponent();
        }
    }
}
