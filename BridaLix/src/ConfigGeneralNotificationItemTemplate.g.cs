using Xamarin.Forms;

namespace BridaLix {
    
    
    /// <summary>
    ///     The template class.
    /// </summary>
    public partial class ConfigGeneralNotificationItemTemplate : ContentView {
        
        public ConfigGeneralNotificationItemTemplate() {
            InitializeComponent();
        }
    }
}
