/*
 * Shows a quiz's results by binding the page to a view model built from the passed quiz, this
 * page's navigation and a fresh configuration service.
 */
using BridaLix.Models;
using BridaLix.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuizFormResultPage : ContentPage
    {
        public QuizFormResultPage(QuizModel quizModel)
        {
            InitializeComponent();
            ConfigService _configService = new ConfigService();
            // Bindings declared in the XAML loaded above resolve against this view model.
            this.BindingContext = new QuizFormResultPageViewModel(quizModel, this.Navigation, _configService);
        }
    }
}
