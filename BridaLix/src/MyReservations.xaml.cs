/*
 * Builds a reservations page whose binding context is a view model given this page's dialog
 * service and navigation; one constructor also pops the previous page, and each appearance clears
 * the list selection.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BridaLix.Services;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyReservations : ContentPage
    {
        DialogService dialogService = new DialogService();
        public MyReservations()
        {
            InitializeComponent();

            BindingContext = new ViewModels.Reservations.MyReservationsViewModel(this.dialogService, Navigation);
        }

        public MyReservations(Page paginaAnterior)
        {
            InitializeComponent();
            BindingContext = new ViewModels.Reservations.MyReservationsViewModel(this.dialogService, Navigation);
            // Pops the top page of the given page's navigation stack without awaiting it.
            paginaAnterior.Navigation.PopAsync();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Clearing the selection lets the same row be selected again after returning.
            ListViewReservaciones.SelectedItem = null;
        }
    }
}
