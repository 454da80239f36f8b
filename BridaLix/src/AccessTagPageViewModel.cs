/*
 * Loads the list of RFID tags from the "tarjetasRFID" endpoint and exposes it with boolean flags
 * that a page binds to choose between the list, an empty state and a no-connection notice. The
 * constructor starts the load without waiting for it, so the flags change later through
 * SetProperty change notifications.
 */
using System.Collections.Generic;
using System.Net;
using BridaLix.Models;
using BridaLix.Services;

namespace BridaLix
{
    public class AccessTagPageViewModel: ObservableObject
    {
        public List<RfidModel> tagsList { get => _tagsList; set => SetProperty(ref _tagsList, value); }
        public bool Indicator { get => indicator; set => SetProperty(ref indicator, value); }
        public bool Noconexion { get => _noconexion; set => SetProperty(ref _noconexion, value); }
        public bool ShowItems { get => _showItems; set => SetProperty(ref _showItems, value); }
        public bool ShowEmptyState { get => _showEmptyState; set => SetProperty(ref _showEmptyState, value); }

        List<RfidModel> _tagsList;
        bool _showEmptyState;
        bool _showItems;
        bool _noconexion;
        bool indicator;

        public AccessTagPageViewModel()
        {
            ShowItems = false;
            Noconexion = false;
            LoadData();
        }

        /// <summary>
        /// Indicator stays true while the request runs. The status code picks the outcome: OK shows
        /// the returned list, a status of 0 is taken as no connection, and NoContent or any other
        /// code shows the empty state. tagsList is replaced only on OK.
        /// </summary>
        public async void LoadData()
        {
            var service = new HttpHelper<List<RfidModel>>();
            Indicator = true;
            var tarjetas = await service.GetRestServiceDataAsync("tarjetasRFID");

            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                tagsList = tarjetas;
                ShowItems = true;
            }

			else if (service.StatusServer.StatusCode == HttpStatusCode.NoContent)
            {
                ShowItems = false;
                ShowEmptyState = true;
            }
            else if(service.StatusServer.StatusCode == 0)
            {
                ShowItems = false;
                Noconexion = true;
                ShowEmptyState = false;
            }
            else
            {
                ShowItems = false;
                ShowEmptyState = true;
            }
            Indicator = false;
        }

		public async void LoadReport()
		{
			var service = new HttpHelper<TarjetasReportMode>();
			await service.GetRestServiceDataAsync("tarjetasRFID/Reporte");
		}


	}
}
