/*
 * Quiz result header with name, description and a percentage as both number and text.
 */
namespace BridaLix.Models
{
    public class QuizFormResultHeaderModel :QuizFormAd
    {
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public double Porcentaje { get; set; }
        public string PorcentajeString { get; set; }
    }
}
