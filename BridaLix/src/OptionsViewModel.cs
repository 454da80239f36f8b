/*
 * Builds the resident's options menu as a list of MenuModel entries, each pairing a localized
 * label and icon with a page type. LoadData first makes sure the general configuration is
 * available. When it is not yet loaded, LoadData fetches it from the Home endpoint for this device
 * and caches it on App.LoginUserStatus. CargarLista then reads feature flags from the config
 * service and picks which entries and which page variants to include. Indicador and Noconexion
 * report the fetch state, and ReconectarCommand or a culture change reruns LoadData.
 */
using BridaLix.Data;
using BridaLix.Models;
using BridaLix.Repositories;
using BridaLix.Resx;
using BridaLix.Services;
using BridaLix.Views;
using BridaLix.Views.IngresosEgresosAportaciones;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Windows.Input;
using Xamarin.Forms;

namespace BridaLix
{
    public class OptionsViewModel : ObservableObject
    {
        #region private properties
        List<MenuModel> _datos;    
        bool _indicador;
        bool _noconexion;
        /// <summary>
        /// Screen texts and version, set once in the constructor.
        /// </summary>
        string _appVersion, _systemText1, _systemText2, _systemText3;
        #endregion

        #region Public properties
        public string SystemText1
        {
            get => _systemText1;
            set => SetProperty(ref _systemText1, value);
        }

        public string SystemText2
        {
            get => _systemText2;
            set => SetProperty(ref _systemText2, value);
        }

        public string SystemText3
        {
            get => _systemText3;
            set => SetProperty(ref _systemText3, value);
        }

        public string AppVersion
        {
            get => _appVersion;
            set => SetProperty(ref _appVersion, value);
        }
        public List<MenuModel> Datos
        {
            get { return _datos; }
            set { SetProperty(ref _datos, value); }
        }
        public bool Noconexion
        {
            get { return _noconexion; }
            set { SetProperty(ref _noconexion, value); }
        }

        public bool Indicador
        {
            get { return _indicador; }
            set { SetProperty(ref _indicador, value); }
        }
        /// <summary>
        /// Supplies the user status whose configsGenerales flags decide the menu.
        /// </summary>
        public IConfigService _ConfigService { get; set; }
        #endregion
        #region Command Definition
        /// <summary>
        /// Reruns LoadData after a failed configuration fetch.
        /// </summary>
        public ICommand ReconectarCommand { get; set; }
        #endregion
        #region Constructure
        public OptionsViewModel(IConfigService configService) 
        {
            _ConfigService = configService;
            Indicador = false;            
            AppVersion = RutaBase.AppResidentVersion;
            ReconectarCommand = new Command(() => LoadData());
            SystemText1 = AppResources.System1;
            SystemText2 = AppResources.System2;
            SystemText3 = AppResources.System3;
            LoadData();
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Rebuilds the menu so entry labels are read from AppResources again.
        /// </summary>
        protected override void OnCultureChanged(CultureInfo culture)
        {
            LoadData();
        }
        /// <summary>
        /// With the general configuration already cached, the menu is built with no request;
        /// otherwise the Home request runs with the indicator shown until it ends.
        /// </summary>
        private async void LoadData()
        {
            if (App.LoginUserStatus.EstaCargadaConfiguracionGeneral)
            {
                CargarLista();
            }
            else
            {
                Noconexion = false;
                Indicador = true;
                HttpHelper<HomeModel> serviceHome = new HttpHelper<HomeModel>();

                var resultado = await serviceHome.GetRestServiceDataAsync($"Home/{App.DeviceLoginCode.deviceCode}");
                // A 200 without ConfigsGenerales fails like any other status, so the loaded flag
                // stays false and the next LoadData tries again.
                if (serviceHome.StatusServer.StatusCode == HttpStatusCode.OK)
                {
                    if (resultado.ConfigsGenerales != null)
                    {
                        // Cached app-wide so later LoadData calls, including those from culture
                        // changes, skip the request.
                        App.LoginUserStatus.configsGenerales = resultado.ConfigsGenerales;
                        App.LoginUserStatus.EstaCargadaConfiguracionGeneral = true;
                        CargarLista();
                    }
                    else
                    {
                        Noconexion = true;
                        Indicador = false;
                    }
                }
                else
                {
                    Noconexion = true;
                    Indicador = false;
                }


                
            }
        }



        /// <summary>
        /// Flags come from the config service's user status and default to false. With no
        /// configsGenerales the menu has 15 entries: pay, automatic payments, vouchers on
        /// BillsPage, surveys, common areas, incidents, notices, achievements, booth ads, guard
        /// record, deposit accounts, rates, regulations, messages and configuration.
        /// </summary>
        private void CargarLista()
        {
            Indicador = false;
            Noconexion = false;
  
            List<MenuModel> opciones = null;
            LoginStatus uss = _ConfigService.GetUserStatus();
            bool activarLiqui = false;
            bool activarCamaras = false, activarEvent = false, enableVouchers = false, contribution = false, hideVouchers = false;
            if (uss.configsGenerales != null)
            {
                activarLiqui = uss.configsGenerales.IngresosEgresosResidente;
                activarCamaras = uss.configsGenerales.PermitirCamarasResidentes;
                activarEvent = uss.configsGenerales.HabilitarEventos;
                enableVouchers = uss.configsGenerales.HabilitarComprobantesReferenciados;
                contribution = uss.configsGenerales.ActivarModoAportacion;
                hideVouchers = uss.configsGenerales.OcultarComprobantesEnApp;


            }
            opciones = new List<MenuModel>();

            // Contribution mode swaps the payment, vouchers and income/expense pages for their
            // contribution variants and drops Rates.
            if (contribution)
            {
                opciones.Add(new MenuModel(AppResources.Pay, typeof(Views.Contributions.ContributionsPage), "", LineAwesomeFont.Dollar, false, false, false, null));
            }
            else
            {
                opciones.Add(new MenuModel(AppResources.Pay, typeof(PagosPage), "", LineAwesomeFont.Dollar, false, false, false, null));
            }
            opciones.Add(new MenuModel(AppResources.PayAuto, typeof(Views.PagosAutomaticos.PagosAutomaticosPage), "", LineAwesomeFont.CreditCard, false,false,false,null));
            // Hiding vouchers removes the entry whatever the other flags say; otherwise
            // contribution mode takes precedence, and referenced vouchers choose BillConceptPage
            // over BillsPage.
            if (!hideVouchers)
            {
                if (contribution)
                {
                    opciones.Add(new MenuModel(AppResources.Vouchers, typeof(Views.ComprobantesAportaciones.ComprobantesAportacionesPage), "", LineAwesomeFont.Ticket, false, false, false, null));
                }
                else
                {
                    if (enableVouchers)
                    {
                        opciones.Add(new MenuModel(AppResources.Vouchers, typeof(BillConceptPage), "", LineAwesomeFont.Ticket, false, false, false, null));
                    }
                    else
                    {
                        opciones.Add(new MenuModel(AppResources.Vouchers, typeof(BillsPage), "", LineAwesomeFont.Ticket, false, false, false, null));
                    }
                }
            }
            // The income/expense entry appears only when IngresosEgresosResidente is set.
            if (activarLiqui)
            {
                if (contribution)
                {
                    opciones.Add(new MenuModel(AppResources.InOut, typeof(Views.IngresosEgresosAportaciones.IngresosEgresosAportacionesPage), "", LineAwesomeFont.Exchange, false, false, false, null));
                }
                else
                {
                    opciones.Add(new MenuModel(AppResources.InOut, typeof(IngresosyEgresosPage), "", LineAwesomeFont.Exchange, false, false, false, null));
                }
            }
            opciones.Add(new MenuModel(AppResources.Surveys, typeof(QuizPage), "", LineAwesomeFont.Clipboard, false, false, false, null));
            opciones.Add(new MenuModel(AppResources.CommonAreas,  typeof(ReservationsPage), "", LineAwesomeFont.CalendarCheckO, false, false, false, null));
            opciones.Add(new MenuModel(AppResources.Incident, typeof(Views.Incidents.IncidentsPage), "", LineAwesomeFont.Warning, false, false, false, null));
            
            // The visit scheduling entry depends on HabilitarEventos.
            if (activarEvent)
            {
                opciones.Add(new MenuModel(AppResources.SchedulerVisit, typeof(EventListPage), "", LineAwesomeFont.Group, false, false, false, null));
            }

            opciones.Add(new MenuModel(AppResources.Notice, typeof(NoticePage), "", LineAwesomeFont.Bullhorn, false, false, false, null));
            opciones.Add(new MenuModel(AppResources.Achievement, typeof(Achievement), "", LineAwesomeFont.Trophy, false, false, false, null));


            opciones.Add(new MenuModel(AppResources.BoothAds, typeof(ConfigGeneralNotificationPage), "", LineAwesomeFont.Bullhorn, false, false, false, null));
            opciones.Add(new MenuModel(AppResources.GuardRecord, typeof(GuardHouseRecordView), "", LineAwesomeFont.Shield, false, false, false, null));

            opciones.Add(new MenuModel(AppResources.DepositAccounts, typeof(CuentasPago), "", LineAwesomeFont.Bank, false, false, false, null));
            if (!contribution)
            {
                opciones.Add(new MenuModel(AppResources.Rates,typeof(RatesPage), "", LineAwesomeFont.Diamond, false, false, false, null));
            }
            opciones.Add(new MenuModel(AppResources.Regulation,typeof(RegulationListPage), "", LineAwesomeFont.Book, false, false, false, null));
            opciones.Add(new MenuModel(AppResources.Message, typeof(MensajePage2), "", LineAwesomeFont.Comments, false, false, false, null));
            opciones.Add(new MenuModel(AppResources.Config, typeof(ConfigurationFamilyPage), "", LineAwesomeFont.Gear,false,false,false,null));
            
            // Cameras are appended last, only when PermitirCamarasResidentes is set.
            if (activarCamaras)
            {
                opciones.Add(new MenuModel(AppResources.SecurityCameras, typeof(Views.Camaras.Camaras), "", LineAwesomeFont.VideoCamera, false, false, false, null));
            }
            
            // Assigns a new list instead of changing the old one, so the binding sees a different
            // reference.
            Datos = opciones;
        }
        #endregion
    }
}
