/*
 * Loads the member's pending contribution charges, lets them add future months paid in advance,
 * and passes the chosen rows on to the receipt-sending page. LoadData fetches the debit list and
 * sets up the state that later steps share: the per-month amount, the next month to bill, and the
 * ListaAdeudos collection the view binds to. AddMonth, PayYear and AdvancePayments append monthly
 * rows starting at that next month, then move it forward. The total number of monthly rows is
 * capped at twelve. PagarComprobante applies the annual rate when exactly twelve monthly rows are
 * selected, then navigates on. The sending page's view model closes this page through a
 * MessagingCenter message.
 */
using BridaLix.Helpers.Enums;
using BridaLix.Models;
using BridaLix.Services;
using BridaLix.Views.ComprobantesAportaciones;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Windows.Input;
using Xamarin.Forms;

namespace BridaLix.ViewModels.ComprobantesAportaciones
{
    public class ComprobantesAportacionesAgregarViewModel : ObservableObject
    {
        bool _isLoading;
        public bool IsLoading
        { get { return _isLoading; } set => SetProperty(ref _isLoading, value); }

        bool _showBadRequest;
        public bool ShowBadRequest
        { get { return _showBadRequest; } set => SetProperty(ref _showBadRequest, value); }

        bool _noconexion;
        public bool Noconexion
        { get { return _noconexion; } set => SetProperty(ref _noconexion, value); }

        bool _showData;
        public bool ShowData
        { get { return _showData; } set => SetProperty(ref _showData, value); }


        bool _showNoDebit;
        public bool ShowNoDebit
        { get { return _showNoDebit; } set => SetProperty(ref _showNoDebit, value); }

        /// <summary>
        /// Amount given to every generated monthly row: the annual rate when the configured payment
        /// type is Annual, otherwise the monthly rate. Set in LoadData.
        /// </summary>
        double _cargo;
        /// <summary>
        /// Spanish month names indexed by DateTime.Month - 1, used to build each row's MesNombre
        /// label.
        /// </summary>
        string[] MonthNameList;

        bool _showAdvancedPay;
        public bool ShowAdvancedPay
        { get => _showAdvancedPay; set => SetProperty(ref _showAdvancedPay, value); }

        bool _showAddMonth;
        public bool ShowAddMonth
        { get => _showAddMonth; set => SetProperty(ref _showAddMonth, value); }

        bool _showNoDebitPayButton;
        public bool ShowNoDebitPayButton
        { get => _showNoDebitPayButton; set => SetProperty(ref _showNoDebitPayButton, value); }

        bool _allowNext;       

        /// <summary>
        /// Deadline date taken from the server configuration; _deadLine is built from it and then
        /// advanced as rows are added.
        /// </summary>
        DateTime _deathLineDate;
        public DateTime DeathLineDate
        { get => _deathLineDate; set => SetProperty(ref _deathLineDate, value); }

        /// <summary>
        /// Month and year of the next row to generate. It goes forward one month after each row is
        /// appended, so consecutive rows never repeat a month.
        /// </summary>
        DateTime _deadLine;
        /// <summary>
        /// Rows shown to the user. It starts as the server's ListaAportacionesMeses, and generated
        /// advance-payment rows are appended to it.
        /// </summary>
        ObservableCollection<PayContributionsModel> _listaAdeudos;
        public ObservableCollection<PayContributionsModel> ListaAdeudos
        { get => _listaAdeudos; set => SetProperty(ref _listaAdeudos, value); }

        AdvancedDebitListModel _comprobantesDatosTotales;
        public AdvancedDebitListModel ComprobantesDatosTotales
        { get => _comprobantesDatosTotales; set => SetProperty(ref _comprobantesDatosTotales, value); }

        public ICommand PayYearCommand { get; set; }
        public ICommand AddMonthCommand { get; set; }
        public ICommand AdvancePaymentsCommand { get; set; }
        public ICommand ReconectarCommand { get; set; }
        public ICommand PagarComprobanteCommand { get; set; }
        INavigation Navigation;
        IDialogService Dialog { get; set; }
        public ComprobantesAportacionesAgregarViewModel(INavigation navigation, IDialogService dialog)
        {
            Navigation = navigation;
            Dialog = dialog;
            ReconectarCommand = new Command(() => { LoadData(); });

            // When the receipt-sending view model sends this message, the page is popped off the
            // stack, so the user returns to the screen before this one.
            MessagingCenter.Subscribe<EnviarComprobanteViewModel, string>(this, "CerrarVentanaComprobantes", (sender, arg) =>
            {
                Navigation.PopAsync();
            });

            AdvancePaymentsCommand = new Command(AdvancePayments);
            PagarComprobanteCommand = new Command(PagarComprobante);
            AddMonthCommand = new Command(AddMonth);
            PayYearCommand = new Command(PayYear);

            // Filled before LoadData, because row labels read this array during loading.
            MonthNameList = new string[12];
            MonthNameList[0] = "Enero";
            MonthNameList[1] = "Febrero";
            MonthNameList[2] = "Marzo";
            MonthNameList[3] = "Abril";
            MonthNameList[4] = "Mayo";
            MonthNameList[5] = "Junio";
            MonthNameList[6] = "Julio";
            MonthNameList[7] = "Agosto";
            MonthNameList[8] = "Septiembre";
            MonthNameList[9] = "Octubre";
            MonthNameList[10] = "Noviembre";
            MonthNameList[11] = "Diciembre";
            LoadData();            
        }

        /// <summary>
        /// Starts advance payment from the no-debt screen: shows the list and the advance controls,
        /// hides the no-debt message, and adds the first month.
        /// </summary>
        public void AdvancePayments()
        {
            ShowData = true;
            ShowNoDebit = false;
            ShowAdvancedPay = true;
            AddMonth();            
        }

        public void AddMonth()
        {
            // Only rows flagged EsMensualidad count toward the limit of 12, so extra charges in
            // the list never block adding a month.
            if( ListaAdeudos.Where(t=>t.EsMensualidad).Count() < 12)
            {
                var aportacion = new PayContributionsModel();
                aportacion.Anio = _deadLine.Year;
                aportacion.Mes = _deadLine.Month;
                // For example, a _deadLine of 2025-03-15 gives the label "Marzo 2025".
                aportacion.MesNombre = $"{MonthNameList[_deadLine.Month - 1]} {_deadLine.Year}";
                aportacion.Descripcion = "Aportación";
                aportacion.Principal = true;
                aportacion.Cantidad = _cargo;
                aportacion.Select = true;
                aportacion.CrearCargo = true;
                aportacion.CanEdit = true;
                aportacion.EsMensualidad = true;
                aportacion.TipoCargo = 4;
                ListaAdeudos.Add(aportacion);
                _deadLine = _deadLine.AddMonths(1);
                ShowAddMonth = true;
                // Tells the page to scroll to the newly added last row.
                MessagingCenter.Send(this, "ScrollToEnd", ListaAdeudos[ListaAdeudos.Count - 1]);
            }            
            else
            {                
                Dialog.ShowMessage("Solo se puede anticipar un año", "Aviso");
            }
        }

        public void PayYear()
        {
            // indicador counts the monthly rows already present; the loop stops as soon as it
            // reaches 12.
            int indicador = ListaAdeudos.Where(t => t.EsMensualidad).Count();
            if ( indicador < 12)
            {
                // When a monthly row already exists, the loop counter starts at 1 instead of 0.
                // For example, with 3 monthly rows i starts at 1, indicador reaches 12 after 9
                // additions, and the break ends the loop there. With no monthly rows, exactly 12
                // are added.
                int i = ListaAdeudos.Where(t => t.EsMensualidad).FirstOrDefault() == null ? 0 : 1;
                for (; i < 12; i++)
                {
                    var aportacion = new PayContributionsModel();
                    aportacion.Anio = _deadLine.Year;
                    aportacion.Mes = _deadLine.Month;
                    aportacion.MesNombre = $"{MonthNameList[_deadLine.Month - 1]} {_deadLine.Year}";
                    aportacion.Descripcion = "Aportación";
                    aportacion.Principal = true;
                    aportacion.Cantidad = _cargo;
                    aportacion.Select = true;
                    aportacion.CrearCargo = true;
                    aportacion.CanEdit = true;
                    aportacion.EsMensualidad = true;
                    ListaAdeudos.Add(aportacion);
                    _deadLine = _deadLine.AddMonths(1);
                    indicador++;
                    if (indicador == 12)
                        break;
                }
                MessagingCenter.Send(this, "ScrollToEnd", ListaAdeudos[ListaAdeudos.Count - 1]);
            }
            else
            {
                Dialog.ShowMessage("Solo se puede anticipar un año", "Aviso");
            }
        }

        /// <summary>
        /// Does nothing when no row is selected. Otherwise it may switch the selection to annual
        /// pricing, then opens EnviarComprobantePage with the selected rows and the annual flag.
        /// </summary>
        public async void PagarComprobante()
        {
            double annualDebit = ComprobantesDatosTotales.AdvancedPaymentCofig.AnnualDebit;
            List<PayContributionsModel> mesesSeleccionados = ListaAdeudos.Where(t => t.Select).ToList();
            // Only selected monthly rows count toward a full year. Selected extra charges are sent
            // along but do not affect the discount.
            int mesesPagar = ListaAdeudos.Where(t => t.Select && t.EsMensualidad).Count();
            bool esAnual = false;
            if (mesesSeleccionados.Count() > 0)
            {
                // The annual discount applies only when exactly 12 monthly rows are selected and
                // the server configuration allows it.
                if (mesesPagar == 12 && ComprobantesDatosTotales.AdvancedPaymentCofig.AllowAnnualDiscount)
                {
                    foreach (var item in ListaAdeudos)
                    {
                        // EditarCargo marks a charge that has already been reduced, so pressing
                        // pay again does not reduce it a second time.
                        if (item.EsCargo && item.EsMensualidad && !item.EditarCargo)
                        {
                            // Existing monthly charges are cut once by the monthly rate less the annual
                            // rate. Example: 500 monthly, 450 annual, a 500 charge becomes 450.
                            item.Cantidad -= (ComprobantesDatosTotales.AdvancedPaymentCofig.MonthDebit - ComprobantesDatosTotales.AdvancedPaymentCofig.AnnualDebit);
                            item.EditarCargo = true;
                        }
                        else if (!item.EsCargo)
                        {
                            // Generated rows, and any other rows not flagged EsCargo, are set to
                            // the annual amount.
                            item.Cantidad = annualDebit;
                        }
                        // Every row in the list, selected or not, is given charge type 3 when the
                        // annual discount applies.
                        item.TipoCargo = 3;
                    }
                    esAnual = true;
                }
                await Navigation.PushAsync(new EnviarComprobantePage(mesesSeleccionados, esAnual));
            }
        }

        async void LoadData()
        {
            try
            {
                // All visibility flags are cleared first, so a reconnect starts from a clean state
                // before the server answer decides what to show.
                IsLoading = true;
                Noconexion = false;
                ShowBadRequest = false;
                ShowData = false;
                ShowNoDebit = false;
                ShowAdvancedPay = false;
                ShowAddMonth = false;
                ShowNoDebitPayButton = false;

                var service = new HttpHelper<AdvancedDebitListModel>();
                var dato = await service.GetRestServiceDataAsync("V2/comprobantes-aportaciones/debit-list");
                if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                {
                    DeathLineDate = dato.AdvancedPaymentCofig.DeadLineDate;
                    ShowAdvancedPay = dato.AdvancedPaymentCofig.AllowAdvancedPayments;

                    // For example, with PaymentType Annual and AnnualDebit 450, each generated row
                    // is charged 450; with any other payment type it is charged MonthDebit.
                    _cargo = dato.AdvancedPaymentCofig.PaymentType == PaymentType.Annual ? dato.AdvancedPaymentCofig.AnnualDebit : dato.AdvancedPaymentCofig.MonthDebit;
                    var lastDate = dato.ListaAportacionesMeses.Where(t => t.EsMensualidad).FirstOrDefault();
                    _deadLine = new DateTime(DeathLineDate.Year, DeathLineDate.Month, DeathLineDate.Day);
                    // An existing monthly row already covers the deadline month, so generation
                    // starts one month after it.
                    _deadLine = lastDate != null ? _deadLine.AddMonths(1) : _deadLine;
                   
                    ListaAdeudos = new ObservableCollection<PayContributionsModel>(dato.ListaAportacionesMeses);
                    ComprobantesDatosTotales = dato;

                    if (dato.AdvancedPaymentCofig.PaymentType == PaymentType.Annual)
                    {
                        ListaAdeudos = new ObservableCollection<PayContributionsModel>(dato.ListaAportacionesMeses);

                        // Number of months left until December, counted from the deadline month.
                        // Example: a deadline in September gives 3; with no existing monthly row,
                        // i runs 0..3 and adds September through December. A December deadline
                        // gives 11, so i runs 0..11 and adds twelve rows, ending in November of
                        // the next year.
                        int month = DeathLineDate.Month == 12 ? 11 : 12 - DeathLineDate.Month;
                        // Annual rows are created with CanEdit false and without EsMensualidad, so
                        // they do not count toward the twelve-month limit used by AddMonth and
                        // PayYear.
                        for (int i = lastDate == null ? 0 : 1; i <= month; i++)
                        {
                            ListaAdeudos.Add(new PayContributionsModel
                            {
                                Anio = _deadLine.Year,
                                Mes = _deadLine.Month,
                                MesNombre = $"{MonthNameList[_deadLine.Month - 1]} {_deadLine.Year}",
                                Descripcion = "Aportación",
                                Principal = true,
                                Cantidad = _cargo,
                                Select = true,
                                CrearCargo = true,
                                CanEdit = false
                            });
                            _deadLine = _deadLine.AddMonths(1);
                        }
                        MessagingCenter.Send(this, "ScrollToEnd", ListaAdeudos[ListaAdeudos.Count - 1]);
                    }

                    if (ListaAdeudos.Count == 0)
                    {
                        // Months from the start of the current year to the deadline. Example: a
                        // deadline in March of next year gives 3 + 12 = 15; with a current month
                        // of November (11), the gap is 4.
                        int months = DeathLineDate.Month + (12 * (DeathLineDate.Year - dato.AdvancedPaymentCofig.CurrentDate.Year));
                        int currentDate = dato.AdvancedPaymentCofig.CurrentDate.Month;

                        // The pay-ahead button is shown only if the deadline is within the allowed
                        // number of months and the server permits advance payments.
                        // ShowAdvancedPay is read here, before it is cleared below.
                        if ((months - currentDate) <= dato.AdvancedPaymentCofig.MaxMonthsToAllowAdvancedPay && ShowAdvancedPay)
                        {
                            ShowNoDebitPayButton = true;
                        }

                        ShowData = false;
                        ShowAdvancedPay = false;
                        ShowNoDebit = true;
                    }
                    else
                    {
                        ShowData = true;
                    }
                }
                else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
                {
                    ShowBadRequest = true;
                }
                else if (service.StatusServer.StatusCode == HttpStatusCode.NoContent)
                {
                    ShowBadRequest = true;
                }
                else if ((int)service.StatusServer.StatusCode == 0)
                {
                    // A status code of 0 is treated as no connection and shows the reconnect view.
                    Noconexion = true;
                }
                else
                {
                    ShowBadRequest = true;
                }
                IsLoading = false;
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Splits each server month into up to two rows: a principal debt row when Total is
        /// positive and an additional debt row when TotalAdditional is positive. Months where both
        /// are zero or negative produce no rows.
        /// </summary>
        ObservableCollection<AportacionesMesModel> ProcesarListaAdeudos(List<AportacionesMesModel> listaAportacionesMeses)
        {
            ObservableCollection<AportacionesMesModel> lista = new ObservableCollection<AportacionesMesModel>();
            foreach (AportacionesMesModel item in listaAportacionesMeses)
            {
                // Set for every input item, even one that adds no row. An empty input returns an
                // empty collection and leaves ShowData as it was.
                ShowData = true;
                if (item.Total > default(double))
                {
                    lista.Add(new AportacionesMesModel
                    {
                        Anio = item.Anio,
                        Mes = item.Mes,
                        MesNombre = $"{item.MesNombre} {item.Anio}",
                        Total = item.Total,
                        Principal = true,
                        Descripcion = "Adeudo Principal",
                        CanBeDeleted = false,
                        Select = true,
                        EsCargo = item.EsCargo,
                        EsMensualidad = item.EsMensualidad,
                        CargosAportacionId = item.CargosAportacionId
                    });
                }

                if (item.TotalAdicional > default(double))
                {
                    lista.Add(new AportacionesMesModel
                    {
                        Anio = item.Anio,
                        Mes = item.Mes,
                        MesNombre = $"{item.MesNombre} {item.Anio}",
                        Total = item.TotalAdicional,
                        Principal = false,
                        Descripcion = "Adeudo Adicional",
                        CanBeDeleted = false,
                        Select = true
                    });
                }
            }

            return lista;
        }
    }
}
