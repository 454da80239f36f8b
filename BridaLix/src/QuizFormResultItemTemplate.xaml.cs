/*
 * A result list cell whose layout is defined in XAML.
 */
using Xamarin.Forms;

namespace BridaLix
{
    public partial class QuizFormResultItemTemplate : ViewCell
    {
        public QuizFormResultItemTemplate()
        {
            // Builds the XAML-declared views, which exist only after this call.
            InitializeComponent();
        }
    }
}
