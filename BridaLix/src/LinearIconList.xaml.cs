/*
 * Page that loads its compiled XAML, then binds each new instance to its own LinearIconListView
 * object.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LinearIconList : ContentPage
    {
        public LinearIconList()
        {
            this.InitializeComponent();

            this.BindingContext = new LinearIconListView();
        }
    }
}
