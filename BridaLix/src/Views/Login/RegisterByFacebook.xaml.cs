/*
 * Page whose bindings use a RegisterByFacebookViewModel built from a Register record, a new
 * DialogService, this page and its Navigation.
 */
using BridaLix.Models;
using BridaLix.Services;
using BridaLix.ViewModels.Login;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterByFacebook : ContentPage
    {
        public RegisterByFacebook(Register registro)
        {
            InitializeComponent();
            IDialogService dialogService = new DialogService();
            BindingContext = new RegisterByFacebookViewModel(Navigation, dialogService, registro, this);
        }
        /// <summary>
        /// Same as the other constructor, but first pops the top modal page from the given page's
        /// navigation stack; that call is not awaited before binding.
        /// </summary>
        public RegisterByFacebook(Page anterior, Register registro)
        {
            InitializeComponent();
            anterior.Navigation.PopModalAsync();
            IDialogService dialogService = new DialogService();
            BindingContext = new RegisterByFacebookViewModel(Navigation, dialogService, registro, this);
        }
    }
}
