/*
 * Shows one payment receipt and keeps State equal to Bill.Estado. A "RecargarComprobante" message
 * from MainPageViewModel fetches the receipt again by Id from "comprobantePago/Incidencia/{Id}"
 * and replaces it on a 200 response. A command opens its photo in a modal preview page.
 */
using System;
using System.Windows.Input;
using BridaLix.Models;
using BridaLix.Services;
using BridaLix.ViewModels.Main;
using Xamarin.Forms;

namespace BridaLix
{
    public class DetailBillPageViewModel : ObservableObject
    {
        BillModel _bill;
        int _state;

        public int State
        {
            get { return _state; }
            set { SetProperty(ref _state, value); }
        }

        public BillModel Bill
        {
            get { return _bill; }
            set { SetProperty(ref _bill, value); }
        }

        public ICommand ImageComprobanteCommand { set; get; }
        public INavigation Navigation { set; get; }

        /// <summary>
        /// bill must not be null, because its Estado is read right away.
        /// </summary>
        public DetailBillPageViewModel(BillModel bill, INavigation navigation) : base(false)
        {
            Navigation = navigation;
            Bill = bill;
            State = Bill.Estado;

            Xamarin.Forms.MessagingCenter.Subscribe<MainPageViewModel, string>(this, "RecargarComprobante",
           (sender, arg) =>
           {
               LoadData();
           });

            ImageComprobanteCommand = new Command(() => ImagePreview());
        }

        /// <summary>
        /// Only 200 and Unauthorized are handled; other statuses and any exception leave the shown
        /// receipt unchanged.
        /// </summary>
        async void LoadData()
        {
            try
            {
                var service = new HttpHelper<BillModel>();

                BillModel data = await service.GetRestServiceDataAsync($"comprobantePago/Incidencia/{Bill.Id}");

                if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    // Bill is replaced before State is set, so State takes the new Estado.
                    Bill = data;
                    State = Bill.Estado;
                }
                else if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    // Retries through CheckToken; the failure callback does nothing, so a failed
                    // token check leaves the page as it is.
                    App.Logout.CheckToken(LoadData, ErrorToken);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Takes the failure code from CheckToken and changes no state.
        /// </summary>
        public void ErrorToken(int state)
        {
        }

        /// <summary>
        /// Opens the preview only when the receipt has a non-empty photo path; navigation
        /// exceptions are swallowed.
        /// </summary>
        async void ImagePreview()
        {
            try
            {
                if (Bill.RutaFoto != null && Bill.RutaFoto != "")
                {
                    await Navigation.PushModalAsync(new PreviewPage(Bill.RutaFoto));
                }
            }
            catch
            {
            }
        }
    }
}
