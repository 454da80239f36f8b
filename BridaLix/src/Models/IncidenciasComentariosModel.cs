/*
 * One comment on an incident: text, image, integer author type, client id, the incident's id, its
 * own id, timestamps and an enabled flag. It declares these fields itself instead of inheriting
 * BaseModel.
 */
using System;

namespace BridaLix.Models
{
    public class IncidenciasComentariosModel
    {
        public string Comentario { get; set; }
        public string Imagen { get; set; }
        public int TipoAutor { get; set; }
        public long ClienteId { get; set; }
        public long IncidenciasId { get; set; }
        public long Id { get; set; }
        public DateTime AddedDate { get; set; }
        public DateTime ModifiedDate { get; set; }
        public bool Enabled { get; set; }
    }
}
