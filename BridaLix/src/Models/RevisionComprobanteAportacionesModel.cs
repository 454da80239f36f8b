/*
 * Describes one contribution receipt under review, with totals, notes, a receipt image and its
 * item lines. The delete command only publishes a MessagingCenter message keyed by Folio. The
 * preview command opens the image itself, so Navigation must be assigned first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace BridaLix.Models
{
    public class RevisionComprobanteAportacionesModel
    {
        public double Total { get; set; }
        public bool Revisado { get; set; }
        public string Familia { get; set; }
        public string Direccion { get; set; }
        public string Nota { get; set; }
        public string Imagen { get; set; }
		public string NotaRechazo { get; set; }
        public string Modifico { get; set; }
		public string Folio { get; set; }
        public bool CrearCargo { get; set; }

        public int Estado { get; set; }
        public DateTime AddedDate { get; set; }
        public List<RevisionItemComprobanteAportacion> RevisionItemComprobantes { get; set; }
        public ICommand DeleteBillCommand { get; set; }
        public ICommand ImagePreviewCommand { get; set; }
        public INavigation Navigation { get; set; }
        public RevisionComprobanteAportacionesModel()
        {
            ImagePreviewCommand  = new Command(ImagePreview);
            DeleteBillCommand = new Command(DeleteBill);
		}

		public void DeleteBill()
		{
			// Subscribers must match the message name, the sender type and the string argument;
			// Folio is sent without checks.
			MessagingCenter.Send<RevisionComprobanteAportacionesModel, string>(this, "DeleteBill", Folio);
		}

        public async void ImagePreview()
        {
            try
            {
                // Nothing opens when there is no image path.
                if (!String.IsNullOrEmpty(Imagen))
                {
                    // Any exception here, including one from an unset Navigation, is swallowed,
                    // since this async void method cannot report it to a caller.
                    await Navigation.PushModalAsync(new PreviewPage(Imagen));
                }
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// One line of a reviewed receipt: description, amount, month and year, and an integer type.
    /// </summary>
    public class RevisionItemComprobanteAportacion
    {
        public string Descripcion { get; set; }
        public double Cantidad { get; set; }
        public bool Principal { get; set; }
        public int Mes { get; set; }
        public string MesNombre { get; set; }
        public int Anio { get; set; }
        public int Tipo { get; set; }
        public DateTime AddedDate { get; set; }
    }
}
