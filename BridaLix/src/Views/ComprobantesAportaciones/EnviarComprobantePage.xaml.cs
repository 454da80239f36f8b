/*
 * A page that builds its view model from the given contribution data and discount flag, binds to
 * it, and reports the loaded image's size back to the view model.
 */
using System;
using System.Collections.Generic;
using BridaLix.Models;
using BridaLix.Services;
using BridaLix.ViewModels.ComprobantesAportaciones;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.ComprobantesAportaciones
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EnviarComprobantePage : ContentPage
	{
		DialogService dialogService;
		EnviarComprobanteViewModel view;

		public EnviarComprobantePage (List<PayContributionsModel> datosComprobante, bool discoount)
		{
			InitializeComponent ();

			dialogService = new DialogService ();
			// The page's own navigation and dialog service are handed to the view model.
			view = new EnviarComprobanteViewModel (this.Navigation, datosComprobante, dialogService, discoount);
			BindingContext = this.view;
		}

		void ImgOrigin_Success (object sender, FFImageLoading.Forms.CachedImageEvents.SuccessEventArgs e)
		{
			try {
				// Any exception here is swallowed.
				view.CambiarTamanioImagen (e.ImageInformation.OriginalWidth, e.ImageInformation.CurrentHeight);
			} catch (Exception) { }
		}
	}
}
