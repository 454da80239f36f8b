/*
 * Loads the current month's payments from "Pagos/CurrentMonth", reformats each amount as currency
 * and exposes the list as CurrentMonth. IsLoading is on while the request runs. Afterwards at most
 * one of ShowItems, NoEncontrados, Noconexion or ShowBadRequest is set from the HTTP status.
 * LoadDataMonths is public. It is also the retry behind ReconectarCommand and the reload handed to
 * App.Logout.CheckToken on an Unauthorized reply.
 */
using System.Net;
using System.Windows.Input;
using System.Collections.Generic;
using System;
using Xamarin.Forms;
using BridaLix.Services;
using BridaLix.Models;

namespace BridaLix.ViewModels.Pagos
{
    public class PagosDetailsCurrentMonthPageViewModel : ObservableObject
    {
        private List<PagosMesModel> _currentMonth;
        private bool _isLoading;
        private bool _noconexion;
        private bool _showBadRequest;
        private bool noEncontrados;
        private bool _showItems;

        public bool ShowItems
        {
            get => _showItems;
            set => SetProperty(ref _showItems, value);
        }

        public bool NoEncontrados
        {
            get => noEncontrados;
            set => SetProperty(ref noEncontrados, value);
        }

        public bool ShowBadRequest
        {
            get => _showBadRequest;
            set => SetProperty(ref _showBadRequest, value);
        }

        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        public bool Noconexion
        {
            get => _noconexion;
            set => SetProperty(ref _noconexion, value);
        }
        public List<PagosMesModel> CurrentMonth
        {
            get => _currentMonth;
            set => SetProperty(ref _currentMonth, value);
        }

        public INavigation Navigation { get; set; }
        public ICommand ReconectarCommand { get; set; }

        public PagosDetailsCurrentMonthPageViewModel(INavigation navigation) : base(false)
        {
            Navigation = navigation;
            Noconexion = false;
            NoEncontrados = false;
            ShowBadRequest = false;
            ShowItems = false;
            ReconectarCommand = new Command(() => Reconectar());
            // Not awaited, so the constructor returns at the request's await, and the list and
            // flags are set later.
            LoadDataMonths();
        }
        public void Reconectar()
        {
            LoadDataMonths();
        }
        public async void LoadDataMonths()
        {
            // Every flag is reset at the start of each load, so a retry hides whatever panel the
            // previous attempt left showing.
            IsLoading = true;
            Noconexion = false;
            NoEncontrados = false;
            ShowBadRequest = false;
            ShowItems = false;

            HttpHelper<List<PagosMesModel>> serviceMonths = new HttpHelper<List<PagosMesModel>>();
            List<PagosMesModel> Months = await serviceMonths.GetRestServiceDataAsync("Pagos/CurrentMonth");

            // Only the OK branch assigns CurrentMonth; every other status keeps the previous list.
            if (serviceMonths.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                // The received items are changed in place before the list is assigned, so the view
                // gets the list already formatted.
                foreach (var item in Months)
                {
                    // Drops the first character, taken to be a currency symbol, and formats the
                    // rest with the current culture; "$1500" becomes "$1,500.00" under en-US. A
                    // value that does not parse is left as it is.
                    if (!string.IsNullOrEmpty(item.Monto) && double.TryParse(item.Monto.Remove(0, 1), out double monto))
                    {
                        // C2 is the currency format with two decimals, using the current culture's
                        // symbol and separators.
                        item.Monto = string.Format("{0:C2}", monto);
                    }
                }

                CurrentMonth = Months;
                ShowItems = true;
            }
            else if (serviceMonths.StatusServer.StatusCode == HttpStatusCode.NoContent)
            {
                NoEncontrados = true;
            }
            else if (serviceMonths.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
            {
                // The method handed over is this same loader, so any call back into it clears the
                // flags and requests again.
                App.Logout.CheckToken(LoadDataMonths, ErrorToken);
            }
            else if (serviceMonths.StatusServer.StatusCode == 0)
            {
                Noconexion = true;
            }
            else
            {
                ShowBadRequest = true;
            }

            // Turned off for every status, including Unauthorized, without waiting for
            // CheckToken's callbacks.
            IsLoading = false;
        }

        /// <summary>
        /// State 1 shows the no-connection panel, state 2 shows the bad-request panel, and any
        /// other value changes nothing.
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
