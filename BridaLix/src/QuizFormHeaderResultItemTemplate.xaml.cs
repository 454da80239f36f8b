/*
 * Code-behind of a list cell template; its constructor only loads the compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuizFormHeaderResultItemTemplate : ViewCell
    {
        public QuizFormHeaderResultItemTemplate()
        {
            InitializeComponent();
        }
    }
}
