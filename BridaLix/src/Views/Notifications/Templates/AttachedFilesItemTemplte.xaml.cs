/*
 * Code-behind for a Xamarin.Forms content view whose layout comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.Notifications.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttachedFilesItemTemplte : ContentView
    {
        public AttachedFilesItemTemplte()
        {
            // Builds the XAML-declared elements; without this call the view renders empty.
            InitializeComponent();
        }
    }
}
