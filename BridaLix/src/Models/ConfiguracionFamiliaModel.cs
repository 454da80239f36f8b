/*
 * Holds one resident's settings within a family. There are switches for guard and QR messages, for
 * sharing principal and additional visits and favorites, and for the late-visit notice, access
 * cards and visits. It also holds the family and resident ids and whether this is the main
 * account.
 */
namespace BridaLix.Models
{
    public class ConfiguracionFamiliaModel
    {
        public long Id { get; set; }
        public bool MensajesGuardia { get; set; }
        public bool MensajesQr { get; set; }
        public bool CompartirVisitasPrincipal { get; set; }
        public bool CompartirVisitasAdicional { get; set; }
        public bool CompartirFavoritos { get; set; }
        public bool AvisoVisitaAtrasado { get; set; }
        public bool TarjetasAcceso { get; set; }
        public bool Visitas { get; set; }
        public long FamiliaId { get; set; }
        public long ResidenteBridalixId { get; set; }
        public bool IsMainAccount { get; set; }
        public bool ActualizarTarjetasAcceso { get; set; }
    }
}
