/*
 * Code-behind for a reusable view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.UserProfile.Template
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyPlacesItemView : ContentView
    {
        public MyPlacesItemView()
        {
            // Builds the XAML-defined children; without it the view renders empty.
            InitializeComponent();
        }
    }
}
