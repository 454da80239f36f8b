/*
 * Holds the general configuration switches as booleans. They cover resident income and expense
 * views, remote and call-based openings, keypad access and resident cameras. Others cover QR codes
 * for guards, transport and employees, manual registration, events, referenced receipts, supplier
 * use, intercom, contribution mode and basic payment modes. Only NumeroUsosQr and
 * DiasMaximosPermitidoQRs are integers.
 */
namespace BridaLix.Models
{
    public class ConfigsGeneralesModel
    {
        public bool IngresosEgresosResidente { get; set; }
        public bool HabilitarAperturasRemotas { get; set; }
        public bool UtilizarTecladoParaAcceso { get; set; }
        public bool PermitirCamarasResidentes { get; set; }
        public bool UtilizarQrGuardia { get; set; }
        public bool UsarRegistroManual { get; set; }
        public bool VerEventosCuentasAdicionales { get; set; }
        public bool AbrirVisitasDeResidentesConAdeudo { get; set; }
        public bool MostrarDescripcionBotonesApertura { get; set; }
        /// <summary>
        /// This is a count, not a flag; QRsUsosIlimitados is a separate boolean kept alongside it.
        /// </summary>
        public int NumeroUsosQr { get; set; }
        public bool UtilizarQRParaTransporte { get; set; }
        public bool TomarEnCuentaCargosAnteriores { get; set; }
        public bool ActivarDesactivarTarjetasConfigFamilia { get; set; }
        public bool RegistroGuardiaConfiguracionFamilia { get; set; }
        public bool ActivarBotonEmergenciaGuardia { get; set; }
        public bool PermitirNotificacionesCasetaSinRegistro { get; set; }
        public bool HabilitarEventos { get; set; }
        public bool HabilitarComprobantesReferenciados { get; set; }
        public bool UtilizarProveedor { get; set; }
        public bool HabilitarInterfon { get; set; }
        public bool ActivarModoAportacion { get; set; }
        public bool UtilizarQrEmpleado { get; set; }
        /// <summary>
        /// PermitirModoBasicoConekta, PermitirModoBasicoComprobantes and PonerModosBasicosPrimero
        /// are the three switches for basic modes.
        /// </summary>
        public bool PermitirModoBasicoConekta { get; set; }
        public bool PermitirModoBasicoComprobantes { get; set; }
        public bool PonerModosBasicosPrimero { get; set; }
        public bool QrsNuevos { get; set; }
        public bool QRsUsosIlimitados { get; set; }
        public bool LinkAcceso { get; set; }
        public bool DeshabilitarBotonRegistroVisitas { get; set; }
        public bool ActivarAperturaPorLlamada { get; set; }
        public bool OcultarComprobantesEnApp { get; set; }
        /// <summary>
        /// This is the day count that goes with the QR switches above.
        /// </summary>
        public int DiasMaximosPermitidoQRs { get; set; }
    }
}
