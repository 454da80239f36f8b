/*
 * Xamarin.Forms view whose layout is loaded from its paired XAML.
 */
using Xamarin.Forms;

namespace BridaLix.Views.Ronda.Template
{
    public partial class RondasItemTemplate : ContentView
    {
        public RondasItemTemplate()
        {
            // Builds the controls declared in XAML; needed before any use.
            InitializeComponent();
        }
    }
}
