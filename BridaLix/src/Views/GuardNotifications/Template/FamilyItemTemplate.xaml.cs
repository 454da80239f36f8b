/*
 * Code-behind for a XAML-defined Xamarin.Forms content view.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.GuardNotifications.Template
{
    public partial class FamilyItemTemplate : ContentView
    {
        public FamilyItemTemplate()
        {
            // Builds the view's children from its XAML markup.
            InitializeComponent();
        }


    }
}
