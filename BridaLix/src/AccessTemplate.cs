/*
 * A XAML content view that gets its access model after construction, binds its display to it, and
 * passes remote-open cancellation on to that model.
 */
using BridaLix.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix {
    [XamlFilePath("Views/Home/Template/AccessTemplate.xaml")]
    public partial class AccessTemplate : ContentView {
        AccesosHomeModel _accesosHomeModel;
        public AccessTemplate() {
            InitializeComponent();
        }

        public void SetBindig(AccesosHomeModel accesosHome) {
            this._accesosHomeModel = accesosHome;
            BindingContext = _accesosHomeModel;
        }

        /// <summary>
        /// SetBindig must run first, because the field is only assigned there; before that it is
        /// null and this call would throw.
        /// </summary>
        public void CancelRemoteOpen() {
            _accesosHomeModel.CancelOpen();
        }
    }
}
