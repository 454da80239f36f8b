// Stand-in for FFImageLoading's ImageInformation: the original and shown pixel size of a loaded image.
namespace FFImageLoading.Work
{
    public class ImageInformation
    {
        public ImageInformation(int width, int height)
        {
            OriginalWidth = width;
            OriginalHeight = height;
            CurrentWidth = width;
            CurrentHeight = height;
        }

        public int OriginalWidth { get; }

        public int OriginalHeight { get; }

        public int CurrentWidth { get; }

        public int CurrentHeight { get; }
    }
}
