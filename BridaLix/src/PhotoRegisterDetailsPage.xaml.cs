/*
 * Builds the page from XAML, then binds it to a view model given the page's navigation, a new
 * dialog service and the optional access and visit models.
 */
using BridaLix.Models;
using BridaLix.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhotoRegisterDetailsPage : ContentPage
    {
        /// <summary>
        /// Both models default to null, so callers may pass neither, either or both.
        /// </summary>
        public PhotoRegisterDetailsPage(AccesosModel accesos = null, VisitModel visit = null)
        {
            InitializeComponent();
            var dialogService = new DialogService();
            BindingContext = new PhotoRegisterDetailsPageViewModel(Navigation,dialogService,accesos, visit);           
        }
    }
}
