/*
 * Cut-down visit row for a SQLite table, keeping name, vehicle and visit type; the database
 * assigns Id on insert.
 */
using SQLite;

namespace BridaLix.Models
{
    public class VisitRepo
    {
       
        [PrimaryKey, AutoIncrement]
        public long Id { get; set; }
        public string Name { get; set; }
        public string Placas { get; set; }
        public string Description { get; set; }
        public string Vehiculo { get; set; }
        public string Color { get; set; }
        public int TipoVisita { get; set; }
      
    }
}
