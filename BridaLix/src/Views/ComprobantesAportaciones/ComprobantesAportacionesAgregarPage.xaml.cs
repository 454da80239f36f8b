/*
 * Builds the add-receipt page: it binds a view model given this page's navigation and a dialog
 * service, then scrolls the payments list on that view model's ScrollToEnd message.
 */
using System;
using BridaLix.Models;
using BridaLix.Services;
using BridaLix.ViewModels.ComprobantesAportaciones;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.ComprobantesAportaciones
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComprobantesAportacionesAgregarPage : ContentPage
    {
        private ComprobantesAportacionesAgregarViewModel viewModel;
        public ComprobantesAportacionesAgregarPage()
        {
            InitializeComponent();

            var dialogService = new DialogService();
            // Passing Navigation lets the view model move between pages on this page's stack.
            viewModel = new ComprobantesAportacionesAgregarViewModel(Navigation, dialogService);

            BindingContext = viewModel;

            // Only ScrollToEnd messages from this view model type carrying a PayContributionsModel
            // reach this handler.
            MessagingCenter.Subscribe<ComprobantesAportacionesAgregarViewModel, PayContributionsModel>(this, "ScrollToEnd", (sender, arg) =>
            {
                lstPays.ScrollTo(arg, ScrollToPosition.End, true);
            });
        }

        private void Comprobante_ItemTapped(object sender, ItemTappedEventArgs e)
        {

        }       
    }
}
