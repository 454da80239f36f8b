/*
 * Loads this month's payment receipts from "comprobantePago/MesActual", merges consecutive rows
 * that share a folio into one summary row for the list, and keeps the raw rows in BillList.
 * Tapping a summary row gathers the raw rows with the same folio (or the same Id when the folio is
 * empty) and opens DetailBillConceptPage with them. The constructor does not load anything itself;
 * loads come from the "RecargarComprobantes" message sent by MainPageViewModel and from the
 * reconnect command. The status flags select the empty, error or no-connection view.
 */
using BridaLix.Models;
using System.Collections.ObjectModel;
using System;
using Xamarin.Forms;
using BridaLix.Services;
using System.Net;
using System.Collections.Generic;
using System.Windows.Input;
using BridaLix.ViewModels.Main;

namespace BridaLix
{
    public class BillConceptPageViewModel : ObservableObject
    {
        ObservableCollection<BillModel> _payReviewsList;
        /// <summary>
        /// Raw rows for the tapped summary; this list is rebuilt on each tap.
        /// </summary>
        List<BillModel> DetailBillList;
        /// <summary>
        /// Uncollapsed copy of the last 200 response, which is the list the detail lookup searches.
        /// </summary>
        List<BillModel> BillList;

        bool _showEmptyState;
        public bool ShowEmptyState
        {
            get { return _showEmptyState; }
            set { SetProperty(ref _showEmptyState, value); }
        }

        bool _showItems;
        public bool ShowItems
        {
            get { return _showItems; }
            set { SetProperty(ref _showItems, value); }
        }

        bool _showBadRequest;
        public bool ShowBadRequest
        {
            get { return _showBadRequest; }
            set { SetProperty(ref _showBadRequest, value); }
        }

        bool _noconexion;
        public bool Noconexion
        {
            get { return _noconexion; }
            set { SetProperty(ref _noconexion, value); }
        }


        bool _isLoading;
        public bool IsLoading
        {
            set
            {
                SetProperty(ref _isLoading, value);
            }
            get { return _isLoading; }
        }

        public ObservableCollection<BillModel> PayReviewsList
        {
            get { return _payReviewsList; }
            set
            {
                SetProperty(ref _payReviewsList, value, nameof(PayReviewsList));
            }
        }

        public BillModel PayReviewSelect { set; get; }
        public ICommand ItemTappedCommand { set; get; }
        public ICommand NavigateToPayReviePageCommand { set; get; }
        public ICommand ReconectarCommand { set; get; }
        public INavigation Navigation { set; get; }
        public IConfigService _ConfigService { set; get; }

        public BillConceptPageViewModel(INavigation navigation, IConfigService configService) : base(false)
        {
            _ConfigService = configService;
            Navigation = navigation;
            IsLoading = false;
            PayReviewsList = new ObservableCollection<BillModel>();
            BillList = new List<BillModel>();

            NavigateToPayReviePageCommand = new Command(() => NavigateToPayReviePage());
            ItemTappedCommand = new Command(() => NavigateToPayReviewDetailPage());
            ReconectarCommand = new Command(() => Reconectar());


            // Every "RecargarComprobantes" message sent by MainPageViewModel triggers a full
            // reload.
            Xamarin.Forms.MessagingCenter.Subscribe<MainPageViewModel, string>(this, "RecargarComprobantes",
            (sender, arg) =>
            {
                LoadData();
            });

        }

        public void Reconectar()
        {
            LoadData();
        }

        /// <summary>
        /// The push runs even when nothing is selected, using whatever DetailBillList holds at that
        /// point.
        /// </summary>
        public async void NavigateToPayReviewDetailPage()
        {
            if (PayReviewSelect != null)
            {
                DetailBillList = new List<BillModel>();
                // A non-empty folio gathers every row with that folio from BillList, so a group of
                // 3 opens 3 rows; without a folio, rows are matched by Id instead.
                if (PayReviewSelect.Folio != null && PayReviewSelect.Folio != "")
                {
                    foreach (BillModel item in BillList)
                    {
                        if (PayReviewSelect.Folio == item.Folio)
                            DetailBillList.Add(item);
                    }
                }
                else
                {
                    foreach (var item in BillList)
                    {
                        if (PayReviewSelect.Id == item.Id)
                            DetailBillList.Add(item);
                    }
                }


            }
            await Navigation.PushAsync(new DetailBillConceptPage(DetailBillList));
        }

        public async void NavigateToPayReviePage()
        {
            await Navigation.PushAsync(new NewBillPageConcept());
        }

        public async void LoadData()
        {
            ShowItems = false;
            ShowEmptyState = false;
            ShowBadRequest = false;
            IsLoading = true;
            Noconexion = false;

            string url = "comprobantePago/MesActual";

            var service = new HttpHelper<ObservableCollection<BillModel>>();

            ObservableCollection<BillModel> list = await service.GetRestServiceDataAsync(url);
            // The lists are emptied before the status is checked, so any response other than 200
            // leaves the page with no rows.
            PayReviewsList = new ObservableCollection<BillModel>();
            BillList = new List<BillModel>();
            ObservableCollection<BillModel> modified = new ObservableCollection<BillModel>();

            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                // This starting value makes the first row open a group unless its folio equals
                // this exact string.
                var folio = "%%%%####";
                int count = 0, index = -1;
                
                var numbers = list;
                BillList = new List<BillModel>(numbers);
                foreach (var item in list)
                {
                    // Only consecutive rows with the same non-null folio merge, and a null folio
                    // always starts its own row. Folios A, A, B, A give three rows: A with
                    // "Comprobante" and "2 Conceptos", then B, then A.
                    if (folio != item.Folio || item.Folio == null)
                    {
                        count = 1;
                        folio = item.Folio;
                        index = index + 1;
                        // A copy is added rather than the row itself, so renaming Descripcion does
                        // not change the raw rows kept in BillList.
                        modified.Add(new BillModel { Id = item.Id, Cantidad = item.Cantidad, Descripcion = item.Descripcion, Folio = item.Folio, Nota = item.Nota, Estado = item.Estado });
                    }
                    else
                    {
                        count++;
                        // index points at the summary row of the current run, which is the row the
                        // counts go onto.
                        modified[index].Descripcion = "Comprobante";
                        modified[index].Conceptos = $"{count} Conceptos";

                    }

                }

                PayReviewsList = modified;

                ShowItems = true;
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.NoContent)
            {
                ShowEmptyState = true;
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
            {
                // Retries through CheckToken with LoadData; a failure comes back through
                // ErrorToken.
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

            // Runs on every status path, because this method has no try block that could skip it.
            IsLoading = false;
        }

        /// <summary>
        /// A code of 1 sets no connection and 2 sets bad request; any other value changes nothing.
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
    }
}
