/*
 * Code-behind for a XAML page that loads its layout and binds it to a view model that is given a
 * dialog service.
 */
using BridaLix.ViewModels.Profile;
using BridaLix.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.UserProfile
{
    [XamlCompilation(XamlCompilationOptions.Compile)] 
    public partial class MyPlacesEditList : ContentPage
    {
        public MyPlacesEditList()
        {
            InitializeComponent();
            DialogService dialog = new DialogService();
            // Each new page gets its own dialog service and view model.
            this.BindingContext = new MyPlacesEditListViewModel(dialog);
        }
    }
}
