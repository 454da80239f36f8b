namespace BridaLix.Views.Login {
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class LoginPage : Xamarin.Forms.ContentPage {

        bool showPass = true;

        public LoginPage() {
            this.InitializeComponent();
			App.CurrentStringPage = Helpers.AppPages.LoginPage;
			var dialogService = new BridaLix.Services.DialogService();
            this.BindingContext = new LoginPageViewModel(Navigation, dialogService, this);
        }

        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            return false;
        }

        private void Password_OnFocused(object sender, FocusEventArgs e)
        {
            if (showPass)
            {
                lblShowPass.IsVisible = true;
            }
        }

        private void Password_UnFocused(object sender, FocusEventArgs e)
        {
            if (string.IsNullOrEmpty(Password.Text))
            {
                lblShowPass.IsVisible = false;
                lblHidePass.IsVisible = false;
            }
        }

        private void lblShowPass_OnTapped(object sender, EventArgs e)
        {
            lblShowPass.IsVisible = false;
            lblHidePass.IsVisible = true;
            Password.IsPassword = false;
            showPass = false;
        }

        private void lblHidePass_OnTapped(object sender, EventArgs e)
        {
            lblShowPass.IsVisible = true;
            lblHidePass.IsVisible = false;
            Password.IsPassword = true;
            showPass = true;
        }
    }
}
