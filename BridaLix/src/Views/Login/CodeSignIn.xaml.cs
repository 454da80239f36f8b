/*
 * Page that shows a registration's activation code, sharing it through the system share sheet,
 * copying it to the clipboard, or closing the modal page, while a CodeSignInViewModel built from
 * the same Register serves as binding context.
 */
using BridaLix.Models;
using BridaLix.Services;
using BridaLix.ViewModels.Login;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BridaLix.Views.Login
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CodeSignIn : ContentPage
	{
		/// <summary>
		/// Set once in the constructor from CodigoActivacion, so later changes to the Register are
		/// not seen by the share and copy handlers.
		/// </summary>
		public string enviarCodigo = "";
		public CodeSignIn(Register codigo)
		{
			InitializeComponent();
			enviarCodigo = codigo.CodigoActivacion;
			IDialogService _dialogs = new DialogService();
			BindingContext = new CodeSignInViewModel(Navigation, _dialogs, codigo, this);
		}

        async void Button_Clicked_Codigo(object sender, EventArgs e)
        {
			var message = new ShareTextRequest
			{
				Text = enviarCodigo,
				Title = "Enviar código"
			};

			await Share.RequestAsync(message);
		}

        async void Button_Clicked_Regresar(object sender, EventArgs e)
        {
			// Closes the topmost modal page, which returns here only if this page was opened
			// modally.
			await Navigation.PopModalAsync();
        }
        async void Button_Clicked_Copiar_Codigo(object sender, EventArgs e)
        {
			await Clipboard.SetTextAsync(enviarCodigo);
		}
    }
}
