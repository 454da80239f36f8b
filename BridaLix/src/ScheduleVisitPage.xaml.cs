/*
 * Code-behind for a page that creates its view model from the page's Navigation, a new
 * DialogService and the given access data, then binds it. It adds a toolbar button that runs the
 * view model's RefreshCommand, and reloads data on each appearance after the first.
 */
using BridaLix.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScheduleVisitPage : ContentPage
    {
        #region Declaraciones
        private ScheduleVisitPageViewModel vieModel;
        /// <summary>
        /// Starts false, so the first OnAppearing only sets it, and every later appearance calls
        /// LoadData.
        /// </summary>
        bool allowedrefresh;
        #endregion
        #region Constructor
        public ScheduleVisitPage(AccesosModel acceso)
        {
            InitializeComponent();
            DialogService _dialogService = new DialogService();
            vieModel = new ScheduleVisitPageViewModel(Navigation, _dialogService, acceso);
            this.BindingContext = vieModel;
            ToolbarItems.Add(new ToolbarItem
            {
                IconImageSource = "RefreshIcon_24",
                Command = vieModel.RefreshCommand,
                Priority = 1
            });
        }
        #endregion
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (allowedrefresh)
            {
                vieModel.LoadData();
            }
            else
            {
                allowedrefresh = true;
            }
        }
        #region Eventos
        private void RefreshView_Refreshing(object sender, System.EventArgs e)
        {

        }
        #endregion
    }
}
