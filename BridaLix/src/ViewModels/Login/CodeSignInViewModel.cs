using System.Windows.Input;
using BridaLix.Models;
using BridaLix.Services;
using Xamarin.Forms;

namespace BridaLix.ViewModels.Login
{
    /// <summary>
    /// Shows the activation code of an account that waits for the administration's approval, and
    /// lets the user leave it to sign in with another account.
    /// </summary>
    public class CodeSignInViewModel : ObservableObject
    {
        Register _codigo;

        public Register Codigo { get => _codigo; set => SetProperty(ref _codigo, value); }
        public ICommand BtnOtraCuentaCommand { get; set; }
        public INavigation Navigation { get; set; }
        public IDialogService Dialog { get; set; }
        public Page Pagina { get; set; }

        public CodeSignInViewModel(INavigation navigation, IDialogService dialog, Register codigo, Page pagina) : base(false)
        {
            Navigation = navigation;
            Dialog = dialog;
            Pagina = pagina;
            Codigo = codigo;
            BtnOtraCuentaCommand = new Command(() => OtraCuenta());
        }

        /// <summary>
        /// Forgets the pending registration and returns to the login page.
        /// </summary>
        public async void OtraCuenta()
        {
            await App.LocalStringStorage.LimpiarRegistrosLocales();
            Application.Current.MainPage = new NavigationPage(new BridaLix.Views.Login.LoginPage());
        }
    }
}
