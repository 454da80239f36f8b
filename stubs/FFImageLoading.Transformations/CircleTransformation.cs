// Stand-in for the FFImageLoading.Transformations namespace, which the app imports without using a member of it.
namespace FFImageLoading.Transformations
{
    public class CircleTransformation
    {
    }
}
