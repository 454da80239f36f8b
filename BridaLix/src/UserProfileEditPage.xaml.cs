/*
 * Builds the profile edit page from its compiled XAML and binds it to a view model given the
 * profile, this page's navigation, and newly created dialog and config services.
 */
using BridaLix.Models;
using BridaLix.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserProfileEditPage : ContentPage
    {

        public UserProfileEditPage(UserProfileModel profile)
        {
            InitializeComponent();
            DialogService dialog = new DialogService();
            ConfigService ConfigEntity = new ConfigService();
            BindingContext = new UserProfileEditPageViewModel(profile, Navigation, dialog, ConfigEntity);
        }
    }
}
