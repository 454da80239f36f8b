using System.Threading.Tasks;
using BridaLix.DependencyServices;
using Xamarin.Essentials;

namespace BridaLix.Start
{
    /// <summary>Shares an image (path, web address or data: address) with a title through the phone's share sheet.</summary>
    public class ShareRender : IShareRender
    {
        public async Task Show(string title, string message, string filePath)
        {
            var path = await PhoneFiles.Fetch(filePath, PhoneFiles.Pictures());
            await Share.RequestAsync(new ShareFileRequest { Title = title, File = new ShareFile(path) });
        }
    }
}
