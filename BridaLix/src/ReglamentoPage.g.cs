using System;
using BridaLix.Services;
using BridaLix.ViewModels.Reglamento;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BridaLix {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ReglamentoPage : global::Xamarin.Forms.ContentPage {
        
        private BridaLix.ViewModels.Reglamento.ReglamentoViewModel viewModel;

        public ReglamentoPage(Models.ReglamentoModel regulation, bool isUnic)
        {
            this.InitializeComponent();
            Title = regulation.Nombre;
            var configService = new ConfigService();
            // Create the instance of the VM and set it as the binding context
            this.viewModel = new ReglamentoViewModel(Navigation, configService, regulation, isUnic);
            this.BindingContext = this.viewModel;
        }

        Xamarin.Forms.WebView webView = new Xamarin.Forms.WebView();

        void WebView_Navigating(System.Object sender, Xamarin.Forms.WebNavigatingEventArgs e)
        {
            
        }

        void WebView_Navigated(System.Object sender, Xamarin.Forms.WebNavigatedEventArgs e)
        {
            this.viewModel.Indicador = false;
            this.viewModel.IsPageLoaded = true;
        }
    }
}
