/*
 * Code-behind for a compiled XAML item view; its constructor only runs InitializeComponent to
 * build the controls from markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.Reservations.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReservationsSchedulePageItemTemplate : ContentView
    {
        public ReservationsSchedulePageItemTemplate()
        {
            InitializeComponent();
        }
    }
}
