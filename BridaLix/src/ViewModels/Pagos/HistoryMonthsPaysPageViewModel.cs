/*
 * Loads the list of months with payment history from "Pagos/Meses_V2_0_8" and opens the detail
 * page for the month the user picks. The load follows one pattern: clear the display flags, raise
 * IsLoading, make the request, then set at most one flag from the HTTP status. An Unauthorized
 * reply is passed to App.Logout.CheckToken instead. ReconectarCommand repeats the load.
 * ItemSelectedCommand navigates using SelectedItem, whose value comes from outside this class,
 * since nothing here assigns it.
 */
using System.Collections.Generic;
using System.Net;
using System.Windows.Input;
using BridaLix.Models;
using BridaLix.Resx;
using BridaLix.Services;
using Xamarin.Forms;

namespace BridaLix.ViewModels.Pagos
{
    public class HistoryMonthsPaysPageViewModel: ObservableObject
    {
        private List<PagosMesesV208Model> _meses;
        private bool _showHistoryMonthsBadRequest;
        private bool _showHistoryMonthsNoContent;
        private bool _noconexion;
        private bool _isLoading;
        private bool _showList;

        public bool ShowList
        {
            get => _showList;
            set => SetProperty(ref _showList, value);
        }

        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        public bool Noconexion
        {
            get => _noconexion;
            set => SetProperty(ref _noconexion, value);
        }

        public bool ShowHistoryMonthsNoContent
        {
            get => _showHistoryMonthsNoContent;
            set => SetProperty(ref _showHistoryMonthsNoContent, value);
        }

        public bool ShowHistoryMonthsBadRequest
        {
            get => _showHistoryMonthsBadRequest;
            set => SetProperty(ref _showHistoryMonthsBadRequest, value);
        }

        /// <summary>
        /// Plain auto-property with no change notification; it is read only when
        /// ItemSelectedCommand runs.
        /// </summary>
        public PagosMesesV208Model SelectedItem { get; set; }

        public List<PagosMesesV208Model> Meses
        {
            get => _meses;
            set => SetProperty(ref _meses, value);
        }

        public ICommand ReconectarCommand { get; set; }
        public ICommand ItemSelectedCommand { get; set; }
        public INavigation Navigation { get; set; }

        public HistoryMonthsPaysPageViewModel(INavigation navigation) : base(false)
        {
            Navigation = navigation;

            ShowList = false;
            IsLoading = false;
            Noconexion = false;
            ShowHistoryMonthsBadRequest = false;
            ShowHistoryMonthsNoContent = false;

            ReconectarCommand = new Command(() => Reconectar());
            ItemSelectedCommand = new Command(() => ItemSelected());

            // Not awaited, so the constructor finishes before the reply arrives, and the flags
            // change afterwards.
            LoadData();
        }

        public void Reconectar()
        {
            LoadData();
        }


        async void LoadData()
        {
            // All flags are cleared so a retry starts from a blank state, with only the loading
            // indicator on.
            ShowList = false;
            IsLoading = true;
            Noconexion = false;
            ShowHistoryMonthsBadRequest = false;
            ShowHistoryMonthsNoContent = false;


            HttpHelper<List<PagosMesesV208Model>> serviceMonths = new HttpHelper<List<PagosMesesV208Model>>();
            List<PagosMesesV208Model> Months = await serviceMonths.GetRestServiceDataAsync("Pagos/Meses_V2_0_8");
            // On OK the list replaces Meses as received. An empty list still shows the list panel,
            // because only a NoContent status sets ShowHistoryMonthsNoContent.
            if (serviceMonths.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                Meses = Months;

                ShowList = true;
            }
            else if (serviceMonths.StatusServer.StatusCode == HttpStatusCode.NoContent)
            {
                ShowHistoryMonthsNoContent = true;
            }
            else if (serviceMonths.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
            {
                // This same loader and ErrorToken are passed as callbacks. No flag is set here,
                // and IsLoading is cleared right after.
                App.Logout.CheckToken(LoadData, ErrorToken);
            }
            else if (serviceMonths.StatusServer.StatusCode == 0)
            {
                Noconexion = true;
            }
            else
            {
                ShowHistoryMonthsBadRequest = true;
            }

            IsLoading = false;
        }

        /// <summary>
        /// State 1 shows the no-connection panel, state 2 shows the bad-request panel, and any
        /// other value leaves the flags untouched.
        /// </summary>
        public void ErrorToken(int state)
        {
            switch (state)
            {
                case 1:

                    Noconexion = true;
                    break;
                case 2:

                    ShowHistoryMonthsBadRequest = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Does nothing when no item is selected; otherwise it passes the selected month object
        /// itself to PagosDetallesPage. SelectedItem is not cleared afterwards, so running the
        /// command again reopens the same month.
        /// </summary>
        public async void ItemSelected()
        {
            if (SelectedItem != null)
            {
                await Navigation.PushAsync(new PagosDetallesPage(SelectedItem));
            }
        }

    }
}
