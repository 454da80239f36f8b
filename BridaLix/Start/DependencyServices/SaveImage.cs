using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BridaLix.DependencyServices;
using PhoneHost;

namespace BridaLix.Start
{
    /// <summary>Saves image bytes into the phone's pictures folder; list() rescans that folder as the gallery.</summary>
    public class SaveImage : ISaveImage
    {
        /// <summary>The pictures the gallery showed at the last scan.</summary>
        public static IReadOnlyList<string> Gallery { get; private set; } = new List<string>();

        public async Task Show(string name, byte[] image, string filePath)
        {
            var folder = PhoneFiles.Pictures(filePath ?? "");
            var fileName = Path.HasExtension(name) ? name : name + ".png";
            await File.WriteAllBytesAsync(Path.Combine(folder, fileName), image);
            await list();
        }

        public Task list()
        {
            Gallery = Directory.EnumerateFiles(Phone.Current.PicturesFolder, "*", SearchOption.AllDirectories).OrderBy(f => f).ToList();
            return Task.CompletedTask;
        }
    }
}
