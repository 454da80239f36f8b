/*
 * A Xamarin.Forms content view whose layout comes from its compiled XAML markup.
 */
namespace BridaLix {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PagosDetallesPageItemTemplate : global::Xamarin.Forms.ContentView {
        public PagosDetallesPageItemTemplate() {
            // Builds the XAML-defined elements; named elements stay unset until this call runs.
            this.InitializeComponent();
        }
    }
}
