/*
 * A Xamarin.Forms view that displays one access model through data binding and passes a
 * cancel-open request on to that model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    public partial class AccessItem3Template : ContentView
    {
        Models.AccesosHomeModel _accesosHomeModel;
        
        public void SetBindig(Models.AccesosHomeModel accesosHome)
        {
            _accesosHomeModel = accesosHome;
            BindingContext = this._accesosHomeModel;
        }

        public void CancelRemoteOpen()
        {
            // SetBindig must run first, since it is the only place the model field is set.
            _accesosHomeModel.CancelOpen();
        }
    }
}
