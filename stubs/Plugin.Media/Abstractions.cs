// Stand-in for Plugin.Media's abstractions (Plugin.Media.Abstractions): the members the app uses.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize
    {
        Small,
        Medium,
        Large,
        Full,
        Custom,
        MaxWidthHeight
    }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
        public int CompressionQuality { get; set; } = 100;
    }

    public class StoreCameraMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
        public int CompressionQuality { get; set; } = 100;
        public bool SaveToAlbum { get; set; }
    }

    /// <summary>
    /// MediaFile does not implement IDisposable in this stub, unlike the plugin's class, so there
    /// is no Dispose to call.
    /// </summary>
    public class MediaFile
    {
        private readonly Func<Stream> streamGetter;

        public MediaFile(string path, Func<Stream> streamGetter, string albumPath = null)
        {
            Path = path;
            AlbumPath = albumPath;
            this.streamGetter = streamGetter;
        }

        public string Path { get; }

        public string AlbumPath { get; }

        public Stream GetStream()
        {
            return streamGetter();
        }
    }

    public interface IMedia
    {
        Task<bool> Initialize();
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        bool IsPickPhotoSupported { get; }
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
    }
}
