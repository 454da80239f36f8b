/*
 * Provides a back command that closes the current modal page through the injected navigation.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace BridaLix
{
    public class CallVoiceViewmodel
    {
        public ICommand BackCommand { get; set; }
        public INavigation Navigation { get; set; }

        public CallVoiceViewmodel(INavigation navigation)
        {
            Navigation = navigation;
            BackCommand = new Command(() =>
            {
                Back();
            });
        }

        /// <summary>
        /// Async void, so BackCommand returns before the pop finishes.
        /// </summary>
        public async void Back()
        {
            await Navigation.PopModalAsync();
        }

    }
}
