/*
 * Code-behind for a page that gives its view model the page's navigation and a new dialog service,
 * and clears the list selection whenever the page appears.
 */
using BridaLix.Services;
using BridaLix.Views.Ronda.Template;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.BehaviorsPack;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RondaSelectPage : ContentPage
    {
        #region CONSTRUCTORS

        public RondaSelectPage()
        {
            InitializeComponent();
            var dialogService = new DialogService();
            BindingContext = new RondaSelectPageViewModel(Navigation, dialogService);
        }

        #endregion

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Resetting here means a row picked earlier no longer shows as selected when the page
            // is shown again.
            lstRondas.SelectedItem = null;
        }
    }
}
