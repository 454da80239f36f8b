/*
 * Fetches the member's current contribution summary and adds display labels and visibility flags
 * before the view binds to it. LoadData calls the "V2/Aportaciones" endpoint. On success the
 * result goes through AgregarEstados, which turns the sign of each total into a Spanish status
 * text. It also decides whether the extra-totals section is shown and how tall it is. An
 * Unauthorized response is handed to App.Logout.CheckToken, with LoadData as the retry and
 * ErrorToken as the failure callback. Commands open the details and history pages, or reload.
 */
using BridaLix.Models;
using BridaLix.Services;
using System;
using System.Net;
using System.Windows.Input;
using BridaLix.Views.Contributions;
using Xamarin.Forms;

namespace BridaLix.ViewModels.Contributions
{
    public class ContributionsViewModel : ObservableObject
    {
        AportacionesDetallesModel _aportaciones;
        public AportacionesDetallesModel Aportaciones
        { get { return _aportaciones; } set { SetProperty(ref _aportaciones, value); } }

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

        bool _showFuture;
        public bool ShowFuture
        { get { return _showFuture; } set => SetProperty(ref _showFuture, value); }

        bool _showAditional;
        public bool ShowAditional
        { get { return _showAditional; } set => SetProperty(ref _showAditional, value); }

        bool _showAditionalFuture;
        public bool ShowAditionalFuture
        { get { return _showAditionalFuture; } set => SetProperty(ref _showAditionalFuture, value); }

        bool _showOtherlabel;
        public bool ShowOtherlabel
        { get { return _showOtherlabel; } set => SetProperty(ref _showOtherlabel, value); }

        /// <summary>
        /// Height of the other-payments section: 110 when any additional or future total is
        /// nonzero, otherwise 0.
        /// </summary>
        int _heightOtherPays;
        public INavigation Navigation { get; set; }
        public ICommand ReconectarCommand { get; set; }
        public ICommand DetallesCommand { get; set; }
        public ICommand HistorialCommand { get; set; }

        public int HeightOtherPays
        { get => _heightOtherPays; set => SetProperty(ref _heightOtherPays, value); }

        public ContributionsViewModel(INavigation navigation) : base()
        {
            Navigation = navigation;
            ReconectarCommand = new Command(() => { Reconectar(); });
            DetallesCommand = new Command(() => { Navigation.PushAsync(new ContributionsDetailsPage()); });
            HistorialCommand = new Command(() => { Navigation.PushAsync(new ContributionsHistorialPage()); });
            LoadData();
        }

        async void LoadData()
        {
            try
            {
                IsLoading = true;
                Noconexion = false;
                ShowBadRequest = false;
                ShowData = false;                

                var service = new HttpHelper<AportacionesDetallesModel>();
                var dato = await service.GetRestServiceDataAsync("V2/Aportaciones");
                if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                {
                    Aportaciones = AgregarEstados(dato);
                    ShowData = true;
                }
                else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // LoadData is passed as the callback to run again, and ErrorToken receives a
                    // failure code if the token check does not succeed.
                    App.Logout.CheckToken(LoadData, ErrorToken);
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
            catch (Exception)
            { }
        }
        /// <summary>
        /// Code 1 shows the no-connection view and code 2 shows the error view. Any other value
        /// changes nothing.
        /// </summary>
        public void ErrorToken(int state)
        {
            switch (state)
            {
                case 1: Noconexion = true; break;
                case 2: ShowBadRequest = true; break;
            }
        }

        public void Reconectar()
        {
            LoadData();            
        }

        /// <summary>
        /// Fills the label and visibility fields of the downloaded model itself and returns that
        /// same object. It also sets this view model's section flags.
        /// </summary>
        AportacionesDetallesModel AgregarEstados(AportacionesDetallesModel aportacionesDatos)
        {
            // The agreement note is shown only when there is an agreement and the note is not
            // null.
            if (aportacionesDatos.Convenio && aportacionesDatos.NotaConvenio != null)
            { aportacionesDatos.MostrarNotaConvenio = true; }
            
            // A positive balance is labelled as credit, a negative one as debt, and zero as no
            // debt. The main total always gets a label, while the three other totals are hidden
            // when zero.
            if (aportacionesDatos.Total > 0)
            { aportacionesDatos.EstadoTotal = "Saldo a Favor"; }
            else if (aportacionesDatos.Total < 0)
            { aportacionesDatos.EstadoTotal = "Adeudo"; }
            else { aportacionesDatos.EstadoTotal = "Sin Adeudo"; }

            if (aportacionesDatos.TotalAdicional > 0)
            {
                aportacionesDatos.MostrarTotalAdicional = true;
                aportacionesDatos.EstadoTotalAdicional = "Saldo a Favor Adicional";
            }
            else if (aportacionesDatos.TotalAdicional < 0)
            {
                aportacionesDatos.MostrarTotalAdicional = true;
                aportacionesDatos.EstadoTotalAdicional = "Adeudo Adicional";
            }
            else { aportacionesDatos.MostrarTotalAdicional = false; }

            if (aportacionesDatos.TotalFuturo > 0)
            {
                aportacionesDatos.MostrarTotalFuturo = true;
                aportacionesDatos.EstadoTotalFuturo = "Saldo a Favor Futuro";
            }
            else if (aportacionesDatos.TotalFuturo < 0)
            {
                aportacionesDatos.MostrarTotalFuturo = true;
                aportacionesDatos.EstadoTotalFuturo = "Adeudo Futuro";
            }
            else { aportacionesDatos.MostrarTotalFuturo = false; }

            if (aportacionesDatos.TotalAdicionalFuturo > 0)
            {
                aportacionesDatos.MostrarTotalAdicionalFuturo = true;
                aportacionesDatos.EstadoTotalAdicionalFuturo = "Saldo a Favor Adicional Futuro";
            }
            else if (aportacionesDatos.TotalAdicionalFuturo < 0)
            {
                aportacionesDatos.MostrarTotalAdicionalFuturo = true;
                aportacionesDatos.EstadoTotalAdicionalFuturo = "Adeudo Adicional Futuro";
            }
            else { aportacionesDatos.MostrarTotalAdicionalFuturo = false; }

            // Each section flag is true exactly when its total is nonzero, matching the Mostrar
            // flags set above.
            ShowAditional = aportacionesDatos.TotalAdicional != 0 ? true : false;
            ShowFuture = aportacionesDatos.TotalFuturo != 0 ? true : false;
            ShowAditionalFuture = aportacionesDatos.TotalAdicionalFuturo != 0 ? true : false;

            // One shared header and height cover all three extra sections, so showing any one of
            // them reveals the whole block.
            if(ShowAditional || ShowFuture || ShowAditionalFuture)
            {
                ShowOtherlabel = true;
                HeightOtherPays = 110;
            }
            else
            {
                ShowOtherlabel = false;
                HeightOtherPays = 0;
            }

            return aportacionesDatos;
        }
    }
}
