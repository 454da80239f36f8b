/*
 * Shows the given gallery list through a view model that also receives this page's navigation.
 */
using System.Collections.Generic;
using BridaLix.Models;
using Xamarin.Forms;

namespace BridaLix
{
	public partial class PreviewGalleryPage : ContentPage {
		public PreviewGalleryPage (List<GalleryModel> gallery) 
		{
			InitializeComponent ();
			BindingContext = new PreviewGalleryPageViewModel (Navigation, gallery);
		}
	}
}
