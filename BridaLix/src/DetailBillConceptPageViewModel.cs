/*
 * Shows the rows of one grouped payment receipt. The state, the rejection note and the photo path
 * at the top all come from the first row. A command opens that row's photo in a modal preview
 * page.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using BridaLix.Models;
using BridaLix.Services;
using Xamarin.Forms;

namespace BridaLix
{
    public class DetailBillConceptPageViewModel : ObservableObject
    {
        List<BillModel> _bill;
        int _state;
        string _notaRechazo;
        string _rutaFoto;

        public int State
        {
            get { return _state; }
            set { SetProperty(ref _state, value); }
        }

        public string RutaFoto
        {
            get { return _rutaFoto; }
            set { SetProperty(ref _rutaFoto, value); }
        }

        public string NotaRechazo
        {
            get { return _notaRechazo; }
            set { SetProperty(ref _notaRechazo, value); }
        }

        public List<BillModel> PayConceptList
        {
            get { return _bill; }
            set { SetProperty(ref _bill, value); }
        }

        public ICommand ImageComprobanteCommand { set; get; }
        public INavigation Navigation { set; get; }

        /// <summary>
        /// billList must hold at least one row; a null or empty list throws at billList[0].
        /// </summary>
        public DetailBillConceptPageViewModel(List<BillModel> billList, INavigation navigation) : base(false)
        {
            Navigation = navigation;
            PayConceptList = billList;
            State = billList[0].Estado;
            NotaRechazo = billList[0].NotaRechazo;
            RutaFoto = billList[0].RutaFoto;



            ImageComprobanteCommand = new Xamarin.Forms.Command(() => ImagePreview());
        }

        /// <summary>
        /// Opens the preview only for a non-empty path on the first row; exceptions from navigation
        /// are swallowed, so a failed open leaves the page as it was.
        /// </summary>
        async void ImagePreview()
        {
            try
            {
                if (PayConceptList[0].RutaFoto != null && PayConceptList[0].RutaFoto != "")
                {
                    await Navigation.PushModalAsync(new PreviewPage(PayConceptList[0].RutaFoto));
                }
            }
            catch
            {
            }
        }
    }
}
