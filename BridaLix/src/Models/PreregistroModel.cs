/*
 * Holds one visitor pre-registration for an event: visitor name, email, plates and vehicle, an
 * integer state and an ErrorModel slot for a returned error.
 */
using System;

namespace BridaLix.Models
{
    public class PreregistroModel
    {
        public long Id { get; set; }
        public long EventoId { get; set; }
        public string NombreVisita { get; set; }
        public string CorreoElectronico { get; set; }
        public string Placas { get; set; }
        public string Vehiculo { get; set; }
        public DateTime AddedDate { get; set; }
        public int Estado { get; set; }
        public ErrorModel Error { get; set; }
    }
}
