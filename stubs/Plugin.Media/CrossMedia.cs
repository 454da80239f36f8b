// Stand-in for Plugin.Media's CrossMedia: camera and gallery pictures are the files the phone stand-in hands in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new MediaImplementation();
    }

    public class MediaImplementation : IMedia
    {
        private readonly Queue<string> pictures = new Queue<string>();

        /// <summary>Folder where camera pictures are stored (the phone's pictures folder).</summary>
        public string PicturesFolder { get; set; } = Path.Combine(Path.GetTempPath(), "phone", "Pictures");

        public bool IsCameraAvailable { get; set; } = true;

        /// <summary>The next picture the user takes or picks (a file path).</summary>
        public void HandIn(string picturePath)
        {
            lock (pictures)
            {
                pictures.Enqueue(picturePath);
            }
        }

        public Task<bool> Initialize()
        {
            Directory.CreateDirectory(PicturesFolder);
            return Task.FromResult(true);
        }

        public bool IsTakePhotoSupported => IsCameraAvailable;

        public bool IsPickPhotoSupported => true;

        /// <summary>
        /// PhotoSize and CompressionQuality are ignored in this stub, which copies the handed-in
        /// file unchanged, whereas the plugin resizes and compresses the photo by them.
        /// </summary>
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            var source = Next();
            if (source == null)
            {
                return Task.FromResult<MediaFile>(null);
            }
            var folder = Path.Combine(PicturesFolder, options?.Directory ?? "");
            Directory.CreateDirectory(folder);
            var name = string.IsNullOrEmpty(options?.Name) ? Path.GetFileName(source) : options.Name;
            var target = Unique(Path.Combine(folder, name));
            File.Copy(source, target);
            string album = null;
            if (options != null && options.SaveToAlbum)
            {
                var albumFolder = Path.Combine(PicturesFolder, "Album");
                Directory.CreateDirectory(albumFolder);
                album = Unique(Path.Combine(albumFolder, Path.GetFileName(target)));
                File.Copy(target, album);
            }
            return Task.FromResult(new MediaFile(target, () => File.OpenRead(target), album ?? target));
        }

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            var source = Next();
            if (source == null)
            {
                return Task.FromResult<MediaFile>(null);
            }
            return Task.FromResult(new MediaFile(source, () => File.OpenRead(source), source));
        }

        private string Next()
        {
            lock (pictures)
            {
                return pictures.Count > 0 ? pictures.Dequeue() : null;
            }
        }

        private static string Unique(string path)
        {
            var dir = Path.GetDirectoryName(path);
            var name = Path.GetFileNameWithoutExtension(path);
            var ext = Path.GetExtension(path);
            var candidate = path;
            for (int i = 1; File.Exists(candidate); i++)
            {
                candidate = Path.Combine(dir, name + "_" + i + ext);
            }
            return candidate;
        }
    }
}
