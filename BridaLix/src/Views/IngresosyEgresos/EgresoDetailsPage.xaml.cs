/*
 * Builds a compiled-XAML page that displays one egreso record through an
 * EgresoDetailsPageViewModel given the record and this page's Navigation.
 */
using BridaLix.Models;
using BridaLix.ViewModels.IngresosyEgresos;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.IngresosyEgresos
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EgresoDetailsPage : ContentPage
    {
        /// <summary>
        /// This constructor leaves BindingContext unset, so the page's bindings have no source.
        /// </summary>
        public EgresoDetailsPage()
        {
            InitializeComponent();
        }

        public EgresoDetailsPage(IngresoEgresoDetallesModel egreso)
        {
            InitializeComponent();

            BindingContext = new EgresoDetailsPageViewModel(egreso, Navigation);
        }
    }
}
