/*
 * Code-behind for a list cell whose layout is declared in build-compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using UXDivers.Grial;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotifyItemTemplate : ViewCell
    {
        public NotifyItemTemplate()
        {
            // Loads the XAML-declared child views; they are unavailable before this call.
            InitializeComponent();
        }
    }
}
