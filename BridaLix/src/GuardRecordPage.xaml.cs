/*
 * Binds the page to its view model, adds a toolbar refresh button bound to the view model's
 * refresh command, and reloads data each time the page reappears.
 */
using Xamarin.Forms;

namespace BridaLix
{
    public partial class GuardRecordPage : ContentPage
    {
        GuardRecordPageViewModel vieModel;
        bool allowedrefresh;
        public GuardRecordPage()
        {
            InitializeComponent();
            vieModel = new GuardRecordPageViewModel(Navigation);
            BindingContext = vieModel;
            ToolbarItems.Add(new ToolbarItem() { IconImageSource = "RefreshIcon_24", Command = vieModel.RefreshCommand, Priority = 1 });
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The first appearance only sets the flag and skips LoadData; every later appearance,
            // such as returning from another page, calls it.
            if (allowedrefresh)
                vieModel.LoadData();
            else
                allowedrefresh = true;
        }
    }
}
