/*
 * Header entry for a quiz, carrying its name and description.
 */
namespace BridaLix.Models
{
    public class QuizFormHeaderModel: QuizFormAd
    {
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
    }
}
