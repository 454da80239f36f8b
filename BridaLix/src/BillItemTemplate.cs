/*
 * Reusable Xamarin.Forms content view whose layout is built from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BillItemTemplate : ContentView
    {
        public BillItemTemplate()
        {
            InitializeComponent();
        }
    }
}
