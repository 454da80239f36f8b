/*
 * A Xamarin.Forms reusable view whose layout comes from its companion XAML, compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.Contributions.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AportacionesCargosTemplate : ContentView
    {
        public AportacionesCargosTemplate()
        {
            // Builds the XAML-defined children; without this call the view renders empty.
            InitializeComponent();
        }
    }
}
