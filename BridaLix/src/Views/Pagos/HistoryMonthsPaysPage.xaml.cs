/*
 * Shows a page of months whose XAML binds to a view model built with this page's navigation, and
 * clears the month list's selection whenever the page appears.
 */
namespace BridaLix.Views.Pagos
{
    using Resx;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using BridaLix.ViewModels.Pagos;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoryMonthsPaysPage : ContentPage
    {
        public HistoryMonthsPaysPage()
        {
            InitializeComponent();
            BindingContext = new HistoryMonthsPaysPageViewModel(Navigation);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Any month left selected from an earlier visit is cleared each time the page appears
            // again.
            ItemsMeses.SelectedItem = null;
        }
    }
}
