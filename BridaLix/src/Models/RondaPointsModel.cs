/*
 * One checkpoint of a round, with name, coordinates as strings and an ordering Index.
 */
using System;

namespace BridaLix.Models
{
    public class RondaPointsModel
    {
        public int Id { get; set; }
        public string Punto { get; set; }
        public string Longitud { get; set; }
        public string Latitud { get; set; }
        public int Index { get; set; }
    }
}
