/*
 * Xamarin.Forms ContentView code-behind whose constructor only loads its XAML-defined layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    public partial class ComentItemTemplate : ContentView
    {
        public ComentItemTemplate()
        {
            InitializeComponent();
        }
    }
}
