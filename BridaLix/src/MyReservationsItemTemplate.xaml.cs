/*
 * Code-behind for a compiled XAML content view that does nothing beyond loading its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyReservationsItemTemplate : ContentView
    {
        public MyReservationsItemTemplate()
        {
            // Builds the controls declared in the matching XAML; without this call the view stays
            // empty.
            InitializeComponent();
        } 
    }
}
