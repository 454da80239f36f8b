/*
 * An incident report with id, title, integer type, description, image, an integer Atendida state,
 * last modified date and its list of comments.
 */
using System;
using System.Collections.Generic;

namespace BridaLix.Models
{
    public class IncidentsModel
    {
        public long Id { get; set; }
        public string Titulo { get; set; }
        public int Tipo { get; set; }
        public string Descripcion { get; set; }
        public string Imagen { get; set; }
        public int Atendida { get; set; }
        public DateTime ModifiedDate { get; set; }
        public List<IncidenciasComentariosModel> IncidenciasComentarios { get; set; }
    }
}
