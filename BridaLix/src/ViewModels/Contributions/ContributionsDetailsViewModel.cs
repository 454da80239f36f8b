/*
 * Loads a contribution-details record from the "V2/Aportaciones/Detalles" endpoint and reports the
 * outcome through four display flags. The constructor runs LoadData once, and ReconectarCommand
 * runs it again. Each run clears the result flags and sets IsLoading. The HTTP status from the
 * HttpHelper call then decides which single result flag becomes true. Every property raises change
 * notifications through SetProperty, so bound views follow each step.
 */
using System;
using System.Net;
using System.Windows.Input;
using BridaLix.Models;
using BridaLix.Services;
using Xamarin.Forms;

namespace BridaLix.ViewModels.Contributions
{
    public class ContributionsDetailsViewModel : ObservableObject
    {
        /// <summary>
        /// Holds the last response that came back with status OK. It is replaced only on OK, so a
        /// failed reload leaves earlier data in place.
        /// </summary>
        private AportacionesDetallesModel _aportaciones;

        public AportacionesDetallesModel Aportaciones
        {
            get
            {
                return _aportaciones;
            }

            set
            {
                SetProperty(ref _aportaciones, value, nameof(Aportaciones));
            }
        }

        private bool _isLoading;

        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }

            set
            {
                SetProperty(ref _isLoading, value, nameof(IsLoading));
            }
        }

        private bool _showBadRequest;

        public bool ShowBadRequest
        {
            get
            {
                return _showBadRequest;
            }

            set
            {
                SetProperty(ref _showBadRequest, value, nameof(ShowBadRequest));
            }
        }

        private bool _noconexion;

        public bool Noconexion
        {
            get
            {
                return _noconexion;
            }

            set
            {
                SetProperty(ref _noconexion, value, nameof(Noconexion));
            }
        }

        private bool _showData;

        public bool ShowData
        {
            get
            {
                return _showData;
            }

            set
            {
                SetProperty(ref _showData, value, nameof(ShowData));
            }
        }

        /// <summary>
        /// Runs LoadData again, with the same flag reset as the first load.
        /// </summary>
        public ICommand ReconectarCommand { get; set; }

        public ContributionsDetailsViewModel(INavigation navigation)
        {

            ReconectarCommand = new Command(() => { LoadData(); });
            LoadData();
        }

        /// <summary>
        /// It is async void so the constructor and the command can start it without awaiting.
        /// Errors are handled only by its own try block.
        /// </summary>
        private async void LoadData()
        {
            try
            {
                // Clearing every result flag first means a retry hides the previous data or error
                // panel while the request is in flight.
                IsLoading = true;
                Noconexion = false;
                ShowBadRequest = false;
                ShowData = false;
                var service = new HttpHelper<AportacionesDetallesModel>();
                AportacionesDetallesModel response =
                await service.GetRestServiceDataAsync("V2/Aportaciones/Detalles");

                // Only OK publishes the response and sets ShowData. Unauthorized, NoContent and
                // any other non-zero status all set ShowBadRequest. A status that casts to 0 sets
                // Noconexion instead.
                if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                {
                    Aportaciones = response;
                    ShowData = true;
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
                IsLoading = false;
            }
            catch
            {
            }
        }
    }
}
