/*
 * Code-behind for a ContentView whose layout is compiled XAML, built in its constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuizAnswerItemTemplate : ContentView
    {
        public QuizAnswerItemTemplate()
        {
            InitializeComponent();
        }
    }
}
