/*
 * Code-behind for a code-entry page: it binds a CodeSingInFamilyViewModel built from a new
 * DialogService and the page's Navigation, sends enviarCodigo to the share sheet or clipboard,
 * closes itself as a modal, and moves focus from txtCod1 through txtCod6 as text arrives.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BridaLix.Services;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CodeSingInFamily : ContentPage
    {
        DialogService dialogService;
        /// <summary>
        /// The share and copy handlers read this when clicked, so they send whatever it holds then;
        /// it starts empty.
        /// </summary>
        public string enviarCodigo="";
        public CodeSingInFamily()
        {
            InitializeComponent();
            dialogService = new DialogService();
            BindingContext = new CodeSingInFamilyViewModel(dialogService, Navigation);
        }

        async void Button_Clicked_Codigo(System.Object sender, System.EventArgs e)
        {   

            // Text is what gets shared; Title is the prompt shown on the platform share sheet.
            await Xamarin.Essentials.Share.RequestAsync(new Xamarin.Essentials.ShareTextRequest
            {
                Text = enviarCodigo,
                Title = "Enviar el código al administrador del fraccionamiento"
            });
        }

        async void Button_Clicked_Regresar(System.Object sender, System.EventArgs e)
        {
            // Pops the modal stack, so it leads back only when this page was shown modally.
            await Navigation.PopModalAsync();
        }
        
        async void Button_Clicked_Copiar_Codigo(System.Object sender, System.EventArgs e)
        { 
            await Xamarin.Essentials.Clipboard.SetTextAsync(enviarCodigo);
        }

        void txtCod1_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            // Only non-empty text moves focus, so deleting a digit leaves the cursor in place;
            // boxes 2 to 5 repeat this.
            if(txtCod1.Text != "")
            {
                txtCod2.Focus();
            }
        }

        void txtCod2_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            if(txtCod2.Text != "")
            {
                txtCod3.Focus();
            }
        }

        void txtCod3_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            if(txtCod3.Text != "")
            {
                txtCod4.Focus();
            }
        }

        void txtCod4_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            if(txtCod4.Text != "")
            {
                txtCod5.Focus();
            }
        }

        void txtCod5_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            if(txtCod5.Text != "")
            {
                txtCod6.Focus();
            }
        }
    }
}
