/*
 * Loads this month's payment receipts from "comprobantePago/MesActual" and shows the rows exactly
 * as returned. Tapping a row opens DetailBillPage for that bill. The new-bill command navigates
 * only when the general settings, read once in the constructor, are present and
 * ActivarModoAportacion is false. A "RecargarComprobantes" message from MainPageViewModel or the
 * reconnect command reloads the list.
 */
using BridaLix.Models;
using System.Collections.ObjectModel;
using BridaLix.Services;
using System.Net;
using BridaLix.ViewModels.Main;

using Xamarin.Forms;
using System.Windows.Input;
using System;

namespace BridaLix
{
    public class BillsPageViewModel : ObservableObject
    {
        ObservableCollection<BillModel> _payReviewsList;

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

        /// <summary>
        /// Captured once from GetUserStatus in the constructor, so later changes to the settings
        /// are not seen here.
        /// </summary>
        ConfigsGeneralesModel configuracionesGenerales;

        public ObservableCollection<BillModel> PayReviewsList
        {
            get { return _payReviewsList; }
            set
            {
                SetProperty(ref _payReviewsList, value, nameof(PayReviewsList));
            }
        }

        public BillModel PayReviewSelect { set; get; }
        public Command ItemTappedCommand { set; get; }
        public Command NavigateToPayReviePageCommand { set; get; }
        public ICommand ReconectarCommand { set; get; }
        public INavigation Navigation { set; get; }
        public IConfigService _ConfigService { set; get; }

        public BillsPageViewModel(INavigation navigation, IConfigService configService) : base(false)
        {
            _ConfigService = configService;
            Navigation = navigation;
            IsLoading = false;
            configuracionesGenerales = _ConfigService.GetUserStatus().configsGenerales;
            PayReviewsList = new ObservableCollection<BillModel>();
            NavigateToPayReviePageCommand = new Command(() => NavigateToPayReviePage());
            ItemTappedCommand = new Command(() => NavigateToPayReviewDetailPage());
            ReconectarCommand = new Command(() => Reconectar());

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
        /// PayReviewSelect is passed as it is, including null.
        /// </summary>
        public async void NavigateToPayReviewDetailPage()
        {
            await Navigation.PushAsync(new DetailBillPage(PayReviewSelect));
        }

        /// <summary>
        /// A null setting and contribution mode both leave the tap without any effect; otherwise a
        /// new bill page opens with a null argument.
        /// </summary>
        public async void NavigateToPayReviePage()
        {
            if(configuracionesGenerales != null)
            {
                if(!configuracionesGenerales.ActivarModoAportacion)
                {
                    await Navigation.PushAsync(new NewBillPage(null));
                }
            }  
        }

        /// <summary>
        /// Clears the flags and sets IsLoading, then maps each status to one flag; the finally
        /// block settles ShowItems.
        /// </summary>
        public async void LoadData()
        {
            try
            {
                ShowItems = false;
                ShowEmptyState = false;
                ShowBadRequest = false;
                IsLoading = true;
                Noconexion = false;

                string url = "comprobantePago/MesActual";

                var service = new HttpHelper<ObservableCollection<BillModel>>();

                ObservableCollection<BillModel> list = await service.GetRestServiceDataAsync(url);

                if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                {
                    // The response collection itself becomes the bound list.
                    PayReviewsList = list;

                    ShowItems = true;
                }
                else if (service.StatusServer.StatusCode == HttpStatusCode.NoContent)
                {
                    ShowEmptyState = true;
                }
                else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
                {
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
            }
            catch
            {
                // Any exception thrown during the request shows the error state.
                ShowBadRequest = true;
                IsLoading = false;
            }
            finally
            {
                // Runs on every path and recomputes ShowItems from the three failure flags. On the
                // Unauthorized path none of them is set here, so ShowItems ends true and the
                // previous list stays.
                IsLoading = false;
                ShowItems = !ShowEmptyState && !ShowBadRequest && !Noconexion;

            }
        }

        /// <summary>
        /// A code of 1 sets no connection and 2 sets bad request; ShowItems is not recomputed at
        /// that point.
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
