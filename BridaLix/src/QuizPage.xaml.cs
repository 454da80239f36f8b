/*
 * Wires the page to a view model made from its navigation and a new config service. Each time it
 * appears it clears the list selection and reloads data, and choosing a row opens the quiz form
 * page.
 */
using BridaLix.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuizPage : ContentPage
    {
        QuizPageViewModel viewModel;
        public QuizPage()
        {
            InitializeComponent();
            
            var configService = new ConfigService();
            viewModel = new QuizPageViewModel(Navigation, configService);
            BindingContext = viewModel;
        }

        async void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var listView = (ListView)sender;
            // Skips the null selection that the reset in OnAppearing produces.
            if (listView.SelectedItem != null)
            {
                var Bill = (Models.QuizModel)listView.SelectedItem;
                await viewModel.NavigateToQuizFormPage();
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Clearing the selection lets the same row be chosen again after returning.
            billList.SelectedItem = null;
            viewModel.LoadData();
        }
    }
}
