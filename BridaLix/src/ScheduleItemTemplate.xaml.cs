/*
 * Code-behind for a Xamarin.Forms view whose layout comes from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using UXDivers.Grial;
using Xamarin.Essentials;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScheduleItemTemplate : ContentView
    {
        public ScheduleItemTemplate()
        {
            // Builds the XAML-declared elements; named elements stay null until this call returns.
            InitializeComponent();
        }
    }
}
