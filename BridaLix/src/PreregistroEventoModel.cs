/*
 * Carries a visitor's pre-registration for an event: name, vehicle, plates, email and the event's
 * identifier.
 */
namespace BridaLix
{
    public class PreregistroEventoModel
    {
        public string NombreVisita { get; set; }

        public string Vehiculo { get; set; }

        public string Placas { get; set; }

        public string CorreoElectronico { get; set; }

        public string IdentificadorEvento { get; set; }
    }
}
