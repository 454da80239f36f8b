/*
 * Declares an awaitable Show taking a name, image bytes and path, plus a parameterless list call.
 */
using System.Threading.Tasks;

namespace BridaLix.DependencyServices
{
    public interface ISaveImage
    {
        Task Show(string name,byte[] image, string filePath);
        Task list();
    }
}
