/*
 * Resource dictionary whose entries come from its paired XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    public partial class MyAppTheme : ResourceDictionary
    {
        public MyAppTheme()
        {
            // Loads those XAML-defined resources into this dictionary.
            InitializeComponent();
        }
    }
}
