/*
 * Represents an attached file and opens it in a FileViewerPage when its command runs.
 */
using BridaLix.ViewModels;
using BridaLix.Views.Notifications;
using SkiaSharp;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BridaLix.Models
{
    public class AttachedFilesModel : BaseModel
    {
        public AttachedFilesModel()
        {
            SelectedFileCommand = new Command(SelectedFile);
        }

        public string Name { get; set; }
        public string StoreName { get; set; }
        public string TypeFile { get; set; }
        public double Size { get; set; }
        public ICommand SelectedFileCommand { get; set; }
        public INavigation Navigation { get; set; }

        public async void SelectedFile()
        {
            // Nothing happens until Navigation is assigned. The page receives the stored name
            // first and the display name second.
            if (Navigation != null)
            {
                await Navigation.PushAsync(new FileViewerPage(this.StoreName, this.Name));
            }
        }
    }
}
