/*
 * Shows one round history entry through a view model given the entry and this page's navigation.
 */
using BridaLix.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    public partial class RondaDetailsPage : ContentPage
    {
        public RondaDetailsPage(RondaHistorialModel rondaHistorial)
        {
            // Loads the XAML-defined controls before the binding context is assigned.
            InitializeComponent();

            BindingContext = new RondaDetailsPageViewModel(Navigation, rondaHistorial);
        }
    }
}
