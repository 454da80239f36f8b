/*
 * Backs a page that shows one scheduled visit. The constructor removes a NewVisitPage from the
 * main navigation stack, stores the visit, records whether its expiry has passed and builds a
 * one-line driver summary. One command copies the visit's route link to the clipboard and confirms
 * it with a message. The other asks for confirmation, then posts a delete request that carries
 * only the visit Id. If the delete succeeds, it tells subscribers to reload the visit list and
 * pops this page.
 */
using System;
using System.Net.Http;
using System.Windows.Input;
using BridaLix.Models;
using BridaLix.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BridaLix
{
    public class VisitTransportDetailsViewModel : ObservableObject
    {
        /// <summary>
        /// True when FechaCaducidad is at or after the current local time, false once it is
        /// strictly earlier.
        /// </summary>
        public bool IsOnDate
        {
            get => _isOnDate;
            set
            {
                SetProperty(ref _isOnDate, value);
            }
        }
        /// <summary>
        /// Set true as soon as BorrarVisita starts and reset to false on every exit path, including
        /// a cancelled dialog and a caught exception.
        /// </summary>
        public bool Indicador
        {
            get => _indicador;
            set
            {
                SetProperty(ref _indicador, value);
            }
        }

        public String ChoferInformation
        {
            get => _choferInformation;
            set
            {
                SetProperty(ref _choferInformation,value);
            }
        }
        public VisitModel DatosVisita
        {
            get => _datosVisita;
            set
            {
                SetProperty(ref _datosVisita, value);
            }
        }
        public ICommand CopiarRutaCommand { get; set; }
        public ICommand BorrarVisitaCommand { get; set; }
        private VisitModel _datosVisita;
        private string _choferInformation;
        private bool _indicador;
        private bool _isOnDate;
        public IDialogService Dialog { get; set; }
        public INavigation Navigation { get; set; }
        public VisitTransportDetailsViewModel(INavigation navigation, IDialogService dialog, VisitModel model) : base(false)
        {
            try
            {
                // Works on Application.Current.MainPage.Navigation, which need not be the
                // navigation passed in, and removes at most one page.
                RemovePage(typeof(NewVisitPage));
                Dialog = dialog;
                Navigation = navigation;
                DatosVisita = model;
                Indicador = false;
                if(DatosVisita.FechaCaducidad<DateTime.Now)
                {
                    IsOnDate = false;
                }
                else
                {
                    IsOnDate = true;
                }
                CopiarRutaCommand = new Command(() => CopiarRuta());
                BorrarVisitaCommand = new Command(()=>BorrarVisita());
                // For example, Name "N", Vehiculo "Sedan", Color "Rojo" and Placas "ABC123" give
                // "N, Sedan Rojo, Placas: ABC123".
                ChoferInformation = DatosVisita.Name + ", " + DatosVisita.Vehiculo + " " + DatosVisita.Color + ", Placas: " + DatosVisita.Placas;
            }
            catch(Exception)
            {

            }

        }
        /// <summary>
        /// Exceptions are caught here because Command cannot await an async void method, so
        /// anything that escaped would go unobserved by the caller.
        /// </summary>
        private async void CopiarRuta()
        {
            try
            {
                await Clipboard.SetTextAsync(DatosVisita.RutaQr);
                await Dialog.Message("Aviso", "Link copiado en el portapapeles para enviarlo al Uber/Didi");
            }
            catch
            {

            }
        }
        private async void BorrarVisita()
        {
            try
            {
                Indicador = true;
                if (await Dialog.MessageActionBool("¿Desea borrar esta visita programada?","Aviso","Borrar","Cancelar"))
                {
                    HttpHelper<VisitModel> service = new HttpHelper<VisitModel>();
                    // Sends a fresh VisitModel with only Id set, so every other field goes out at
                    // its default value.
                    await service.PostServiceDataAsync("visitasProgramadas/Eliminar",new VisitModel() { Id=DatosVisita.Id});
                    if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        await Dialog.ShowMessage("Visita borrada correctamente", "Aviso");
                        // Subscribers must register for this sender type and the
                        // "RecargarVisitList" key to receive the "List" argument.
                        MessagingCenter.Send(this, "RecargarVisitList", "List");
                        await Navigation.PopAsync();
                    }
                    else if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    {
                        App.Logout.LogOut(Navigation, null);
                    }
                    else if ((int)service.StatusServer.StatusCode == 0)
                    {
                        await Dialog.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                    }
                    else
                    {
                        await Dialog.ShowMessage("No fue posible Borrar la visita por favor inténtelo más tarde", "Aviso");
                    }
                }
                Indicador = false;
            }
            catch
            {
                Indicador = false;
            }
        }

        /// <summary>
        /// Scans the stack from index 0 and removes the first page whose exact runtime type equals
        /// Page, so subclasses do not match. Because the method returns right after a removal, the
        /// count read before the loop never goes stale. An empty stack does nothing.
        /// </summary>
        public void RemovePage(Type Page)
        {
            int count = Application.Current.MainPage.Navigation.NavigationStack.Count;
            INavigation navigation = Application.Current.MainPage.Navigation;
            if (count > 0)
            {
                for (int cPage = 0; cPage < count; cPage++)
                {
                    if (navigation.NavigationStack[cPage].GetType() == Page)
                    {
                        navigation.RemovePage(navigation.NavigationStack[cPage]);
                        return;
                    }
                }
            }
        }
    }
}
