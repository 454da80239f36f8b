/*
 * Loads the user's contribution receipts from "V2/comprobantes-aportaciones" and splits them into
 * reviewed and pending lists for binding. It also sets the view flags for loading, no connection,
 * bad request and empty lists. MessagingCenter ties it to other code: a "RecargarComprobantes"
 * message from either send view model reloads the lists, and a "DeleteBill" message from a pending
 * item asks for confirmation and deletes that receipt. Each HTTP result is branched on the same
 * way: OK, Unauthorized (token check with LoadData as the retry), NoContent, status 0 as no
 * connection, and anything else as a bad request.
 */
using BridaLix.Models;
using BridaLix.Services;
using BridaLix.Views;
using BridaLix.Views.ComprobantesAportaciones;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Windows.Input;
using Xamarin.Forms;

namespace BridaLix.ViewModels.ComprobantesAportaciones
{
    public class ComprobantesAportacionesViewModel : ObservableObject
    {
        public IDialogService Dialog { get; set; }
        /// <summary>
        /// Read once in the constructor and not refreshed afterwards; NavigateToDebitList uses two
        /// of its flags to pick the page for adding a receipt.
        /// </summary>
        public ConfigsGeneralesModel ConfigsGenerales { get; set; }
        private ObservableCollection<RevisionComprobanteAportacionesModel> _comprobantesPorRevisar;
        private ObservableCollection<RevisionComprobanteAportacionesModel> _comprobantesRevisados;
        public INavigation Navigation { get; set; }
        private bool _isLoading;
        private bool _showBadRequest;
        private bool _noconexion;
        private bool _showData;
        private string _backgroundMain;

        private bool _noBillsForCheking;
        private bool _noChekedBills;
        /// <summary>
        /// Folio of the receipt being deleted; the DeleteBill handler sets it, and the delete URL
        /// in that handler and in DeletBill is built from it.
        /// </summary>
        private string _selectedFolio;

        /// <summary>
        /// True when the pending list is empty, either after a successful load or after DeletBill
        /// removes its last item.
        /// </summary>
        public bool NoBillsForCheking
        {
            get { return _noBillsForCheking; }
            set { SetProperty(ref _noBillsForCheking, value); }
        }
        public bool NoChekedBills
        {
            get { return _noChekedBills; }
            set { SetProperty(ref _noChekedBills, value); }
        }
        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }

        public bool ShowBadRequest
        {
            get { return _showBadRequest; }
            set { SetProperty(ref _showBadRequest, value); }
        }

        public bool Noconexion
        {
            get { return _noconexion; }
            set { SetProperty(ref _noconexion, value); }
        }
        /// <summary>
        /// Set true only after a successful load; AgregarComprobante does nothing while it is
        /// false, so ComprobantesPorRevisar is never read before it is first filled.
        /// </summary>
        public bool ShowData
        {
            get { return _showData; }
            set { SetProperty(ref _showData, value); }
        }
        /// <summary>
        /// "White" while a load is running and "Transparent" once data has loaded successfully.
        /// </summary>
        public string BackgroundMain
        {
            get { return _backgroundMain; }
            set { SetProperty(ref _backgroundMain, value); }
        }
        public ObservableCollection<RevisionComprobanteAportacionesModel> ComprobantesPorRevisar
        {
            get { return _comprobantesPorRevisar; }
            set { SetProperty(ref _comprobantesPorRevisar, value); }
        }
        public ObservableCollection<RevisionComprobanteAportacionesModel> ComprobantesRevisados
        {
            get { return _comprobantesRevisados; }
            set { SetProperty(ref _comprobantesRevisados, value); }
        }
        public ICommand ReconectarCommand { get; set; }
        public ICommand AgregarComprobanteCommand { get; set; }

        public ComprobantesAportacionesViewModel(INavigation navigation, IConfigService configService, IDialogService dialogService)
        {
            ConfigsGenerales = configService.GetUserStatus().configsGenerales;
            Dialog = dialogService;
            Navigation = navigation;
            ReconectarCommand = new Command(() => { Reconectar(); });
            AgregarComprobanteCommand = new Command(AgregarComprobante);
            // MessagingCenter matches subscriptions on the sender type, so each send view model
            // needs its own subscription to the same message name.
            MessagingCenter.Subscribe<EnviarComprobanteViewModel, string>(this, "RecargarComprobantes", (sender, arg) =>
            {
                LoadData();
            });
            MessagingCenter.Subscribe<EnviarComprobanteBasicoViewModel, string>(this, "RecargarComprobantes", (sender, arg) =>
            {
                LoadData();
            });
            // Pending items publish this message with their folio as the argument. The guard
            // ignores items that are not in the current pending collection, such as items from an
            // earlier load, because LoadData replaces the collection instead of clearing it.
            MessagingCenter.Subscribe<RevisionComprobanteAportacionesModel, string>(this, "DeleteBill", async (sender, arg) =>
            {
                if (ComprobantesPorRevisar == null || !ComprobantesPorRevisar.Contains(sender))
                {
                    return;
                }
                _selectedFolio = arg;

                // The action sheet returns the label of the button that was tapped, so only the
                // exact destructive label goes on; Cancel or dismissing the sheet returns
                // something else and nothing happens.
                var result = await Dialog.ShowActionSheet(
                    "¿Desea eliminar este comprobante?", "Cancelar", null, "Si, eliminar comprobante");
                    
                if (result == "Si, eliminar comprobante")
                {
                    try
                    {
                        IsLoading = true;
                        var service = new HttpHelper<ErrorModel>();
                        var response = await service.DeleteRestServiceDataAsync("V2/comprobantes-aportaciones/" + _selectedFolio);
                        // On success the server's message is shown and the whole list is reloaded
                        // from the server, so the item is not removed locally.
                        if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                        {
                            await Dialog.ShowMessage(response.Message, "aviso");
                            LoadData();
                            return;
                        }
                        if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
                        {
                            // CheckToken gets LoadData as the callback to retry and ErrorToken to
                            // report a failure state.
                            App.Logout.CheckToken(LoadData, ErrorToken);
                            return;
                        }
                        if (service.StatusServer.StatusCode == HttpStatusCode.NoContent)
                        {
                            return;
                        }
                        if (service.StatusServer.StatusCode == 0)
                        {
                            Noconexion = true;
                            return;
                        }
                        ShowBadRequest = true;
                        return;
                    }
                    catch
                    {
                        // The exception is discarded and no error flag is set; the finally block
                        // still clears IsLoading.
                        return;
                    }
                    finally
                    {
                        IsLoading = false;
                    }
                }
            });

            // The first load runs after all subscriptions are registered.
            LoadData();
        }

        /// <summary>
        /// When receipts are pending, the user must confirm first; the confirm dialog passes the
        /// answer to NavigateToDebitList as its callback. With no pending receipts it navigates
        /// directly.
        /// </summary>
        public async void AgregarComprobante()
        {
            if (ShowData)
            {
                if (ComprobantesPorRevisar.Count > 0)
                {
                    await Dialog.ShowMessageConfirm("Ya tiene comprobantes en revision \n\n ¿Desea agregar uno nuevo?", "Aviso", "Si", "No", NavigateToDebitList);
                    return;
                }
                NavigateToDebitList(true);
            }
        }

        /// <summary>
        /// The basic page is shown only when both flags are true. For example, if
        /// PermitirModoBasicoComprobantes is true and PonerModosBasicosPrimero is false, the full
        /// add page is shown.
        /// </summary>
        public async void NavigateToDebitList(bool ok)
        {
            if (ok)
            {
                if (ConfigsGenerales.PermitirModoBasicoComprobantes && ConfigsGenerales.PonerModosBasicosPrimero)
                {
                    await Navigation.PushAsync(new EnviarComprobanteBasicoPage());
                }
                else
                {
                    await Navigation.PushAsync(new ComprobantesAportacionesAgregarPage());
                }
            }
        }

        /// <summary>
        /// Deletes the receipt with _selectedFolio and then removes it from the local pending
        /// collection instead of reloading. A false argument does nothing.
        /// </summary>
        public async void DeletBill(bool ok)
        {
            try
            {
                if (ok)
                {
                    IsLoading = true;
                    var service = new HttpHelper<List<RevisionComprobanteAportacionesModel>>();
                    await service.DeleteRestServiceDataAsync("V2/comprobantes-aportaciones/" + _selectedFolio);
                    if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                    {
                        // The loop walks backwards and stops at the first match, so no index is
                        // read after Remove shifts the collection.
                        for (int i = ComprobantesPorRevisar.Count() - 1; i >= 0; i--)
                        {
                            RevisionComprobanteAportacionesModel bill = ComprobantesPorRevisar[i];
                            if (bill.Folio == _selectedFolio)
                            {
                                ComprobantesPorRevisar.Remove(bill);
                                break;
                            }
                        }
                        if (ComprobantesPorRevisar.Count == 0)
                        {
                            NoBillsForCheking = true;
                        }
                    }
                    else
                    {
                        if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
                        {
                            App.Logout.CheckToken(LoadData, ErrorToken);
                            return;
                        }
                        if (service.StatusServer.StatusCode == HttpStatusCode.NoContent)
                        {
                            return;
                        }
                        if (service.StatusServer.StatusCode == 0)
                        {
                            Noconexion = true;
                            return;
                        }
                        ShowBadRequest = true;
                    }
                }
                return;
            }
            catch
            {
                return;
            }
            finally
            {
                IsLoading = false;
            }

        }

        private async void LoadData()
        {
            try
            {
                // Every view flag is reset first so that only the outcome of this request shows.
                // For example, a retry after a connection failure hides the no-connection view
                // while it loads.
                IsLoading = true;
                Noconexion = false;
                ShowBadRequest = false;
                ShowData = false;
                NoBillsForCheking = false;
                NoChekedBills = false;
                BackgroundMain = "White";
                var service = new HttpHelper<List<RevisionComprobanteAportacionesModel>>();
                var response = await service.GetRestServiceDataAsync("V2/comprobantes-aportaciones");
                if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                {
                    foreach (RevisionComprobanteAportacionesModel bill in response)
                    {
                        // Each item gets this view model's INavigation so the item has it
                        // available for its own use.
                        bill.Navigation = Navigation;
                    }

                    // Both collections are replaced with new instances, which raises property
                    // change through SetProperty so the bound lists rebind.
                    ComprobantesRevisados = new ObservableCollection<RevisionComprobanteAportacionesModel>(response.Where(t => t.Revisado == true));
                    ComprobantesPorRevisar = new ObservableCollection<RevisionComprobanteAportacionesModel>(response.Where(t => t.Revisado == false));

                    if (ComprobantesPorRevisar.Count == 0)
                    {
                        NoBillsForCheking = true;
                    }
                    if (ComprobantesRevisados.Count == 0)
                    {
                        NoChekedBills = true;
                    }
                    BackgroundMain = "Transparent";
                    ShowData = true;
                }
                else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
                {
                    App.Logout.CheckToken(LoadData, ErrorToken);
                }
                else if (service.StatusServer.StatusCode == HttpStatusCode.NoContent)
                {
                    // With NoContent, ShowData also stays false, so neither the lists nor the
                    // empty-list messages are shown.
                    NoBillsForCheking = false;
                    NoChekedBills = false;
                }
                else if (service.StatusServer.StatusCode == 0)
                {
                    Noconexion = true;
                }
                else
                {
                    ShowBadRequest = true;
                }
                // This is not in a finally block. If the request throws, the catch below clears
                // IsLoading and shows the error view.
                IsLoading = false;
            }
            catch
            {
                IsLoading = false;
                ShowBadRequest = true;
            }
        }
        /// <summary>
        /// Callback for the token check: state 1 shows the no-connection view, state 2 shows the
        /// bad-request view, and any other value changes nothing.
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
            }
        }
        /// <summary>
        /// Retry entry point; LoadData clears the error flags itself before it requests again.
        /// </summary>
        private void Reconectar()
        {
            LoadData();
        }
    }
}
