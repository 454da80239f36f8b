/*
 * Code-behind for a compiled XAML view that only loads its markup when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.Contributions.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AportacionesAbonosTemplate : ContentView
    {
        public AportacionesAbonosTemplate()
        {
            // Builds the child controls declared in the paired XAML file.
            InitializeComponent();
        }
    }
}
