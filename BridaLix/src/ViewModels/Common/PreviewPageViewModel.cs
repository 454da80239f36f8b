/*
 * Backs the image preview modal; its only command pops the top modal page from the navigation
 * stack passed to the constructor.
 */
using System;
using Xamarin.Forms;

namespace BridaLix.ViewModels.Common
{
    public class PreviewPageViewModel : ObservableObject
    {
        #region Comando
        public Command CloseImagePreviewCommand { get; set; }
        #endregion
        #region constructor
        public PreviewPageViewModel(INavigation navigation) : base(false)
        {
            CloseImagePreviewCommand = new Command(() => { ClosePreview(navigation); });
        }


        #endregion

        #region metodos
        /// <summary>
        /// This is async void with no catch, so a failure in PopModalAsync is not reported back to
        /// the command.
        /// </summary>
        public async void ClosePreview(INavigation navigation)
        {
            await navigation.PopModalAsync();
        }

        #endregion

    }
}
