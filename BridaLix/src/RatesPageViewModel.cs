/*
 * Backs a rates page. LoadData requests "Tarifas" over HTTP and, depending on the response code,
 * fills and shows RatesCardLIst or raises the empty, no-connection or bad-request flag, with
 * Indicador marking the load in progress. The constructor starts the first load itself, and
 * ReconectarCommand repeats it.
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
	public class RatesPageViewModel : ObservableObject
	{
		private List<RatesModel> _RatesCardLIst;
		private bool _noconexion;
		private bool _indicador;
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

		public bool Noconexion
		{
			get => _noconexion;
			set
			{
				SetProperty(ref _noconexion, value);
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

		public List<RatesModel> RatesCardLIst
		{
			get => _RatesCardLIst;
			set
			{
				SetProperty(ref _RatesCardLIst, value);
			}
		}

		public ICommand ReconectarCommand { set; get; }
		public IConfigService _ConfigService { set; get; }
		public INavigation Navigation { get; set; }

		public RatesPageViewModel(INavigation navigation, IConfigService configService)
		{
			_ConfigService = configService;

			Navigation = navigation;

			ReconectarCommand = new Command(() =>
			{
				this.Reconectar();
			});

			// The display flags are not set before this call, but LoadData resets all of them
			// before its first await.
			LoadData();
		}

		public void Reconectar()
		{
			LoadData();
		}

		public async void LoadData()
		{
			ShowItems = false;
			ShowBadRequest = false;
			ShowEmptyState = false;
			Noconexion = false;
			Indicador = true;
			var service = new HttpHelper<List<RatesModel>>();
			var rates = await service.GetRestServiceDataAsync("Tarifas");

			if (service.StatusServer.StatusCode == HttpStatusCode.OK)
			{
				RatesCardLIst = rates;
				ShowItems = true;
			}
			else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
			{
				// Hands over LoadData as the retry action and ErrorToken as the failure callback.
				// Indicador is cleared below either way.
				App.Logout.CheckToken(new Action(LoadData), new Action<int>(ErrorToken));
			}
			else if (service.StatusServer.StatusCode == HttpStatusCode.NoContent)
			{
				ShowEmptyState = true;
			}
			else
			{
				// Code 0 is read as no connection, and any other unhandled code, such as 500,
				// shows bad request.
				if ((int)service.StatusServer.StatusCode == 0)
				{
					Noconexion = true;
				}
				else
				{
					ShowBadRequest = true;
				}
			}
			Indicador = false;
		}

		/// <summary>
		/// State 1 sets Noconexion, 2 sets ShowBadRequest, and other values leave the flags as they
		/// are.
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
	}
}
