/*
 * Hosts the resident's tabbed main screen. The constructor ties a SectionService to the tab
 * control and builds the view model with it. After that, each tab change and each reappearance of
 * the page runs ShowSection. ShowSection sets the title, records the current page in
 * App.CurrentStringPage, replaces the toolbar and refreshes the selected tab's view.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BridaLix.Helpers;
using BridaLix.Services;
using BridaLix.ViewModels.Main;

namespace BridaLix
{
    /// <summary>
    /// Resident main page. Tab order must match the XAML: 0 home, 1 visits, 2 profile,
    /// 3 notifications (the view model and the sections address it by this index), 4 options.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Supplies the commands bound to the toolbar items that ShowSection adds.
        /// </summary>
        private MainPageViewModel MainViewModel;
        private SectionService sectionService;

        public MainPage()
        {
            InitializeComponent();
            // Needs TabMain, so it must come after InitializeComponent; it must also exist before
            // the view model, which receives it.
            sectionService = new SectionService(this.TabMain);
            // Only a starting value; ShowSection overwrites it with the selected tab's page.
            App.CurrentStringPage = AppPages.MainPage;

            MainViewModel = new MainPageViewModel(Navigation, sectionService, new ConfigService(), new DialogService());
            this.BindingContext = MainViewModel;
        }

        private void TabMain_TabSelected(object sender, UXDivers.Grial.TabSelectedEventArgs e)
        {
            ShowSection(true);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The first time the page appears this covers the initially selected tab.
            ShowSection(false);
        }

        /// <summary>
        /// Rebuilds the title and toolbar of the selected tab and refreshes its view. The lazily
        /// built views (notifications, options) are only initialised when their tab is selected.
        /// </summary>
        private void ShowSection(bool selected)
        {
            // Clearing first stops the previous tab's items from piling up, since each case adds
            // its own.
            this.ToolbarItems.Clear();
            switch (this.TabMain.SelectedIndex)
            {
                case 0:
                    this.Title = "Inicio";
                    App.CurrentStringPage = AppPages.HomePage;
                    AddToolbarItem("Emergencia", "EmergencyIcon", MainViewModel.NavigateToPanicPageCommand, 1);
                    // Home is the only section whose refresh receives the section service.
                    this.Inicio.OnAppearingView(sectionService);
                    break;
                case 1:
                    this.Title = "Visitas";
                    App.CurrentStringPage = AppPages.VisitPage;
                    AddToolbarItem("Nueva visita", "PlusIcon1x", MainViewModel.NavigateToNewAvisitCommand, 1);
                    this.Visitas.OnAppearingView();
                    break;
                case 2:
                    this.Title = "Perfil";
                    App.CurrentStringPage = AppPages.ProfilePage;
                    this.Perfil.OnAppearingView();
                    break;
                case 3:
                    this.Title = "Centro de notificaciones";
                    App.CurrentStringPage = AppPages.NotificationPage;
                    AddToolbarItem("Logros", "TrophyIcon", MainViewModel.NavigateToAchievementViewCommand, 1);
                    // The priority values order the two items in the toolbar.
                    AddToolbarItem("Borrar notificaciones", "TrashNavIcon2", MainViewModel.DeleteLocalNotificationCommand, 2);
                    if (selected)
                    {
                        this.Notificaciones.OnAppearingView(this.TabMain);
                    }
                    // Runs on every show, not only on a tab selection, so a tapped notification is
                    // also deselected when the page reappears.
                    this.Notificaciones.UnSelectItemList();
                    break;
                case 4:
                    this.Title = "Opciones";
                    App.CurrentStringPage = AppPages.OptionPage;
                    if (selected)
                    {
                        this.Opciones.OnAppearingView();
                    }
                    break;
            }
        }

        private void AddToolbarItem(string text, string icon, Command command, int priority)
        {
            // Each item's icon is loaded from a bundled file by name.
            this.ToolbarItems.Add(new ToolbarItem
            {
                Text = text,
                IconImageSource = ImageSource.FromFile(icon),
                Command = command,
                Priority = priority
            });
        }
    }
}
