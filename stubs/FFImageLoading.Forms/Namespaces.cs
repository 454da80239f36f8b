// Stand-in for the FFImageLoading and FFImageLoading.Svg.Forms namespaces, which the app imports without using a member of them.
namespace FFImageLoading
{
    public static class ImageService
    {
    }
}

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : FFImageLoading.Forms.CachedImage
    {
    }
}
