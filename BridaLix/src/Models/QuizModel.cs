/*
 * Describes one quiz with its status flags, end time, questions as QuizFormModel items and a
 * participant list of QuizUserEntry records telling who has answered.
 */
using System;
using System.Collections.Generic;

namespace BridaLix.Models
{
    public class QuizModel
    {
        public long   Id { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public bool Publicar { get; set; }
        public bool Finalizado { get; set; }
        public int NumeroPreguntas { get; set; }
        public int TotalUsuarios { get; set; }
        public int TotalFamilias { get; set; }
        public bool RealizoEncuesta { get; set; }
        public int Status { get; set; }
        public bool AllowAnwer { get; set; }
        public DateTime FechaHoraFin { get; set; }
        public List<QuizFormModel> Preguntas { get; set; }
        public List<QuizUserEntry> Participantes { get; set; }
    }

    /// <summary>
    /// One participant: user name, identity id, whether they answered and whether theirs is the
    /// main account.
    /// </summary>
    public class QuizUserEntry
    {
        public string UserName { get; set; }
        public string IdentityUserId { get; set; }
        public bool RealizoEncuesta { get; set; }
        public bool EsCuentaPricipal { get; set; }
    }
}
