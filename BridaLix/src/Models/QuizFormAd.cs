/*
 * Empty base type that lets header, question and result-header models share one type.
 */
namespace BridaLix.Models
{
    public class QuizFormAd
    {
    }
}
