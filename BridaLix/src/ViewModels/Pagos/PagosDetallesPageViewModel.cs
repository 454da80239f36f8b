/*
 * Shows the payment details of one month chosen elsewhere. The constructor receives a
 * PagosMesesV208Model and keeps it as Saldo, and LoadData requests
 * "Pagos/Mes/Detalles/{Saldo.Id}". Each item's amount is reformatted as currency before the list
 * is stored in Mes. The display flags follow the other payment pages, with Indicador as the
 * spinner and NoEncontrados for an empty reply. The whole load sits in a try whose catch does
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using BridaLix.Models;
using BridaLix.Resx;
using BridaLix.Services;
using Xamarin.Forms;
using System.Net;

namespace BridaLix.ViewModels.Pagos
{
    public class PagosDetallesPageViewModel : ObservableObject
    {
        private bool _noEncontrados;
        private bool _indicador;
        private bool _noconexion;
        private PagosMesesV208Model _saldo;
        private List<PagosMesModel> _mes;
        private bool _showItems;
        private bool _showBadRequest;

        public bool ShowBadRequest
        {
            get => _showBadRequest;
            set => SetProperty(ref _showBadRequest, value);
        }

        public bool ShowItems
        {
            get => _showItems;
            set => SetProperty(ref _showItems, value);
        }

        public bool Noconexion
        {
            get => _noconexion;
            set => SetProperty(ref _noconexion, value);
        }

        public bool Indicador
        {
            get => _indicador;
            set => SetProperty(ref _indicador, value);
        }

        public bool NoEncontrados
        {
            get => _noEncontrados;
            set => SetProperty(ref _noEncontrados, value);
        }

        public PagosMesesV208Model Saldo
        {
            get => _saldo;
            set => SetProperty(ref _saldo, value);
        }

        public List<PagosMesModel> Mes
        {
            get => _mes;
            set => SetProperty(ref _mes, value);
        }

        public INavigation Navigation { get; set; }
        public ICommand ReconectarCommand { get; set; }

        public PagosDetallesPageViewModel(PagosMesesV208Model payMonth, INavigation navigation) : base(false)
        {
            Navigation = navigation;
            Noconexion = false;
            // LoadData sets ShowItems back to false before it requests, so this value lasts only
            // until the load begins.
            ShowItems = true;
            // Saldo is read by every load, including retries through ReconectarCommand.
            Saldo = payMonth;
            ReconectarCommand = new Command(() => Reconectar());

            LoadData();
        }

        public void Reconectar()
        {
            LoadData();
        }

        async void LoadData()
        {
            try
            {
                Indicador = true;
                NoEncontrados = false;
                ShowItems = false;
                Noconexion = false;
                // Mes is cleared so a retry does not show the previous rows while the new request
                // is running.
                Mes = null;
                ShowBadRequest = false;
                // With an Id of 0 no request is made. Every result flag stays false and only the
                // spinner is turned off, leaving an empty page.
                if (Saldo.Id != 0)
                {
                    HttpHelper<List<PagosMesModel>> servicePagos = new HttpHelper<List<PagosMesModel>>();
                    // The id is appended to the path; an Id of 42 requests
                    // "Pagos/Mes/Detalles/42".
                    var Pagos = await servicePagos.GetRestServiceDataAsync("Pagos/Mes/Detalles/" + Saldo.Id.ToString());

                    if (servicePagos.StatusServer.StatusCode == HttpStatusCode.OK)
                    {
                        foreach (var item in Pagos)
                        {
                            item.Monto = !string.IsNullOrEmpty(item.Monto) ? string.Format("{0:C2}", Convert.ToDouble(item.Monto.Remove(0, 1))) : item.Monto;
                        }
                        Mes = Pagos;

                        ShowItems = true;
                    }
                    else if (servicePagos.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        // This loader and ErrorToken are handed over as callbacks; no flag is set
                        // on this branch.
                        App.Logout.CheckToken(LoadData, ErrorToken);
                    }
                    else if (servicePagos.StatusServer.StatusCode == HttpStatusCode.NoContent)
                    {
                        NoEncontrados = true;
                    }
                    else if (servicePagos.StatusServer.StatusCode == 0)
                    {
                        Noconexion = true;
                    }
                    else
                    {
                        ShowBadRequest = true;
                    }
                }

                // Reached only when nothing above threw.
                Indicador = false;
            }
            catch
            {

            }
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
