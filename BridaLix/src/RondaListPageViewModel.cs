/*
 * Loads the round history for this device. LoadData first makes sure App.DeviceLoginCode exists
 * and holds a code, then requests "Rondas/Historial/" plus that code. Depending on the response,
 * it shows the list, logs the user out, or raises the empty, no-connection or bad-request flag,
 * and it reports connection state to the config service along the way. Selecting a round opens
 * RondaDetailsPage through ItemSelectedCommand.
 */
using BridaLix.Data;
using BridaLix.Helpers;
using BridaLix.Models;
using BridaLix.Services;
using System;
using System.Collections.Generic;
using System.Net;
using System.Windows.Input;
using Xamarin.Forms;

namespace BridaLix
{
	public class RondaListPageViewModel : ObservableObject
	{
		private List<RondaHistorialModel> _rondaList;
		private bool _indicator;
		private bool _noconexion;
		private bool _showItems;
		private bool _showBadRequest;
		private bool _showEmptyState;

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

		public bool Indicator
		{
			get => _indicator;
			set
			{
				SetProperty(ref _indicator, value);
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

		public RondaHistorialModel RondaSelected { get; set; }

		public List<RondaHistorialModel> RondaList
		{
			get => _rondaList;
			set
			{
				SetProperty(ref _rondaList, value);
			}
		}
		public ICommand ReconectarCommand { set; get; }
		public ICommand ItemSelectedCommand { set; get; }
		public INavigation Navigation { get; set; }
		public IConfigService _ConfigService { set; get; }

		public RondaListPageViewModel(INavigation navigation, IConfigService configService)
		{
			Navigation = navigation;
			_ConfigService = configService;
			ShowItems = false;
			ShowBadRequest = false;
			ShowEmptyState = false;
			Indicator = false;

			ItemSelectedCommand = new Command(() =>
			{
				this.ItemSelected();
			});

			ReconectarCommand = new Command(() =>
			{
				this.Reconectar();
			});

			// The first load starts here. Noconexion is not set in the constructor, but LoadData
			// resets it before requesting.
			LoadData();
		}

		public void Reconectar()
		{
			LoadData();
		}

		public async void LoadData()
		{
			Noconexion = false;
			Indicator = true;
			ShowItems = false;
			ShowBadRequest = false;
			ShowEmptyState = false;

			// The request path needs a device code. A missing DeviceCode object is created, and an
			// existing one whose code is null or empty generates a new one.
			if (App.DeviceLoginCode != null)
			{
				if (App.DeviceLoginCode.deviceCode == string.Empty || App.DeviceLoginCode.deviceCode == null || App.DeviceLoginCode.deviceCode == "")
				{
					App.DeviceLoginCode.GenerarNuevoCode();
				}
			}
			else
			{
				App.DeviceLoginCode = new DeviceCode();
			}
			var service = new HttpHelper<RondinModel>();
			var rondaHistorial = await service.GetRestServiceDataAsync("Rondas/Historial/" + App.DeviceLoginCode.deviceCode);
			if (service.StatusServer.StatusCode == HttpStatusCode.OK)
			{
				// An OK response shows the list only when the server confirms the device login
				// code. Otherwise the user is logged out with an activity record naming this page
				// and call.
				if (rondaHistorial.DeviceState.deviceLoginCodeCorrecto == true)
				{
					RondaList = rondaHistorial.rondaHistory;
					ShowItems = true;
				}
				else
				{
					App.Logout.LogOut(Navigation, new LogActivityModel { Actividad = "Activity: Error logOut, AplicationPage: RondasListPage, Method: LoadData, ApiController: Rondas, ApiAction: Historial" });
				}
			}
			else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
			{
				// LoadData is the retry action and ErrorToken the failure callback. Indicator is
				// cleared afterwards either way.
				App.Logout.CheckToken(new Action(LoadData), new Action<int>(ErrorToken));
			}
			else if (service.StatusServer.StatusCode == HttpStatusCode.NoContent)
			{
				Noconexion = false;
				ShowEmptyState = true;
				// Connection state is reported as true here and for other HTTP errors, and as
				// false only for status 0. OK and Unauthorized responses leave it unchanged.
				_ConfigService.SetConectionState(true);
			}
			else
			{
				if ((int)service.StatusServer.StatusCode == 0)
				{
					Noconexion = true;
					_ConfigService.SetConectionState(false);
				}
				else
				{
					Noconexion = false;
					ShowBadRequest = true;
					_ConfigService.SetConectionState(true);
				}
			}

			Indicator = false;
		}

		/// <summary>
		/// State 1 shows no connection, 2 shows bad request, and anything else is ignored. The
		/// config service connection state is not updated here.
		/// </summary>
		public void ErrorToken(int state)
		{
			switch (state)
			{
				case 1:
					Noconexion = true;
					break;

				case 2:
					ShowBadRequest = true;
					break;

				default:
					break;
			}
		}

		public async void ItemSelected()
		{
			if (RondaSelected != null)
			{
				await Navigation.PushAsync(new RondaDetailsPage(RondaSelected));
			}
		}
	}
}
