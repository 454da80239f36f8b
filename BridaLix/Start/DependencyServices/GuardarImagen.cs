using System.Threading.Tasks;
using BridaLix.DependencyServices;
using Xamarin.Forms;

namespace BridaLix.Start
{
    /// <summary>Saves the image at a path or address into the phone's pictures folder and tells the app where it is ("ImagenPath").</summary>
    public class GuardarImagen : IGuardarImagen
    {
        public async Task Show(string filePath)
        {
            var path = await PhoneFiles.Fetch(filePath, PhoneFiles.Pictures());
            Device.BeginInvokeOnMainThread(() => MessagingCenter.Send<IGuardarImagen, string>(this, "ImagenPath", path));
        }
    }
}
