/*
 * Declares one awaitable Show call, given only a file path string.
 */
using System.Threading.Tasks;

namespace BridaLix.DependencyServices
{
    public interface IGuardarImagen
    {
        Task Show(string filePath);
    }
}
