/*
 * Data record built on BaseModel with an amount, description, Principal flag and type code with
 * its name. It also holds a month and year both as numbers and names, an origin id, folio, image,
 * state class, family id, family name, address and a list of years.
 */
using System.Collections.Generic;

namespace BridaLix.Models
{
    public class AportacionesAbonosModel: BaseModel
    {
        public double Monto { get; set; }
        public string Descripcion { get; set; }
        public bool Principal { get; set; }
        public int Tipo { get; set; }
        public string TipoNombre { get; set; }
        public string Modifico { get; set; }
        public int Mes { get; set; }
        public string MesNombre { get; set; }
        public int Anio { get; set; }
        public long OrigenId { get; set; }
        public string Folio { get; set; }
        public string Imagen { get; set; }
        public string ClaseEstado { get; set; }
        public long FamiliaId { get; set; }
        public string Familia { get; set; }
        public string Direccion { get; set; }
        public List<int> ListaAnios { get; set; }

    }

}
