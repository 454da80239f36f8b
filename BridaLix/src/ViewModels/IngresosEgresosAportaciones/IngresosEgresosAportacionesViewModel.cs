/*
 * Loads contribution income and expense totals from the REST endpoint and turns them into three
 * display rows for the month, the year and all time. The constructor wires the commands and starts
 * the first load, and the retry command runs the same load again. Each load clears the four view
 * flags, then sets one of ShowData, ShowBadRequest or Noconexion according to the response status.
 * The raw model from the last successful load is kept so the details command can pass it to the
 * details page.
 */
using BridaLix.Models;
using BridaLix.Services;
using BridaLix.Views.IngresosEgresosAportaciones;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Windows.Input;
using Xamarin.Forms;

namespace BridaLix.ViewModels.IngresosEgresosAportaciones
{
    public class IngresosEgresosAportacionesViewModel : ObservableObject
    {
        #region ATRIBUTOS PRIVADOS
        /// <summary>
        /// Holds the model from the last successful load. It stays null until a load returns OK,
        /// and both ListaTotales and the details command read it.
        /// </summary>
        IngresosEgresosAportacionesModel IngresosEgresosAportaciones;

        private List<IngresosEgresosAportacionesTotalesModel> _ingresosEgresosAportacionesTotales;
        private bool _isLoading;
        private bool _showBadRequest;
        private bool _noconexion;
        private bool _showData;
        INavigation Navigation;
        #endregion

        #region ATRIBUTOS PUBLICOS
        public List<IngresosEgresosAportacionesTotalesModel> IngresosEgresosAportacionesTotales
        {
            get => _ingresosEgresosAportacionesTotales;
            set
            {
                SetProperty(ref _ingresosEgresosAportacionesTotales, value);
            }
        }

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                SetProperty(ref _isLoading, value);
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

        public bool ShowData
        {
            get => _showData;
            set
            {
                SetProperty(ref _showData, value);
            }
        }
        #endregion

        #region COMMANDS
        public ICommand ReconectarCommand { get; set; }
        public ICommand DetallesCommand { get; set; }
        #endregion

        #region CONSTRUCTOR
        public IngresosEgresosAportacionesViewModel(INavigation navigation) : base(false)
        {
            Navigation = navigation;
            // Passes the model kept from the last OK response; a later failed reload leaves that
            // earlier model in place.
            DetallesCommand = new Command(() =>
            {
                Navigation.PushAsync(new IngresosEgresosAportacionesDetallesPage(IngresosEgresosAportaciones));
            });
            ReconectarCommand = new Command(() =>
            {
                LoadData();
            });

            // LoadData is async void, so the constructor returns before the request completes, and
            // the page first sees IsLoading set to true.
            LoadData();
        }
        #endregion

        #region METODOS DE LA PAGINA
        private async void LoadData()
        {
            try
            {
                // All flags are cleared before the request so that a retry does not leave an
                // earlier error or old data visible while loading.
                IsLoading = true;
                Noconexion = false;
                ShowBadRequest = false;
                ShowData = false;
                HttpHelper<IngresosEgresosAportacionesModel> service = new HttpHelper<IngresosEgresosAportacionesModel>();
                var IngresosEgresosAportacionesService = await service.GetRestServiceDataAsync("IngresosEgresosAportaciones/Index");

                if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                {
                    // The field must be assigned before ListaTotales runs, because ListaTotales
                    // reads the field rather than its argument.
                    IngresosEgresosAportaciones = IngresosEgresosAportacionesService;
                    IngresosEgresosAportacionesTotales = ListaTotales(IngresosEgresosAportacionesService);
                    ShowData = true;
                }
                else if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    ShowBadRequest = true;
                }
                else if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.NoContent)
                {
                    ShowBadRequest = true;
                }
                else if ((int)service.StatusServer.StatusCode == 0)
                {
                    Noconexion = true;
                }
                else
                {
                    ShowBadRequest = true;
                }
                IsLoading = false;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds the month, year and total rows in that order from the stored model. Each amount
        /// is formatted as en-US currency with two decimals. Clone gives a writable
        /// NumberFormatInfo whose negative pattern can then be changed.
        /// </summary>
        private List<IngresosEgresosAportacionesTotalesModel> ListaTotales(IngresosEgresosAportacionesModel ingresosEgresosAportacionesDatos)
        {
            List<IngresosEgresosAportacionesTotalesModel> lista = new List<IngresosEgresosAportacionesTotalesModel>();
            var nfi = (NumberFormatInfo)CultureInfo.CreateSpecificCulture("en-US").NumberFormat.Clone();
            // Pattern 1 puts the minus sign before the currency symbol, so -1234.5 prints as
            // -$1,234.50.
            nfi.CurrencyNegativePattern = 1;
            // Utilidad is income minus expenses. With IngresosMes at 500 and EgresosMes at 750 it
            // is -250, which prints as -$250.00 and gets the first color, while a difference of
            // zero or more gets the second.
            lista.Add(new IngresosEgresosAportacionesTotalesModel
            {
                Periodo = "Mensual",
                IngresosCantidad = IngresosEgresosAportaciones.IngresosMes.ToString("C2", nfi),
                EgresosCantidad = IngresosEgresosAportaciones.EgresosMes.ToString("C2", nfi),
                UtilidadCantidad = (IngresosEgresosAportaciones.IngresosMes - IngresosEgresosAportaciones.EgresosMes).ToString("C2", nfi),
                ColorUtilidad = (IngresosEgresosAportaciones.IngresosMes - IngresosEgresosAportaciones.EgresosMes < 0) ? "#e7655b" : "#0ccdfa"
            });
            lista.Add(new IngresosEgresosAportacionesTotalesModel
            {
                Periodo = "Anual",
                IngresosCantidad = IngresosEgresosAportaciones.IngresosAnio.ToString("C2", nfi),
                EgresosCantidad = IngresosEgresosAportaciones.EgresosAnio.ToString("C2", nfi),
                UtilidadCantidad = (IngresosEgresosAportaciones.IngresosAnio - IngresosEgresosAportaciones.EgresosAnio).ToString("C2", nfi),
                ColorUtilidad = (IngresosEgresosAportaciones.IngresosAnio - IngresosEgresosAportaciones.EgresosAnio < 0) ? "#e7655b" : "#0ccdfa"
            });

            lista.Add(new IngresosEgresosAportacionesTotalesModel
            {
                Periodo = "Total",
                IngresosCantidad = IngresosEgresosAportaciones.IngresosTotales.ToString("C2", nfi),
                EgresosCantidad = IngresosEgresosAportaciones.EgresosTotales.ToString("C2", nfi),
                UtilidadCantidad = (IngresosEgresosAportaciones.IngresosTotales - IngresosEgresosAportaciones.EgresosTotales).ToString("C2", nfi),
                ColorUtilidad = (IngresosEgresosAportaciones.IngresosTotales - IngresosEgresosAportaciones.EgresosTotales < 0) ? "#e7655b" : "#0ccdfa"
            });
            return lista;
        }
        #endregion
    }
}
