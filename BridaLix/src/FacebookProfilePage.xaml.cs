// Stand-in for the Facebook SDK's sign-in screen: the user types the account id that the SDK would return.
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    /// <summary>
    /// Facebook sign-in: keeps the account and its profile names locally, where the Facebook login
    /// and the Facebook registration read them, then returns to the login page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FacebookProfilePage : ContentPage
    {
        public FacebookProfilePage()
        {
            InitializeComponent();
        }

        private async void OnContinuar(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtFacebookId.Text))
            {
                await DisplayAlert("Aviso", "Favor de llenar los datos obligatorios", "OK");
                return;
            }
            string facebookId = txtFacebookId.Text.Trim();
            await App.LocalStringStorage.SaveLocalData("FacebookUserId", facebookId);
            await App.LocalStringStorage.SaveLocalData("FacebookUserCode", facebookId);
            await App.LocalStringStorage.SaveLocalData("FacebookUserNombre", txtNombre.Text);
            await App.LocalStringStorage.SaveLocalData("FacebookUserApellido", txtApellido.Text);
            await Navigation.PopAsync();
        }
    }
}
