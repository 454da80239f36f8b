/*
 * Reusable Xamarin.Forms view whose content is defined in its compiled XAML counterpart.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VisitHistoryItemTemplate : ContentView {
        public VisitHistoryItemTemplate() {
            // Builds the XAML-defined children; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
