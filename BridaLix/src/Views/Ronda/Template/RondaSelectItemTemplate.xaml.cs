/*
 * Code-behind for a compiled XAML ContentView that only builds itself from markup through
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.Ronda.Template
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RondaSelectItemTemplate : ContentView
    {
        public RondaSelectItemTemplate()
        {
            InitializeComponent();
        }
    }
}
