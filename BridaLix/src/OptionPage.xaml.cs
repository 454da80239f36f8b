/*
 * Builds a list view lazily: the host calls OnAppearingView on each appearance, which loads the
 * XAML once and then binds a new options view model every time. Tapping an entry records it and
 * navigates to it.
 */
using BridaLix.Models;
using BridaLix.Services;
using System;
using Xamarin.Essentials;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OptionPage : ContentView
	{
		bool IsInit;

		bool _processingSelection = false;

		SectionService Section;
		public OptionPage()
		{
			IsInit = false;
		}

		public void OnAppearingView()
		{

			if (!IsInit)
			{
				InitializeComponent();
				IsInit = true;
				Section = new SectionService();
			}
			var service = new ConfigService();
			this.BindingContext = new OptionsViewModel(service);

		}
		private async void OnItemTapped(object sender, ItemTappedEventArgs arg)
		{
			// Ignores taps that arrive while an earlier navigation is still being awaited.
			if (_processingSelection) { return; }
			_processingSelection = true;
			try
			{
				var listview = (ListView)sender;
				if (listview.SelectedItem != null)
				{
					var item = (MenuModel)listview.SelectedItem;
					SampleCoordinator.SelectedSample = item;
					await item.NavigateToSample(Navigation);
					// Clearing the selection lets the same entry be tapped again later.
					this.lstOptions.SelectedItem = null;
				}
			}
			finally
			{
				_processingSelection = false;
			}
		}
	}
}
