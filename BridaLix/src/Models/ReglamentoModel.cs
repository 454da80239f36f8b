/*
 * Describes one rules document: name, text, PDF path, integer type and last modification date.
 */
using System;
namespace BridaLix.Models
{
    public class ReglamentoModel
    {
        public string Nombre { get; set; }
        public string Reglamento { get; set; }
		public string RutaPdf { get; set; }
	    public int Tipo { get; set; }
		public DateTime ModifiedDate { get; set; }
	}
}
