/*
 * Code-behind for a reusable Xamarin.Forms view whose content comes from its compiled XAML.
 */
using System.Xml.Serialization;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.Ronda.Template
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScheduleListItemTemplate : ContentView
    {
        public ScheduleListItemTemplate()
        {
            // Builds the XAML-defined content; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
