/*
 * Builds a page bound to a view model that gets the page's navigation, new dialog and config
 * services, and an optional Post passed as preReg. Each constructor subscribes to the
 * "UnSelectListEvents" message so a view model sender can clear the list's selection, and the
 * selection is also cleared each time the page appears.
 */
using BridaLix.Models;
using BridaLix.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventListPage : ContentPage
    {
        public EventListPage()
        {
            // This must run first, because lstEvents, which the handler uses, is only set up here.
            InitializeComponent();
            DialogService dialogService = new DialogService();
            ConfigService configService = new ConfigService();
            var vm = new EventListPageViewModel(Navigation, dialogService, configService, null);
            BindingContext = vm;

            MessagingCenter.Subscribe<EventListPageViewModel, string>(this, "UnSelectListEvents", (sender, arg) => {
                lstEvents.SelectedItem = null;
            });
        }

        /// <summary>
        /// A call with no arguments picks the parameterless constructor, which also passes null, so
        /// the two differ only when a Post is given.
        /// </summary>
        public EventListPage(Post preReg = null)
        {
            InitializeComponent();
            DialogService dialogService = new DialogService();
            ConfigService configService = new ConfigService();
            var vm = new EventListPageViewModel(Navigation, dialogService, configService, preReg);
            BindingContext = vm;

            MessagingCenter.Subscribe<EventListPageViewModel, string>(this, "UnSelectListEvents", (sender, arg) => {
                lstEvents.SelectedItem = null;
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Clears any selection left over from before the page was left.
            lstEvents.SelectedItem = null;
        }
    }
}
