/*
 * Creates the quiz form page and binds it to a view model built from the given quiz, the page's
 * own navigation, and new config and dialog services.
 */
using BridaLix.Models;
using BridaLix.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuizFormPage : ContentPage
    {
        public QuizFormPage(QuizModel quizModel)
        {
            InitializeComponent();
            // Each page instance gets its own new service objects rather than shared ones.
            ConfigService configService = new ConfigService();
            DialogService dialogService = new DialogService();

            BindingContext = new QuizFormPageViewModel(
                 quizModel
                , Navigation
                , configService
                , dialogService);
        }
    }
}
