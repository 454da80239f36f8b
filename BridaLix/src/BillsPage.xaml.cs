/*
 * Code-behind for a Xamarin.Forms page that binds a view model built from its Navigation and a new
 * ConfigService, forwards list taps to it, and on each appearance records itself as the current
 * page and reloads data.
 */
using BridaLix.Helpers;
using BridaLix.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BillsPage : ContentPage {
        // Properties
        readonly BillsPageViewModel billsPageViewModel;
        readonly SectionService Section;
        // Constructor
        public BillsPage() {
            InitializeComponent();
            ConfigService configService = new ConfigService();
            Section = new SectionService();
            billsPageViewModel = new BillsPageViewModel(Navigation, configService);
            BindingContext = billsPageViewModel;
        }

        private void ListView_ItemTapped(object sender, ItemTappedEventArgs e) {
            // The tapped item is not passed on, so the view model alone decides which detail to
            // open.
            billsPageViewModel.NavigateToPayReviewDetailPage();
        }

        protected override void OnAppearing() {
            base.OnAppearing();
            if (billsPageViewModel != null) {
                // This runs on every appearance, including the return from a pushed page, so the
                // data is reloaded each time.
                Section.SetCurrentPage(AppPages.BillsPage);
                this.billsPageViewModel.LoadData();
            }
        }
    }
}
