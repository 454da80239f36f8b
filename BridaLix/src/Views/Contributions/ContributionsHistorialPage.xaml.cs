/*
 * Code-behind for a Xamarin.Forms page that creates its own dialog service and view model, hands
 * the view model this page's navigation, and binds the page to it.
 */
using BridaLix.Services;
using BridaLix.ViewModels.Contributions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.Contributions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContributionsHistorialPage : ContentPage
    {
        public ContributionsHistorialPage()
        {
            InitializeComponent();

            DialogService dialogService = new DialogService();
            ContributionsHistorialViewModel contributionsHistorialViewModel = new ContributionsHistorialViewModel(this.Navigation, dialogService);
            // Each page instance gets a new view model and dialog service, so no state is shared
            // between instances of this page.
            BindingContext = contributionsHistorialViewModel;
        }

        void Picker_CambioFechaSeleccionada(System.Object sender, System.EventArgs e)
        {
        }
    }
}
