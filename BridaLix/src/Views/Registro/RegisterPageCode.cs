/*
 * Shows a registration code in a modal page: builds a view model from the user and code, and lets
 * the user copy the code, share it through the platform share sheet, or close the page.
 */
using BridaLix.ViewModels.Registro;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.Registro
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RegisterPageCode : ContentPage
	{
        /// <summary>
        /// Set only by the two constructors that take a code; the copy and share buttons both read
        /// it.
        /// </summary>
        string enviarCodigo = "";

        public RegisterPageCode()
		{
           
            InitializeComponent();
        }

        public RegisterPageCode(INavigation navigation, string usuario, string codigo)
        {
            InitializeComponent();
            enviarCodigo = codigo;

            // The view model gets this page's own Navigation, not the navigation argument.
            BindingContext = new RegisterPageCodeViewModel(usuario, codigo, Navigation);

            // Pops the caller's current modal without awaiting, so the constructor returns before
            // that pop finishes.
            navigation.PopModalAsync();
        }

        public RegisterPageCode(string usuario, string codigo)
        {
            InitializeComponent();
            enviarCodigo = codigo;

            BindingContext = new RegisterPageCodeViewModel(usuario, codigo, Navigation);

        }

        void Button_Cerrar_Clicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }

        async void Button_Clicked_Copiar_Codigo(object sender, EventArgs e)
        {
            await Clipboard.SetTextAsync(enviarCodigo);
        }

        async void Button_Enviar_Codigo(object sender, EventArgs e)
        {
            await Share.RequestAsync(new ShareTextRequest
            {
                Text = enviarCodigo,
                Title = "Enviar código"

            });
        }
    }
}
