/*
 * Loads the "reglamento/Listado" list over HTTP, gives a default name to unnamed entries, and uses
 * the response code to choose among the list, empty, no-connection and bad-request panels. A
 * selected entry is opened in a ReglamentoPage through NavigateToRegulationCommand.
 */
using BridaLix.Models;
using BridaLix.Services;
using System;
using System.Collections.Generic;
using System.Net;
using System.Windows.Input;
using Xamarin.Forms;

namespace BridaLix
{
	/// <summary>
	/// View model for the regulation list; ReconectarCommand reloads it after a failed load.
	/// </summary>
	public class RegulationListPageViewModel : ObservableObject
	{
		private bool _indicador;
		private bool _noconexion;
		private bool _showItems;
		private bool _showBadRequest;
		private bool _showEmptyState;
		private List<ReglamentoModel> _regulationList;

		public bool ShowEmptyState
		{
			get => _showEmptyState;
			set
			{
				SetProperty(ref _showEmptyState, value);
			}
		}

		public bool ShowItems
		{
			get => _showItems;
			set
			{
				SetProperty(ref _showItems, value);
			}
		}

		public bool ShowBadRequest
		{
			get => _showBadRequest;
			set
			{
				SetProperty(ref _showBadRequest, value);
			}
		}

		public bool Indicador
		{
			get => _indicador;
			set
			{
				SetProperty(ref _indicador, value);
			}
		}

		public bool Noconexion
		{
			get => _noconexion;
			set
			{
				SetProperty(ref _noconexion, value);
			}
		}

		public ReglamentoModel RegulationSelected { get; set; }
		public List<ReglamentoModel> RegulationList
		{
			get => _regulationList;
			set
			{
				SetProperty(ref _regulationList, value);
			}
		}
		public ICommand ReconectarCommand { set; get; }
		public ICommand NavigateToRegulationCommand { set; get; }
		public INavigation Navigation { get; set; }

		public RegulationListPageViewModel(INavigation navigation)
		{
			Navigation = navigation;

			NavigateToRegulationCommand = new Command(() =>
			{
				this.NavigateToRegulationViewer();
			});
			ReconectarCommand = new Command(() => LoadData());

			LoadData();
		}

		public async void LoadData()
		{
			// All flags are reset and Indicador is raised before the request, so a reload starts
			// from a blank state.
			Noconexion = false;
			Indicador = true;
			ShowItems = false;
			ShowBadRequest = false;
			ShowEmptyState = false;
			var service = new HttpHelper<List<ReglamentoModel>>();
			var regulationList = await service.GetRestServiceDataAsync("reglamento/Listado");
			if (service.StatusServer.StatusCode == HttpStatusCode.OK)
			{
				ShowItems = true;
				foreach (var item in regulationList)
				{
					// Entries whose Nombre is null or empty are renamed "Reglamento general"
					// before the list is assigned, so no published entry has a blank name.
					if (item.Nombre == null || item.Nombre == "")
					{
						item.Nombre = "Reglamento general";
						continue;
					}
				}
				RegulationList = regulationList;
			}
			else
			{
				// An Unauthorized response sets no flag here, so once Indicador drops, every panel
				// stays hidden.
				if (service.StatusServer.StatusCode != HttpStatusCode.Unauthorized)
				{
					if (service.StatusServer.StatusCode == HttpStatusCode.NoContent)
					{
						ShowEmptyState = true;
					}
					else
					{
						// Status code 0 means no connection, and any other code shows bad request.
						if ((int)service.StatusServer.StatusCode == 0)
						{
							Noconexion = true;
						}
						else
						{
							ShowBadRequest = true;
						}
					}
				}
			}
			Indicador = false;
		}

		public async void NavigateToRegulationViewer()
		{
			// Does nothing when no entry is selected. The false argument is passed unchanged to
			// ReglamentoPage.
			if (RegulationSelected != null)
			{
				await Navigation.PushAsync(new ReglamentoPage(RegulationSelected, false));
			}
        }
    }
}
