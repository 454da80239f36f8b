/*
 * Code-behind page that loads its XAML layout, then binds it to a view model built with a new
 * dialog service.
 */
using BridaLix.Services;
using BridaLix.ViewModels;
using BridaLix.Views;
using Xamarin.Forms;

namespace BridaLix
{
    public partial class GuardHouseRecordView : ContentPage
    {
        public GuardHouseRecordView()
        {
            InitializeComponent();
            DialogService dialogService = new DialogService();
            // Bindings declared in this page's XAML resolve against this view model.
            this.BindingContext = new GuardHouseRecordViewModel(dialogService);
        }
    }
}
