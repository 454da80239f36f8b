/*
 * Code-behind for a Xamarin.Forms view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoticeItemTemplate : ContentView
    {
        public NoticeItemTemplate()
        {
            // Loads the XAML-declared elements into this view.
            InitializeComponent();
        }
    }
}
