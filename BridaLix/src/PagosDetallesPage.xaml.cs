/*
 * Builds a XAML-defined page; the model-taking constructor binds it to a view model that receives
 * the model and this page's navigation.
 */
using BridaLix.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PagosDetallesPage : ContentPage
    {
        /// <summary>
        /// Leaves BindingContext unset, so XAML bindings have no data.
        /// </summary>
        public PagosDetallesPage()
        {
            InitializeComponent();
        }

        public PagosDetallesPage(PagosMesesV208Model model)
        {
            InitializeComponent();

            BindingContext = new ViewModels.Pagos.PagosDetallesPageViewModel(model, this.Navigation);
        }
    }
}
