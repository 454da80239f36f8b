/*
 * Builds a view model from the page's navigation and a dialog service and binds to it. Picking a
 * family entry shows an action sheet of notice types, sends the chosen text to the view model,
 * then clears the selection.
 */
using BridaLix.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotifyFamilyListPage : ContentPage
    {
        private NotifyFamilyListPageViewModel viewModel;

        public NotifyFamilyListPage()
        {
            InitializeComponent();
            var serviceDialog = new DialogService();
            viewModel = new NotifyFamilyListPageViewModel(Navigation, serviceDialog);
            BindingContext = viewModel;
        }

        async void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection below raises this handler again with a null item, and this
            // check keeps a second sheet from opening.
            if (lstFamily.SelectedItem != null)
            {   
                // The button text comes back unfiltered, so "Cancelar" also reaches
                // SendNotification.
                var result = await DisplayActionSheet("Enviar aviso", "Cancelar", null, "Comida", "Paquete", "Transporte");
                await viewModel.SendNotification(result);
                // Resetting lets the same entry be picked again.
                lstFamily.SelectedItem = null; // de-select
            }
        }
    }
}
