/*
 * Declares a single awaitable Show call that takes an image's file path.
 */
using System.Threading.Tasks;

namespace BridaLix.DependencyServices
{
    public interface IEnviarImagen
    {
        Task Show(string filePath);
    }
}
