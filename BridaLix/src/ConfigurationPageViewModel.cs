/*
 * Drives the family settings screen. The constructor decides from the login's general configs
 * which access sections are visible, builds the three theme choices with the active one checked,
 * then fetches the family configuration from "ConfigFamilia". Toggle commands only mark the form
 * as changed after that load has succeeded, and SaveChange posts the whole ConfiguracionFamilia
 * back when the user is the main account. Loading and saving share the IsLoading, ShowBadState,
 * NoConexion and ShowItems flags that switch the page between content, error and offline views,
 * and ReconectarCommand retries whichever step is still pending. Theme choices apply and persist
 * at once, without the save button.
 */
using BridaLix.Models;
using BridaLix.Services;
using System.Net;
using System.Windows.Input;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using BridaLix.Helpers;
using System;
using Newtonsoft.Json;
using BridaLix.Data;

namespace BridaLix
{
    public class ConfigurationPageViewModel : ObservableObject
    {
        #region Fields
        /// <summary>
        /// Rebuilt in SetUpThemeSwitches. ItemThemeSelected replaces its entries slot by slot, so
        /// the checked state shown in the list changes.
        /// </summary>
        private ObservableCollection<ThemeItemModel> _themesList;
        private ThemeItemModel _selectedItem;
        /// <summary>
        /// Persists the chosen theme each time ItemThemeSelected applies one.
        /// </summary>
        private ThemeManagerData _themeManagerData;
        /// <summary>
        /// Height values for the card that holds the guard notification switch and for its warning
        /// message. GuardNotificationToggle switches them between 185/0 and 290/110.
        /// </summary>
        private int _heightToogleCarView;
        private int _heightToogleMessage;
        private bool _showWarningMessage;
        private bool _isGuardNotification;
        private bool _isShereFavorite;
        private bool _isShereVisitMain;
        private bool _isShereVisitAditional;
        private ConfiguracionFamiliaModel _configuracionFamilia;
        private bool _isSaveEnabled;
        private bool _showBadState;
        private bool _noConexion;
        private bool _isLoading;
        private bool _showItems;
        /// <summary>
        /// Set only after a successful LoadData. Until then the toggle handlers leave IsSaveEnabled
        /// false, and Reconectar retries the load instead of the save.
        /// </summary>
        private bool _isDataLoaded;
        /// <summary>
        /// Pending-request text for access cards, chosen from ConfiguracionFamilia.TarjetasAcceso
        /// as either the activation or the deactivation message.
        /// </summary>
        private string _solicitud;
        private bool _showAccessConfig;
        private bool _showTarjetas;
        private bool _showGuarRecor;
        /// <summary>
        /// Mirrors ConfiguracionFamilia.ActualizarTarjetasAcceso after a load, and is set true
        /// after a save the server answers with Estado 0.
        /// </summary>
        private bool _actualizarTrajetas;
        private bool _lightThemeCheck;
        private bool _darkThemeCheck;
        private bool _deviceThemeCheck;
        private bool _blockL;
        private bool _blockDk;
        private bool _blockDv;
        private bool _visitRecord;

        #endregion

        #region ComunVar
        public bool VisitRecord
        {
            get { return _visitRecord; }
            set { SetProperty(ref _visitRecord, value); }
        }
        public bool DeviceThemeCheck
        {
            get { return _deviceThemeCheck; }
            set { SetProperty(ref _deviceThemeCheck, value); }
        }
        public bool DarkThemeCheck
        {
            get { return _darkThemeCheck; }
            set { SetProperty(ref _darkThemeCheck, value); }
        }
        public bool LightThemeCheck
        {
            get { return _lightThemeCheck; }
            set { SetProperty(ref _lightThemeCheck, value); }
        }
        public bool ShowItems
        {
            get { return _showItems; }
            set { SetProperty(ref _showItems, value); }
        }
        public bool ShowBadState
        {
            get { return _showBadState; }
            set { SetProperty(ref _showBadState, value); }
        }
        public bool NoConexion
        {
            get { return _noConexion; }
            set { SetProperty(ref _noConexion, value); }
        }
        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }
        public bool IsSaveEnabled
        {
            get { return _isSaveEnabled; }
            set { SetProperty(ref _isSaveEnabled, value); }
        }
        public int HeightToogleCarView
        {
            get { return _heightToogleCarView; }
            set { SetProperty(ref _heightToogleCarView, value); }
        }
        public int HeightToogleMessage
        {
            get { return _heightToogleMessage; }
            set { SetProperty(ref _heightToogleMessage, value); }
        }
        public bool ShowWarningMessage
        {
            get { return _showWarningMessage; }
            set { SetProperty(ref _showWarningMessage, value); }
        }
        public bool IsGuardNotification
        {
            get { return _isGuardNotification; }
            set { SetProperty(ref _isGuardNotification, value); }
        }
        public bool IsShereFavorite
        {
            get { return _isShereFavorite; }
            set { SetProperty(ref _isShereFavorite, value); }
        }
        public bool IsShereVisitMain
        {
            get { return _isShereVisitMain; }
            set { SetProperty(ref _isShereVisitMain, value); }
        }
        public bool IsShereVisitAditional
        {
            get { return _isShereVisitAditional; }
            set { SetProperty(ref _isShereVisitAditional, value); }
        }
        public bool ShowAccessConfig
        {
            get { return _showAccessConfig; }
            set { SetProperty(ref _showAccessConfig, value); }
        }
        public bool ShowTarjetas
        {
            get { return _showTarjetas; }
            set { SetProperty(ref _showTarjetas, value); }
        }
        public bool ShowGuarRecor
        {
            get { return _showGuarRecor; }
            set { SetProperty(ref _showGuarRecor, value); }
        }
        public bool ActualizarTrajetas
        {
            get { return _actualizarTrajetas; }
            set { SetProperty(ref _actualizarTrajetas, value); }
        }
        public string Solicitud
        {
            get { return _solicitud; }
            set { SetProperty(ref _solicitud, value); }
        }
        public ThemeItemModel SelectedItem
        {
            get { return _selectedItem; }
            set { SetProperty(ref _selectedItem, value); }
        }
        public ObservableCollection<ThemeItemModel> ThemesList
        {
            get { return _themesList; }
            set { SetProperty(ref _themesList, value); }
        }

        public ConfiguracionFamiliaModel ConfiguracionFamilia
        {
            get { return _configuracionFamilia; }
            set { SetProperty(ref _configuracionFamilia, value); }
        }
        #endregion

        #region Commands
        public ICommand VisitaToogleCommand { get; set; }
        public ICommand NavigateToGeneralNotificationCommand { get; set; }
        public ICommand NavigateToTestNotificationCommand { get; set; }
        public ICommand ReconectarCommand { get; set; }
        public ICommand SaveChangeCommand { get; set; }
        public ICommand GuardNotificationToggleCommand { get; set; }
        public ICommand ShereFavoriteToggleCommand { get; set; }
        public ICommand ShereVisitMainToggleCommand { get; set; }
        public ICommand ShereVisitAditionalToggleCommand { get; set; }
        public ICommand AvisoAtrasadoToggleCommand { get; set; }
        public ICommand TrajetaAccesoToggleCommand { get; set; }
        public ICommand ItemThemeSelectedCommand { get; set; }
        #endregion

        #region Services
        public IDialogService Dialog
        {
            get;
            set;
        }
        public INavigation Navigation
        {
            get;
            set;
        }
        #endregion

        #region Consructor
        /// <summary>
        /// Every flag starts hidden or false and the card starts at its collapsed height of 185
        /// before the commands are wired.
        /// </summary>
        public ConfigurationPageViewModel(INavigation navigation, IDialogService dialog) : base(false)
        {
            Dialog = dialog;
            Navigation = navigation;
            IsGuardNotification = false;
            IsShereFavorite = false;
            IsShereVisitAditional = false;
            IsShereVisitMain = false;
            ShowWarningMessage = false;
            IsSaveEnabled = false;
            IsLoading = false;
            ShowBadState = false;
            NoConexion = false;
            _isDataLoaded = false;
            Solicitud = "";

            HeightToogleMessage = 0;
            HeightToogleCarView = 185;
            _themeManagerData = new ThemeManagerData();
            NavigateToGeneralNotificationCommand = new Command(() =>
            {
                NavigateToGeneralNotification();
            });
            NavigateToTestNotificationCommand = new Command(() =>
            {
                NavigateToTestNotification();
            });

            SaveChangeCommand = new Command(() =>
            {
                SaveChange();
            });
            GuardNotificationToggleCommand = new Command(() =>
            {
                GuardNotificationToggle();
            });
            ShereFavoriteToggleCommand = new Command(() =>
            {
                ShereFavoriteToggle();
            });
            ShereVisitMainToggleCommand = new Command(() =>
            {
                ShereVisitMainToggle();
            });
            ShereVisitAditionalToggleCommand = new Command(() =>
            {
                ShereVisitAditionalToggle();
            });
            AvisoAtrasadoToggleCommand = new Command(() =>
            {
                AvisoAtrasadoToggle();
            });
            TrajetaAccesoToggleCommand = new Command(() =>
            {
                TrajetaAccesoToggle();
            });
            VisitaToogleCommand = new Command(() =>
            {
                VisitaToogle();
            });
            ReconectarCommand = new Command(() =>
            {
                Reconectar();
            });
            ItemThemeSelectedCommand = new Command(() =>
            {
                ItemThemeSelected();
            });
            // SetUpAccessConfig must run before LoadData, because LoadData reads ShowAccessConfig
            // to decide whether to fill ActualizarTrajetas and Solicitud. Both setup calls read
            // App state (LoginUserStatus and Theme), so that state must already be present.
            SetUpAccessConfig();
            SetUpThemeSwitches();
            // LoadData is async void, so the constructor returns while the request is still in
            // flight. IsLoading covers that time.
            LoadData();

        }
        #endregion
        #region Functions
        /// <summary>
        /// Builds a new ThemeItemModel for every entry instead of mutating the old one. Each copy
        /// keeps the Id and Nombre, is checked only if its Id matches SelectedItem, and is assigned
        /// back to ThemesList[i], which raises a replace notification for that slot. Example:
        /// choosing Id 2 unchecks items 1 and 3, saves a ThemeModel with themeId 2 and calls
        /// ThemeManager.ChangeTheme(2). A null SelectedItem does nothing.
        /// </summary>
        public void ItemThemeSelected()
        {
            if (SelectedItem != null)
            {
                for (int i = 0; i < ThemesList.Count; i++)
                {
                    ThemeItemModel item = ThemesList[i];
                    ThemeItemModel itemV2 = new ThemeItemModel
                    {
                        Id = item.Id,
                        Nombre = item.Nombre,
                    };

                    if (ThemesList[i].Id == SelectedItem.Id)
                    {
                        itemV2.check();
                      

                        ThemeModel t = new ThemeModel { themeId = SelectedItem.Id };
                        _themeManagerData.SaveData(t);
                        // App.Theme is replaced only when it already holds a value. When it is
                        // null it stays null, while the choice is still saved and applied.
                        App.Theme = App.Theme != null ? t : null;
                        
                        ThemeManager.ChangeTheme(SelectedItem.Id);
                    }
                    else
                    {
                        itemV2.UnCheck();
                    }

                    ThemesList[i] = itemV2;
                }
            }
        }
        /// <summary>
        /// Creates the fixed choices with Ids 1, 2 and 3 and checks the one whose Id equals
        /// App.Theme.themeId, so App.Theme must be non-null here. If the stored id matches none of
        /// them, all three stay unchecked.
        /// </summary>
        public void SetUpThemeSwitches()
        {
            ThemesList = new ObservableCollection<ThemeItemModel>();
            ThemesList.Add(new ThemeItemModel()
            {
                Id = 1,
                Nombre = "Tema claro",
            });
            ThemesList.Add(new ThemeItemModel()
            {
                Id = 2,
                Nombre = "Tema oscuro",
            });
            ThemesList.Add(new ThemeItemModel()
            {
                Id = 3,
                Nombre = "Tema del dispositivo",
            });


            foreach (ThemeItemModel item in ThemesList)
            {
                if (item.Id == App.Theme.themeId)
                {
                    item.check();
                }
                else
                {
                    item.UnCheck();
                }
            }

        }
        public void NavigateToGeneralNotification()
        {
            Navigation.PushAsync(new ConfigGeneralNotificationPage());
        }
        public void NavigateToTestNotification()
        {
            Navigation.PushAsync(new NotificationTestPage());
        }
        /// <summary>
        /// Hides the whole access section when neither the card switch nor the guard-record switch
        /// is enabled in the login's ConfigsGenerales. Otherwise it shows the section and each
        /// sub-part according to its own flag. In the hidden case ShowTarjetas and ShowGuarRecor
        /// are not assigned, so they keep their default of false.
        /// </summary>
        public void SetUpAccessConfig()
        {
            ConfigsGeneralesModel cgm = App.LoginUserStatus.configsGenerales;
            if (!cgm.ActivarDesactivarTarjetasConfigFamilia && !cgm.RegistroGuardiaConfiguracionFamilia) {
                ShowAccessConfig = false;
            }
            else
            {
                ShowAccessConfig = true;
                ShowTarjetas = cgm.ActivarDesactivarTarjetasConfigFamilia;
                ShowGuarRecor = cgm.RegistroGuardiaConfiguracionFamilia;
            }
        }
        /// <summary>
        /// Clears every state flag first so only this request's outcome is visible, then branches
        /// on the status kept by the helper. A 200 fills the page. A 401 hands off to
        /// App.Logout.CheckToken with LoadData as the retry and ErrorToken as the failure callback.
        /// A status of 0 is treated as no connection, and anything else as a bad state. IsLoading
        /// is cleared after whichever branch runs.
        /// </summary>
        public async void LoadData()
        {
            IsLoading = true;
            ShowBadState = false;
            NoConexion = false;
            ShowItems = false;
            HttpHelper<ConfiguracionFamiliaModel> service = new HttpHelper<ConfiguracionFamiliaModel>();
            ConfiguracionFamilia = await service.GetRestServiceDataAsync("ConfigFamilia");
            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                // The card fields are read only when the access section is visible. Otherwise
                // ActualizarTrajetas and Solicitud keep their earlier values.
                if (ShowAccessConfig)
                {
                    ActualizarTrajetas = ConfiguracionFamilia.ActualizarTarjetasAcceso;
                    Solicitud = ConfiguracionFamilia.TarjetasAcceso ? "Su solicitud de activación se encuentra pendiente." : "Su solicitud de desactivación se encuentra pendiente.";
                }
                VisitRecord = ConfiguracionFamilia.Visitas;
                ShowItems = true;
                _isDataLoaded = true;
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
            {
                App.Logout.CheckToken(LoadData, ErrorToken);
            }
            else if (service.StatusServer.StatusCode == 0)
            {
                NoConexion = true;
            }
            else
            {
                ShowBadState = true;
            }
            IsLoading = false;
        }
        /// <summary>
        /// Failure callback for the token check. State 1 shows the offline view, state 2 the
        /// bad-state view, and any other value changes nothing.
        /// </summary>
        public void ErrorToken(int state)
        {
            switch (state)
            {
                case 1:
                    NoConexion = true;
                    break;
                case 2:
                    ShowBadState = true;
                    break;
            }
        }
        /// <summary>
        /// Three gates run in order. The loaded configuration must belong to the main account, and
        /// something must have been toggled since loading (IsSaveEnabled). Only then is
        /// ConfiguracionFamilia posted to "ConfigFamilia/Editar_V2_3". Each refusal is reported by
        /// a dialog and sends no request.
        /// </summary>
        public async void SaveChange()
        {
            IsLoading = true;
            ShowBadState = false;
            NoConexion = false;
            

                if (ConfiguracionFamilia.IsMainAccount)
                {
                    if (IsSaveEnabled)
                    {
                        HttpHelper<ConfiguracionFamiliaModel> service = new HttpHelper<ConfiguracionFamiliaModel>();
                        string accesstoken = App.LoginUserStatus.TokenString;
                        // The raw JSON is kept because its Respuesta.Estado is checked separately
                        // from the HTTP status.
                        var response = await service.PostServiceReturnJsonAsync("ConfigFamilia/Editar_V2_3", ConfiguracionFamilia);
                        if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                        {
                            ShowItems = true;
                            // Estado 0 with the access section visible marks the card change as
                            // pending and rebuilds Solicitud from the saved TarjetasAcceso value;
                            // true gives the activation-pending text. The success dialog follows
                            // whatever Estado is.
                            if (JsonConvert.DeserializeObject<Respuesta>(response).Estado == 0 && ShowAccessConfig)
                            {
                                ActualizarTrajetas = true;
                                Solicitud = ConfiguracionFamilia.TarjetasAcceso ? "Su solicitud de activación se encuentra pendiente." : "Su solicitud de desactivación se encuentra pendiente.";
                            }
                            await Dialog.ShowMessage("Configuraciones guardadas correctamente", "Aviso");
                        }
                        else if (service.StatusServer.StatusCode == 0)
                        {
                            // The offline view replaces the settings list. Because _isDataLoaded
                            // is already true, ReconectarCommand will retry this save rather than
                            // the load.
                            NoConexion = true;
                            ShowItems = false;
                        }
                        else
                        {
                            await Dialog.ShowMessage("Ocurrió un error inesperado, por favor inténtelo más tarde", "Aviso");
                        }
                    }
                    else
                    {
                        await Dialog.ShowMessage("No se ha realizado ningún cambio", "Aviso");
                    }
                }
                else
                {
                    await Dialog.ShowMessage("Solo la cuenta principal de su unidad puede hacer cambios en este apartado", "Aviso");
                }
            

            // Reached after every branch, including the refusals, so the spinner clears once any
            // dialog has been dismissed.
            IsLoading = false;
        }

        /// <summary>
        /// Retries whichever step is outstanding: the save once data has loaded, otherwise the
        /// initial load.
        /// </summary>
        public void Reconectar()
        {
            if (_isDataLoaded) SaveChange();
            else LoadData();
        }
        /// <summary>
        /// Uses the current IsGuardNotification value to resize the card. On shows the warning with
        /// heights 290 and 110; off hides it with 185 and 0. The resizing happens even before data
        /// has loaded; only the save flag waits for that.
        /// </summary>
        public void GuardNotificationToggle()
        {
            ShowWarningMessage = IsGuardNotification;
            HeightToogleMessage = IsGuardNotification ? 110 : 0;
            HeightToogleCarView = IsGuardNotification ? 290 : 185;
            if (_isDataLoaded) IsSaveEnabled = true;
        }
        /// <summary>
        /// Turning visits on copies the value into ConfiguracionFamilia.Visitas at once, while
        /// turning them off first asks for confirmation. IsSaveEnabled is set before the dialog, so
        /// it stays set even when the user declines.
        /// </summary>
        public async void VisitaToogle()
        {
            if (_isDataLoaded) IsSaveEnabled = true;
            if (!VisitRecord)
            {
                await Dialog.ShowMessageConfirm("Al desactivar los registros de caseta el guardia no podrá registrar visitas, paqueterías, servicios generales en su domicilio", "¿Esta seguro de desactivar los registros de caseta?", "Si", "No",
                    (x) =>
                    {
                        if (x)
                        {
                          ConfiguracionFamilia.Visitas = VisitRecord;
                        }
                        else
                        {
                            // Declining flips VisitRecord back to true without writing anything
                            // into ConfiguracionFamilia.
                            VisitRecord = !VisitRecord;
                        }
                    });
            }
            else ConfiguracionFamilia.Visitas = VisitRecord;
        }
        /// <summary>
        /// Besides enabling saving, this flags the card setting as changed in the model that
        /// SaveChange posts. Before the load completes it changes nothing.
        /// </summary>
        public void TrajetaAccesoToggle()
        {
            if (_isDataLoaded)
            {
                ConfiguracionFamilia.ActualizarTarjetasAcceso = true;
                IsSaveEnabled = true;
            }
        }
        /// <summary>
        /// This handler and the three below only enable saving after the load. They do not write to
        /// ConfiguracionFamilia here.
        /// </summary>
        public void AvisoAtrasadoToggle()
        {
            if (_isDataLoaded) IsSaveEnabled = true;
        }
        public void ShereFavoriteToggle()
        {
            if (_isDataLoaded) IsSaveEnabled = true;
        }
        public void ShereVisitMainToggle()
        {
            if (_isDataLoaded) IsSaveEnabled = true;
        }
        public void ShereVisitAditionalToggle()
        {
            if (_isDataLoaded) IsSaveEnabled = true;
        }


        #endregion
    }
}
