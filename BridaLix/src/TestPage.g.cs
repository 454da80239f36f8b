using Xamarin.Forms;

namespace BridaLix {
    
    
    /// <summary>
    ///     The Page class.
    /// </summary>
    public partial class TestPage : ContentPage {
        
        public TestPage() {
            InitializeComponent();
        }
    }
}
