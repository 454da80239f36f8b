/*
 * Code-behind for a ViewCell, a list or table cell, whose compiled XAML layout the constructor
 * builds.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuizFormHeaderItemTemplate : ViewCell
    {
        public QuizFormHeaderItemTemplate()
        {
            InitializeComponent();
        }
    }
}
