/*
 * Holds one income line for its details page. The constructor decides once whether the cheque and
 * invoice rows are visible.
 */
using BridaLix.Models;

namespace BridaLix.ViewModels.IngresosyEgresos
{
    /// <summary>
    /// Shows one income line; the cheque and invoice numbers only when the line has them.
    /// </summary>
    public class IngresoDetailsPageViewModel : ObservableObject
    {
        IngresoEgresoDetallesModel _ingresoDetalles;
        bool _mostrarCheque;
        bool _mostrarFactura;

        public IngresoEgresoDetallesModel IngresoDetalles { get => _ingresoDetalles; set => SetProperty(ref _ingresoDetalles, value); }
        public bool MostrarCheque { get => _mostrarCheque; set => SetProperty(ref _mostrarCheque, value); }
        public bool MostrarFactura { get => _mostrarFactura; set => SetProperty(ref _mostrarFactura, value); }

        public IngresoDetailsPageViewModel(IngresoEgresoDetallesModel ingreso) : base(false)
        {
            IngresoDetalles = ingreso;
            // The flags are not recomputed if IngresoDetalles is replaced later. A null ingreso
            // leaves both flags false and IngresoDetalles null.
            MostrarCheque = !string.IsNullOrWhiteSpace(ingreso?.NumeroCheque);
            MostrarFactura = !string.IsNullOrWhiteSpace(ingreso?.NumeroFactura);
        }
    }
}
