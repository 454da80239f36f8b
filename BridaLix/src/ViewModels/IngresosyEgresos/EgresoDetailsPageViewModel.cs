/*
 * Holds one expense line for its details page. The constructor decides whether the cheque and
 * invoice rows are shown, and the command opens the line's image in a modal preview.
 */
using System.Windows.Input;
using BridaLix.Models;
using Xamarin.Forms;

namespace BridaLix.ViewModels.IngresosyEgresos
{
    /// <summary>
    /// Shows one expense line; tapping its receipt opens the image preview.
    /// </summary>
    public class EgresoDetailsPageViewModel : ObservableObject
    {
        IngresoEgresoDetallesModel _egresoDetalles;
        bool _mostrarCheque;
        bool _mostrarFactura;

        public IngresoEgresoDetallesModel EgresoDetalles { get => _egresoDetalles; set => SetProperty(ref _egresoDetalles, value); }
        public bool MostrarCheque { get => _mostrarCheque; set => SetProperty(ref _mostrarCheque, value); }
        public bool MostrarFactura { get => _mostrarFactura; set => SetProperty(ref _mostrarFactura, value); }

        public ICommand ImagePreviewCommand { get; set; }
        public INavigation Navigation { get; set; }

        /// <summary>
        /// base(false) keeps this view model off the culture-change event, so OnCultureChanged
        /// never runs for it.
        /// </summary>
        public EgresoDetailsPageViewModel(IngresoEgresoDetallesModel egreso, INavigation navigation) : base(false)
        {
            Navigation = navigation;
            EgresoDetalles = egreso;
            // A null line or a blank number gives false, so the view hides that row. For example,
            // NumeroCheque "  " hides the cheque row.
            MostrarCheque = !string.IsNullOrWhiteSpace(egreso?.NumeroCheque);
            MostrarFactura = !string.IsNullOrWhiteSpace(egreso?.NumeroFactura);
            ImagePreviewCommand = new Command(async () =>
            {
                // Without an image the tap does nothing. The check reads the current
                // EgresoDetalles, not the one passed to the constructor.
                if (!string.IsNullOrEmpty(EgresoDetalles?.Imagen))
                {
                    await Navigation.PushModalAsync(new PreviewPage(EgresoDetalles.Imagen));
                }
            });
        }
    }
}
