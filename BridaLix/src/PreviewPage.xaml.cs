using BridaLix.ViewModels.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    /// <summary>
    /// Full-screen preview of one image (an address or a file path), pushed modally.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreviewPage : ContentPage
    {
        public string Imagen { get; }

        public PreviewPage(string imagen)
        {
            Imagen = imagen;
            InitializeComponent();
            BindingContext = new PreviewPageViewModel(Navigation);
        }
    }
}
