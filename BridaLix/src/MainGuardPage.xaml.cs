/*
 * Keeps the title and toolbar buttons of a tabbed guard screen in step with the selected tab. It
 * also calls each tab section's OnAppearingView when that section is shown. The constructor builds
 * three services and passes them, with the page's Navigation, to a view model that becomes the
 * binding context. Every toolbar button is bound to one of that view model's commands. The tab
 * handler rebuilds the toolbar from scratch, while OnAppearing rebuilds it only for the rounds tab
 * and otherwise keeps whatever the last tab selection added. The emergency button appears only
 * when App.LoginUserStatus.configsGenerales is non-null and ActivarBotonEmergenciaGuardia is set.
 */
using Xamarin.Forms;
using BridaLix.Services;
using UXDivers.Grial;

namespace BridaLix
{
    public partial class MainGuardPage : ContentPage
    {
        /// <summary>
        /// Set once in the constructor; both switch statements read its commands when creating
        /// toolbar items.
        /// </summary>
        private MainGuardPageViewModel MainViewModel;

        int viewPageTabIndex;
        
        public MainGuardPage()
        {
            InitializeComponent();
            // Takes the tab control itself, so it must be created after InitializeComponent has
            // built TabMainSecurity.
            var sectionContainerService = new SectionService(this.TabMainSecurity);
            var _cfgService = new ConfigService();
            var dialogService = new DialogService();
            // Records in shared App state that the main page is the current page.
            App.CurrentStringPage = Helpers.AppPages.MainPage;

            // Passing this page's Navigation lets the bound commands push pages on top of this
            // page.
            MainViewModel = new MainGuardPageViewModel(Navigation, sectionContainerService, _cfgService, dialogService);
            this.BindingContext = MainViewModel;
        }

        /// <summary>
        /// ToolbarItems belongs to the page, not the tab, so each case clears it before adding
        /// items; otherwise buttons from the previous tab would stay.
        /// </summary>
        private void TabMainSecurity_TabSelected(object sender, UXDivers.Grial.TabSelectedEventArgs e)
        {
            // The selected TabItem's Content is cast to a concrete view in the profile and
            // notification cases; other cases use the section fields named in XAML.
            var sectionContainer = (TabItem)this.TabMainSecurity.SelectedItem;
            
            // Going by the titles set below: 0 is announcements, 1 visits, 2 profile, 3
            // notifications, 4 rounds. Any other index matches no case and leaves the title and
            // toolbar unchanged.
            switch (this.TabMainSecurity.SelectedIndex)
            {
                // Adds the plus button at priority 1, then the emergency button at priority 2 when
                // enabled; no buttons are added while the view model is null.
                case 4:
                    this.ToolbarItems.Clear();
                    this.Title = "Rondas";
                    this.Rondas.OnAppearingView();
                    if (MainViewModel != null)
                    {
                        this.ToolbarItems.Add(new ToolbarItem
                        {
                            IconImageSource = ImageSource.FromFile("PlusIcon1x"),
                            Command = this.MainViewModel.NavigateToRondaSelectPageCommand,
                            Priority = 1
                        });

                        // Checking configsGenerales for null first lets && stop before reading the
                        // flag, so a missing config simply hides the button.
                        if (App.LoginUserStatus.configsGenerales != null && App.LoginUserStatus.configsGenerales.ActivarBotonEmergenciaGuardia)
                        {
                            this.ToolbarItems.Add(new ToolbarItem
                            {
                                IconImageSource = ImageSource.FromFile("EmergencyIcon"),
                                Command = this.MainViewModel.NavigateToGuardPanicCommand,
                                Priority = 2
                            });
                        }
                    }
                    break;
                // Adds six buttons with no config conditions; priorities 1 to 6 follow the order
                // in which they are added.
                case 1:
                    this.Title = "Visitas";
                    this.ToolbarItems.Clear();
                    this.GuardiaVisitas.OnAppearingView();

                    this.ToolbarItems.Add(new ToolbarItem
                    {
                        IconImageSource = ImageSource.FromFile("RecordIcon7"),
                        Command = this.MainViewModel.NavigateToGuardRecordCommand,
                        Priority = 1
                    });
                    this.ToolbarItems.Add(new ToolbarItem
                    {
                        IconImageSource = ImageSource.FromFile("CalendarNavIcon3"),
                        Command = this.MainViewModel.NavigateToScheduleVisitListCommand,
                        Priority = 2
                    });
                    this.ToolbarItems.Add(new ToolbarItem
                    {
                        IconImageSource = ImageSource.FromFile("TrashNavIcon2"),
                        Command = this.MainViewModel.TrashNotifyCommand,
                        Priority = 3
                    });
                    this.ToolbarItems.Add(new ToolbarItem
                    {
                        IconImageSource = ImageSource.FromFile("QrNavIcon2"),
                        Command = this.MainViewModel.QrScanVisitCommand,
                        Priority = 4
                    });
                    this.ToolbarItems.Add(new ToolbarItem
                    {
                        IconImageSource = ImageSource.FromFile("CarNavIcon2"),
                        Command = this.MainViewModel.RegisterVisitCommand,
                        Priority = 5
                    });
                    this.ToolbarItems.Add(new ToolbarItem
                    {
                        IconImageSource = ImageSource.FromFile("WalkNavIcon2"),
                        Command = this.MainViewModel.WalkRegisterVisitCommand,
                        Priority = 6
                    });
                    break;
                // The emergency button is added before OnAppearingView is called on the content
                // cast to GuardiaProfileView.
                case 2:
                    this.ToolbarItems.Clear();
                    this.Title = "Perfil";

                    if (App.LoginUserStatus.configsGenerales != null && App.LoginUserStatus.configsGenerales.ActivarBotonEmergenciaGuardia)
                    {
                        this.ToolbarItems.Add(new ToolbarItem
                        {
                            IconImageSource = ImageSource.FromFile("EmergencyIcon"),
                            Command = this.MainViewModel.NavigateToGuardPanicCommand,
                            Priority = 1
                        });
                    }

                    ((GuardiaProfileView)sectionContainer.Content).OnAppearingView();
                    break;
                // The plus button is nested inside the emergency check. With both flags on, the
                // toolbar holds plus (priority 1) and emergency (priority 2). With the emergency
                // flag off, it holds nothing, whatever PermitirNotificacionesCasetaSinRegistro
                // says.
                case 3:                    
                    this.Title = "Centro de notificaciones";
                    this.ToolbarItems.Clear();

                    if (App.LoginUserStatus.configsGenerales != null && App.LoginUserStatus.configsGenerales.ActivarBotonEmergenciaGuardia)
                    {
                        this.ToolbarItems.Add(new ToolbarItem
                        {
                            IconImageSource = ImageSource.FromFile("EmergencyIcon"),
                            Command = this.MainViewModel.NavigateToGuardPanicCommand,
                            Priority = 2
                        });

                        if (App.LoginUserStatus.configsGenerales != null && App.LoginUserStatus.configsGenerales.PermitirNotificacionesCasetaSinRegistro)
                        {
                            this.ToolbarItems.Add(new ToolbarItem
                            {
                                IconImageSource = ImageSource.FromFile("PlusIcon1x"),
                                Command = this.MainViewModel.NavigateToNotifyFamilyListPageCommand,
                                Priority = 1
                            });
                        }
                    }

                    // Only this section receives the tab control in OnAppearingView; its list
                    // selection is cleared afterwards.
                    var guardiaNotificacion = (NotifyGuardList)sectionContainer.Content;
                    guardiaNotificacion.OnAppearingView(this.TabMainSecurity);
                    guardiaNotificacion.UnSelectItemList();
                    break;
                case 0:

                    this.Title = "Anuncios generles";

                    // Clear first, so with the emergency setting off the toolbar is left empty
                    // instead of keeping items from the previously selected tab.
                    this.ToolbarItems.Clear();
                    // The extra checks on ToolbarItems and MainViewModel mean a null view model
                    // leaves the toolbar empty instead of binding a null command.
                    if (App.LoginUserStatus.configsGenerales != null && App.LoginUserStatus.configsGenerales.ActivarBotonEmergenciaGuardia && this.ToolbarItems != null && this.MainViewModel != null)
                    {
                        this.ToolbarItems.Add(new ToolbarItem
                        {
                            IconImageSource = ImageSource.FromFile("EmergencyIcon"),
                            Command = this.MainViewModel.NavigateToGuardPanicCommand,
                            Priority = 1
                        });
                    }

                    // Runs even when no toolbar button was added.
                    this.Llamadas.OnAppearingView();
                    break;

            }
        }

        /// <summary>
        /// Runs whenever the page becomes visible again, for example after a page pushed by a
        /// command is popped. Only case 4 clears and rebuilds the toolbar; the other cases keep the
        /// buttons from the last tab selection and only reset the title and some sections.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            
            var sectionContainer = (TabItem)this.TabMainSecurity.SelectedItem;

            // Same index-to-section mapping as in the tab handler.
            switch (this.TabMainSecurity.SelectedIndex)
            {
                case 4:
                    this.ToolbarItems.Clear();
                    this.Title = "Rondas";
                    this.Rondas.OnAppearingView();
                    if (MainViewModel != null)
                    {
                        this.ToolbarItems.Add(new ToolbarItem
                        {
                            IconImageSource = ImageSource.FromFile("PlusIcon1x"),
                            Command = this.MainViewModel.NavigateToRondaSelectPageCommand,
                            Priority = 1
                        });

                        if (App.LoginUserStatus.configsGenerales != null && App.LoginUserStatus.configsGenerales.ActivarBotonEmergenciaGuardia)
                        {
                            this.ToolbarItems.Add(new ToolbarItem
                            {
                                IconImageSource = ImageSource.FromFile("EmergencyIcon"),
                                Command = this.MainViewModel.NavigateToGuardPanicCommand,
                                Priority = 2
                            });
                        }
                    }
                    break;
                // The visit buttons from the last tab selection are kept; only the title and the
                // section are refreshed.
                case 1:                    
                    this.Title = "Visitas";                    
                    this.GuardiaVisitas.OnAppearingView();
                    break;
                // Only the title is reset; the profile view's OnAppearingView is not called here.
                case 2:
                    this.Title = "Perfil";
                    break;
                // OnAppearingView is not called here, only the list selection is cleared.
                case 3:                    
                    this.Title = "Centro de notificaciones";

                    var guardiaNotificacion = (NotifyGuardList)sectionContainer.Content;
                    guardiaNotificacion.UnSelectItemList();
                    break;
                // Calls OnAppearingView on Llamadas again, while the toolbar stays as the last tab
                // selection left it.
                case 0:

                    this.Title = "Anuncios generles";                    
                    this.Llamadas.OnAppearingView();
                    break;
            }
        }
    }
}
