/*
 * Turns an image source into a file inside a target folder. A data: address is decoded from
 * base64, an http or https address is downloaded with one shared HttpClient, and an existing file
 * is copied. Anything else throws FileNotFoundException. Pictures builds and creates the app's
 * folder under the phone's pictures folder, and callers pass that folder to Fetch as the target.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using PhoneHost;

namespace BridaLix.Start
{
    /// <summary>Brings an image given by path, web address or data: address into a file on the phone.</summary>
    internal static class PhoneFiles
    {
        private static readonly HttpClient http = new HttpClient();

        public static async Task<string> Fetch(string source, string folder, string name = null)
        {
            if (string.IsNullOrWhiteSpace(source))
            {
                throw new ArgumentException("No image given.", nameof(source));
            }
            Directory.CreateDirectory(folder);
            byte[] bytes;
            string extension = ".png";
            if (source.StartsWith("data:", StringComparison.OrdinalIgnoreCase))
            {
                var comma = source.IndexOf(',');
                // The header is the text between "data:" and the first comma, for example
                // "image/jpeg;base64". The payload after the comma must be plain base64.
                var header = source.Substring(5, comma - 5);
                bytes = Convert.FromBase64String(source.Substring(comma + 1));
                // Only a header containing "jpeg" gives .jpg. Every other type, such as gif or
                // webp, is saved with .png.
                extension = header.Contains("jpeg") ? ".jpg" : ".png";
            }
            else if (Uri.TryCreate(source, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                bytes = await http.GetByteArrayAsync(uri);
                var fromUrl = Path.GetExtension(uri.AbsolutePath);
                if (!string.IsNullOrEmpty(fromUrl))
                {
                    extension = fromUrl;
                }
            }
            else if (File.Exists(source))
            {
                // A file already in the target folder is returned as it is, without a copy, unless
                // a new name was asked for.
                if (Path.GetFullPath(Path.GetDirectoryName(source)) == Path.GetFullPath(folder) && name == null)
                {
                    return source;
                }
                bytes = await File.ReadAllBytesAsync(source);
                extension = Path.GetExtension(source);
            }
            else
            {
                throw new FileNotFoundException("No image at " + source, source);
            }
            // Without a name, the file is called IMG_ followed by the local date and time down to
            // milliseconds.
            var path = Path.Combine(folder, (name ?? "IMG_" + DateTime.Now.ToString("yyyyMMdd_HHmmssfff")) + extension);
            await File.WriteAllBytesAsync(path, bytes);
            return path;
        }

        public static string Pictures(string subFolder = "Bridalix")
        {
            var folder = Path.Combine(Phone.Current.PicturesFolder, subFolder.Trim('/', '\\'));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
