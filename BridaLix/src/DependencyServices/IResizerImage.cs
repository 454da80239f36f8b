/*
 * Declares a synchronous resize that takes image bytes plus float width and height, returning
 * bytes.
 */
namespace BridaLix.DependencyServices
{
    public interface IResizerImage
    {
        byte[] Resize(byte[] image, float width, float height);
    }
}
