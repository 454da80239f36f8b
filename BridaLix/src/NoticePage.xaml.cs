/*
 * Builds the notice page, binds it to a NoticePageViewModel given the page's Navigation and a new
 * DialogService, and clears the list's selection each time the page appears.
 */
using BridaLix.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoticePage : ContentPage
    {
        public NoticePage()
        {
            InitializeComponent();

            DialogService DialogService = new DialogService();
            BindingContext = new NoticePageViewModel(Navigation, DialogService);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Drops any selection left from an earlier visit, so no row is still highlighted when
            // the user comes back.
            lstNotify.SelectedItem = null;
        }
    }
}
