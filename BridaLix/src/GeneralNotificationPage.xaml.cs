using BridaLix.Models;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using BridaLix.Services;
using Microsoft.AspNetCore.SignalR.Client;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Transformations;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeneralNotificationPage : ContentView
    {
        #region INICIALIZAR
        // Metodo principal.
        public GeneralNotificationPage()
        {
            InitializeComponent();
        }
        /// <summary>
        /// ContentView has no appearing event of its own, so this runs only when the containing
        /// page calls it.
        /// </summary>
        public void OnAppearingView()
        {
            DialogService dialogService = new DialogService();
            // A new view model is built on every call, replacing the one from the previous
            // appearance.
            this.BindingContext = new GeneralNotificationPageViewModel(this.Navigation, dialogService);  
            //Al enimar la pantalla se pasa el elemento selecionado a null para evitar que al aparecer venga seleccionado el mismo elemento 
            //incluso si ya se ha visto anteriormente
            lstNotifyList.SelectedItem = null;
        }
        #endregion


    }


}
