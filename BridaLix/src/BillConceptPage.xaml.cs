/*
 * Hosts a Xamarin.Forms page bound to a view model built from its Navigation and a new
 * ConfigService. On each appearance it records itself as the current section page and reloads
 * data, and tapping a list item opens the review detail page.
 */
using BridaLix.Helpers;
using BridaLix.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BillConceptPage : ContentPage
    {
        private readonly BillConceptPageViewModel billsPageViewModel;
        private readonly SectionService Section;
        public BillConceptPage()
        {
            InitializeComponent();

            ConfigService config = new ConfigService();
            Section = new SectionService();
            billsPageViewModel = new BillConceptPageViewModel(Navigation, config);

            BindingContext = billsPageViewModel;
        }

        void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The tapped item in e is not passed on.
            billsPageViewModel.NavigateToPayReviewDetailPage();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (billsPageViewModel != null)
            {
                Section.SetCurrentPage(AppPages.BillsPage);
                // Runs on every appearance, including returning from the detail page, so the data
                // is reloaded each time.
                billsPageViewModel.LoadData();
            }
        }
    }
}
