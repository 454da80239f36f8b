/*
 * Shows the contribution history for one year at a time and lets the user pick another year from
 * an action sheet built from the years the server returns. LoadData stores the last year it loaded
 * successfully in _tempAnio. It skips a request for that same year, or for any year of 2018 or
 * earlier. Recargar resets that marker so the current year can be fetched again. A year change can
 * arrive from the action sheet or from the page via the "CambioAnio" message.
 */
using BridaLix.Models;
using BridaLix.Services;
using BridaLix.Views.Contributions;
using System;
using System.Collections.Generic;
using System.Net;
using System.Windows.Input;
using Xamarin.Forms;

namespace BridaLix.ViewModels.Contributions
{
    public class ContributionsHistorialViewModel : ObservableObject
    {
        AportacionesDetallesModel _aportaciones;
        public AportacionesDetallesModel Aportaciones
        { get { return _aportaciones; } set { SetProperty(ref _aportaciones, value); } }

		string _selectPeriodString;
		public string SelectPeriodString
		{ get { return _selectPeriodString; } set { SetProperty(ref _selectPeriodString, value); } }		

        bool _isLoading;
        public bool IsLoading
        { get { return _isLoading; } set => SetProperty(ref _isLoading, value); }

        bool _showBadRequest;
        public bool ShowBadRequest
        { get { return _showBadRequest; } set => SetProperty(ref _showBadRequest, value); }

        bool _noconexion;
        public bool Noconexion
        { get { return _noconexion; } set => SetProperty(ref _noconexion, value); }

        bool _showData;
        public bool ShowData
        { get { return _showData; } set => SetProperty(ref _showData, value); }

        public ICommand PeriodTapCommand { get; set; }
        public ICommand ReconectarCommand { get; set; }
        public INavigation Navigation { get; set; }
		/// <summary>
		/// Last year loaded successfully. It starts at 0, so the first call for the current year
		/// passes the guard in LoadData.
		/// </summary>
		int _tempAnio;
		/// <summary>
		/// Year labels offered by PeriodTap's action sheet. SetUpPeriod refills it after each
		/// successful load.
		/// </summary>
		public string[] _periodList;
		

        public IDialogService Dialog { get; set; }
        public ContributionsHistorialViewModel(INavigation navigation, IDialogService dialog) : base()
        {
            Navigation = navigation;
            ReconectarCommand = new Command(() => { Recargar(); });            
			PeriodTapCommand = new Command(PeriodTap);
            Dialog = dialog;
			LoadData(DateTime.Today.Year);
			MessagingCenter.Subscribe<ContributionsHistorialPage, string>(this, "CambioAnio", (sender, arg) => {
				int year = DateTime.Today.Year;
				// If parsing fails, int.TryParse sets year to 0, so LoadData then ignores the call
				// because of its year guard.
				int.TryParse(arg, out year);
				LoadData(year);
			});
        }
        
        async void LoadData(int anio)
        {
            try
            {
				// A repeated request for the loaded year, or a year of 2018 or earlier, makes no
				// request. The finally block still clears IsLoading.
				if (_tempAnio != anio && anio > 2018)
				{
					IsLoading = true;                                        
					Noconexion = false;
					ShowBadRequest = false;
					ShowData = false;

					var service = new HttpHelper<AportacionesDetallesModel>();
					var dato = await service.GetRestServiceDataAsync("V2/Aportaciones/Historial/" + anio.ToString());
					if (service.StatusServer.StatusCode == HttpStatusCode.OK)
					{
						Aportaciones = dato;
						ShowData = true;
						// The year is recorded only on success, so a failed load can be retried
						// for the same year.
						_tempAnio = anio;
						SelectPeriodString = anio.ToString();
						SetUpPeriod(Aportaciones.ListaAnios);
					}
					else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
					{
						ShowBadRequest = true;
					}
					else if (service.StatusServer.StatusCode == HttpStatusCode.NoContent)
					{
						ShowBadRequest = true;
					}
					else if ((int)service.StatusServer.StatusCode == 0)
					{
						Noconexion = true;
					}
					else
					{
						ShowBadRequest = true;
					}
				}
			}
            catch
            { IsLoading = false; }
			finally
			{
				IsLoading = false;
			}
		}

		void Recargar()
		{
			// Any value other than the current year would let the guard pass; 1 is used here to
			// force a reload.
			_tempAnio = 1;
			LoadData(DateTime.Today.Year);
		}

		public async void PeriodTap()
		{
			var choice = await Dialog.ShowActionSheet("Seleccionar año", "Cancelar",null, _periodList);
			// Cancelling or dismissing the sheet gives "Cancelar" or an empty string; any other
			// choice comes from _periodList, so it parses as a year.
			if(choice != "" && choice != "Cancelar")
			{
				LoadData(int.Parse(choice));
            }
		}

		void SetUpPeriod(List<int> años)
		{
            _periodList = new string[años.Count];
            for (int i=0; i<años.Count;i++)
			{
				_periodList[i] = años[i].ToString();
			}
		}
	}
}
