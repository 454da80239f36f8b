/*
 * Loads the income and expense line items for one period from the REST service. It turns each
 * result into flags the page binds to: a busy indicator, an offline view, a per-list error view,
 * an empty message or the list. LoadData runs from the constructor and again from
 * ReconectarCommand. It fetches income first and expenses second, one after the other. An
 * unauthorized answer hands control to App.Logout.CheckToken, which is given LoadData to retry and
 * ErrorToken to report failure.
 */
using System.Collections.Generic;
using System.Windows.Input;
using BridaLix.Models;
using BridaLix.Services;
using Xamarin.Forms;

namespace BridaLix.ViewModels.IngresosyEgresos
{
    /// <summary>
    /// Backs the income and expense tabs: loads the line items of both for the period chosen on the
    /// totals page (1 current month, 2 current year, 3 from the beginning).
    /// </summary>
    public class IngresosEgresosDetailsPageViewModel : ObservableObject
    {
        #region PRIVATE
        List<IngresoEgresoDetallesModel> _ingresos;
        List<IngresoEgresoDetallesModel> _egresos;
        bool _noconexion;
        bool _indicador;
        bool _noExistenIngresos;
        bool _noExistenEgresos;
        bool _showIngresosBadRequest;
        bool _showEgresosBadRequest;
        bool _showIngresosList;
        bool _showEgresosList;
        /// <summary>
        /// Period code sent as the last path segment of both requests; it stays fixed for the life
        /// of the view model.
        /// </summary>
        int _periodo;

        public List<IngresoEgresoDetallesModel> Ingresos { get => _ingresos; set => SetProperty(ref _ingresos, value); }
        public List<IngresoEgresoDetallesModel> Egresos { get => _egresos; set => SetProperty(ref _egresos, value); }
        public bool Noconexion { get => _noconexion; set => SetProperty(ref _noconexion, value); }
        public bool Indicador { get => _indicador; set => SetProperty(ref _indicador, value); }
        public bool NoExistenIngresos { get => _noExistenIngresos; set => SetProperty(ref _noExistenIngresos, value); }
        public bool NoExistenEgresos { get => _noExistenEgresos; set => SetProperty(ref _noExistenEgresos, value); }
        public bool ShowIngresosBadRequest { get => _showIngresosBadRequest; set => SetProperty(ref _showIngresosBadRequest, value); }
        public bool ShowEgresosBadRequest { get => _showEgresosBadRequest; set => SetProperty(ref _showEgresosBadRequest, value); }
        public bool ShowIngresosList { get => _showIngresosList; set => SetProperty(ref _showIngresosList, value); }
        public bool ShowEgresosList { get => _showEgresosList; set => SetProperty(ref _showEgresosList, value); }
        #endregion

        #region COMMANDS
        public ICommand ReconectarCommand { get; set; }
        #endregion

        #region AUTOWIRED
        public INavigation Navigation { get; set; }
        #endregion

        #region CONSTRUCTOR
        public IngresosEgresosDetailsPageViewModel(INavigation navigation, int periodo) : base(false)
        {
            Navigation = navigation;
            _periodo = periodo;
            // A retry goes through LoadData, which resets every view flag before asking again.
            ReconectarCommand = new Command(() => LoadData());
            // LoadData is async void, so the constructor returns before any answer arrives. The
            // page first sees the indicator on and both lists null.
            LoadData();
        }
        #endregion

        #region MIS METODOS
        public async void LoadData()
        {
            // Every flag is cleared first, so a retry does not leave the offline or error view of
            // the previous attempt visible.
            Indicador = true;
            Noconexion = false;
            ShowIngresosBadRequest = false;
            ShowEgresosBadRequest = false;
            ShowIngresosList = false;
            ShowEgresosList = false;
            NoExistenIngresos = false;
            NoExistenEgresos = false;

            HttpHelper<List<IngresoEgresoDetallesModel>> serviceIngresos = new HttpHelper<List<IngresoEgresoDetallesModel>>();
            var ingresos = await serviceIngresos.GetRestServiceDataAsync($"ingresosEgresos/ingresos/{_periodo}");
            // An expired session stops the whole load before expenses are requested. CheckToken
            // receives LoadData to run again and ErrorToken for its failure states.
            if (serviceIngresos.StatusServer.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                App.Logout.CheckToken(LoadData, ErrorToken);
                Indicador = false;
                return;
            }
            // Status code 0 means the request got no HTTP answer. The offline view then replaces
            // both lists, and expenses are not requested.
            if ((int)serviceIngresos.StatusServer.StatusCode == 0)
            {
                Noconexion = true;
                Indicador = false;
                return;
            }
            if (serviceIngresos.StatusServer.StatusCode == System.Net.HttpStatusCode.OK)
            {
                Ingresos = ingresos;
                // An OK answer with a null body or no items shows the empty message instead of the
                // list.
                NoExistenIngresos = ingresos == null || ingresos.Count == 0;
                ShowIngresosList = !NoExistenIngresos;
            }
            else
            {
                // Any other status shows the income error view but still goes on to load the
                // expenses.
                ShowIngresosBadRequest = true;
            }

            HttpHelper<List<IngresoEgresoDetallesModel>> serviceEgresos = new HttpHelper<List<IngresoEgresoDetallesModel>>();
            var egresos = await serviceEgresos.GetRestServiceDataAsync($"ingresosEgresos/egresos/{_periodo}");
            // Here a lost connection only sets Noconexion; the income results already set stay in
            // place.
            if ((int)serviceEgresos.StatusServer.StatusCode == 0)
            {
                Noconexion = true;
            }
            else if (serviceEgresos.StatusServer.StatusCode == System.Net.HttpStatusCode.OK)
            {
                Egresos = egresos;
                NoExistenEgresos = egresos == null || egresos.Count == 0;
                ShowEgresosList = !NoExistenEgresos;
            }
            else
            {
                ShowEgresosBadRequest = true;
            }
            // The indicator is turned off only after both requests, so it covers the whole load.
            Indicador = false;
        }

        /// <summary>
        /// State 1 shows the offline view; any other state the error views.
        /// </summary>
        public void ErrorToken(int state)
        {
            // State 1 matches SecurityState.ConnectionError. State 2 and any other value set both
            // error views, and the lists stay hidden because LoadData cleared their flags.
            if (state == 1)
            {
                Noconexion = true;
            }
            else
            {
                ShowIngresosBadRequest = true;
                ShowEgresosBadRequest = true;
            }
        }
        #endregion
    }
}
