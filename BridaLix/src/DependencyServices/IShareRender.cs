/*
 * Declares one awaitable Show that takes a title, a message and a file path.
 */
using System.Threading.Tasks;

namespace BridaLix.DependencyServices
{
    public interface IShareRender
    {
        Task Show(string title,string message,string filePath);
    }
}
