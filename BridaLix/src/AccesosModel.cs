/*
 * Holds one access record: its id, owning client, name, identifier, ClienteWS string and the list
 * of door configurations.
 */
using System.Collections.Generic;

namespace BridaLix
{
    public class AccesosModel
    {
        public int Id { get; set; }

        public long ClienteId { get; set; }

        public string Nombre { get; set; }

        public string Identificador { get; set; }

        public string ClienteWS { get; set; }

        public List<BridaLix.Models.ConfiguracionPuertasModel> ConfiguracionPuertas { get; set; }
    }
}
