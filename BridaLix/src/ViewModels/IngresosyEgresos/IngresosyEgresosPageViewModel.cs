/*
 * Drives the income-and-expenses summary page: it fetches totals for a chosen period and shows
 * them as three rows for income, expenses and profit. The period is held as a numeric code in
 * _periodo and as its label in SelectPeriodString. The action sheet uses 1 for the current month,
 * 2 for the current year and 3 for the start, and it and the picker both change the period and
 * then reload. Tapping the income or expense row opens a details page for the same period code,
 * and each load reports its outcome through Indicador, Noconexion and ShowBadRequest.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using BridaLix.Models;
using BridaLix.Services;
using BridaLix.Views.IngresosyEgresos;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace BridaLix.ViewModels.IngresosyEgresos
{
    #region IngresosyEgresosPageViewModel
    public class IngresosyEgresosPageViewModel : ObservableObject
    {
        #region PRIVATE
        List<IngresosEgresosTotalMesModel> _mostrar;

        bool _noconexion;
        bool _indicador;
        bool _showBadRequest;

        List<GenericPickerData> _periods;
        GenericPickerData _selectPeriod;
        string _selectPeriodString;
        int _periodo;
        public List<IngresosEgresosTotalMesModel> Mostrar
        {
            get => _mostrar;
            set
            {
                SetProperty(ref _mostrar, value);
            }
        }

        /// <summary>
        /// Set by the list binding. ItemListSelected reads it to decide which details page to open,
        /// and a null value opens nothing.
        /// </summary>
        public IngresosEgresosTotalMesModel SelectedItem { get; set; }
        public List<GenericPickerData> Periods
        {
            get => _periods;
            set
            {
                SetProperty(ref _periods, value);
            }
        }

        public GenericPickerData SelectPeriod
        {
            get => _selectPeriod;
            set
            {
                SetProperty(ref _selectPeriod, value);
            }
        }

        public string SelectPeriodString
        {
            get => _selectPeriodString;
            set
            {
                SetProperty(ref _selectPeriodString, value);
            }
        }

        public bool ShowBadRequest
        {
            get => _showBadRequest;
            set
            {
                SetProperty(ref _showBadRequest, value);
            }
        }

        public bool Noconexion
        {
            get => _noconexion;
            set
            {
                SetProperty(ref _noconexion, value);
            }
        }

        public bool Indicador
        {
            get => _indicador;
            set
            {
                SetProperty(ref _indicador, value);
            }
        }
        #endregion

        #region COMMANDS
        public ICommand ReconectarCommand { get; set; }
        public ICommand ItemSelectedCommand { get; set; }
        public ICommand ItemListSelectedCommand { get; set; }
        public ICommand PeriodTapCommand { get; set; }
        #endregion

        #region AUTOWIRED
        public INavigation Navigation { get; set; }
        public IConfigService _ConfigService { get; set; }
        public IDialogService Dialog { get; set; }
        #endregion

        #region CONSTRUCTOR
        public IngresosyEgresosPageViewModel(INavigation navigation, IConfigService configService, IDialogService dialog) : base(false)
        {
            Indicador = true;
            _ConfigService = configService;
            Navigation = navigation;
            Dialog = dialog;

            ReconectarCommand = new Command(() =>
            {
                Reconectar();
            });

            ItemSelectedCommand = new Command(() =>
            {
                ItemSelected();
            });
            ItemListSelectedCommand = new Command(() =>
            {
                ItemListSelected();
            });
            PeriodTapCommand = new Command(() => 
            {
                PeriodTap();
            });
            // The starting label and code 2 must agree, since both describe the current year
            // before the user picks anything.
            SelectPeriodString = Resx.AppResources.CurrentYear;
            _periodo = 2;
            LoadData();
        }
        #endregion

        #region MIS METODOS
        /// <summary>
        /// Reloads the period last chosen.
        /// </summary>
        public void Reconectar()
        {
            LoadData();
        }

        public async void LoadData()
        {
            // Clearing Mostrar first empties the list while the new request runs, so rows from the
            // previous period are not shown under the new label.
            Mostrar = null;
            ShowBadRequest = false;
            Indicador = true;
            Noconexion = false;

            HttpHelper<IngresosyEgresosModel> service = new HttpHelper<IngresosyEgresosModel>();
            // The period code goes straight into the path; for example, _periodo 1 requests
            // ingresosEgresos/cantidades/1.
            string UrlMiddle = $"ingresosEgresos/cantidades/{_periodo}";
            IngresosyEgresosModel retval = await service.GetRestServiceDataAsync(UrlMiddle);

            if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.OK)
            {
                // Only the income and expense rows have HasDetails set. The profit row shows
                // retval.Utilidad as the server sends it, not a value computed here.
                Mostrar = new List<IngresosEgresosTotalMesModel>() { new IngresosEgresosTotalMesModel() { Cantidad = retval.TotalIngresos, Nombre = Resx.AppResources.Income, Icono = GrialIconsFont.ArrowCircleUp , Colores = "#15bf42", HasDetails = true }, new IngresosEgresosTotalMesModel() { Cantidad = retval.TotalEgresos, Nombre = Resx.AppResources.Expenses, Icono = GrialIconsFont.ArrowCircleDown, Colores = "#dd3d27", HasDetails = true }, new IngresosEgresosTotalMesModel() { Cantidad = retval.Utilidad, Nombre = Resx.AppResources.Utility, Icono = GrialIconsFont.ShapeOutlineCircles , Colores = "Gold", HasDetails = false } };
            }
            else if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                // On a 401, the token check is given LoadData to run again and ErrorToken to
                // report a failure. Indicador is still cleared right after this call returns.
                App.Logout.CheckToken(LoadData, ErrorToken);
            }
            else if ((int)service.StatusServer.StatusCode == 0)
            {
                Noconexion = true;
            }
            else  
            {
                ShowBadRequest = true;
            }
            Indicador = false;
        }


        public async void PeriodTap()
        {
            // The action sheet returns the text of the chosen button, so the branches below
            // compare it with the same localized strings passed in here.
            var action = await Dialog.ShowActionSheet(Resx.AppResources.Period, Resx.AppResources.Cancel, null, Resx.AppResources.CurrentMonth, Resx.AppResources.CurrentYear, Resx.AppResources.FromBeginning);
            if (action == Resx.AppResources.Cancel)
            {
                return;
            }

            if (Resx.AppResources.CurrentMonth == action)
            {
                _periodo = 1;
            }
            else if (Resx.AppResources.CurrentYear == action)
            {
                _periodo = 2;
            }
            else
            {
                // Any answer other than month, year or cancel maps to code 3.
                _periodo = 3;
            }

            if (action != Resx.AppResources.Cancel)
            {
                SelectPeriodString = action;
                LoadData();
            }
        }


        public async void ItemListSelected()
        {
            if (SelectedItem != null)
            {
                // Rows are matched by their localized display name, so this only works while
                // Mostrar is built from the same resource strings. The profit row matches neither
                // name and opens nothing.
                if (SelectedItem.Nombre == Resx.AppResources.Income)
                {
                    await Navigation.PushAsync(new IngresosEgresosDetailsPage(Resx.AppResources.Income, _periodo));
                }
                else if (SelectedItem.Nombre == Resx.AppResources.Expenses)
                {
                    await Navigation.PushAsync(new IngresosEgresosDetailsPage(Resx.AppResources.Expenses, _periodo));
                }
            }
        }

        public void ItemSelected()
        {
            // The picker path takes both the label and the code from the selected entry's Value
            // and Id, so picker entries must use the same codes the action sheet uses.
            if (SelectPeriod != null)
            {
                SelectPeriodString = SelectPeriod.Value;
                _periodo = SelectPeriod.Id;
                LoadData();
            }
        }

        /// <summary>
        /// Maps a state reported by the token check onto the page flags: 1 shows no connection, 2
        /// shows the bad request view, and any other value changes nothing.
        /// </summary>
        public void ErrorToken(int state)
        {
            switch (state)
            {
                case 1:
                    Noconexion = true;
                    break;
                case 2:
                    ShowBadRequest = true;
                    break;
            }
        }
        #endregion
    }
    #endregion
}
