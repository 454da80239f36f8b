using Xamarin.Forms;

namespace BridaLix.ViewModels.Registro
{
    /// <summary>
    /// Shows the new account's user name and the activation code it waits with for approval.
    /// </summary>
    public class RegisterPageCodeViewModel : ObservableObject
    {
        string _usuario;
        string _codigoActivacion;

        public string Usuario { get => _usuario; set => SetProperty(ref _usuario, value); }
        public string CodigoActivacion { get => _codigoActivacion; set => SetProperty(ref _codigoActivacion, value); }
        public INavigation Navigation { get; set; }

        public RegisterPageCodeViewModel(string usuario, string codigo, INavigation navigation) : base(false)
        {
            Usuario = usuario;
            CodigoActivacion = codigo;
            Navigation = navigation;
        }
    }
}
