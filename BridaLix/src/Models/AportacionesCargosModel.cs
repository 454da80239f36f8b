/*
 * Data record built on BaseModel with an amount, description, Principal flag and type with its
 * name. It carries a month and year (Mes, Anio) plus a second pair in MesFin and AnioFin, and an
 * AgregarFechaDescripcion flag. Folio, family, address and a list of years complete it.
 */
using System;
using System.Collections.Generic;

namespace BridaLix.Models
{
    public class AportacionesCargosModel : BaseModel
    {
        public double Monto { get; set; }
        public string Descripcion { get; set; }
        public Boolean Principal { get; set; }
        public int Tipo { get; set; }
        public string TipoNombre { get; set; }
        public string Modifico { get; set; }
        public int Mes { get; set; }
        public string MesNombre { get; set; }
        public int Anio { get; set; }
        public string ClaseEstado { get; set; }
        public string Folio { get; set; }
        public string Familia { get; set; }
        public string Direccion { get; set; }
        public int MesFin { get; set; }
        public int AnioFin { get; set; }
        public bool AgregarFechaDescripcion { get; set; }
        public List<int> ListaAnios { get; set; }


    }
}
