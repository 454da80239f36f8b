/*
 * Copies the image, given as a path, web address or data: address, into the app's pictures folder
 * and opens the phone's share sheet on that copy, titled BridaLix.
 */
using System.Threading.Tasks;
using BridaLix.DependencyServices;
using Xamarin.Essentials;

namespace BridaLix.Start
{
    /// <summary>Hands a stored image to the phone's share sheet.</summary>
    public class EnviarImagen : IEnviarImagen
    {
        public async Task Show(string filePath)
        {
            var path = await PhoneFiles.Fetch(filePath, PhoneFiles.Pictures());
            await Share.RequestAsync(new ShareFileRequest { Title = "BridaLix", File = new ShareFile(path) });
        }
    }
}
