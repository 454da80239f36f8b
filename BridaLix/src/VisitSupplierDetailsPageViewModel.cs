/*
 * View model for a screen that shows one scheduled visit and lets the user delete it, mark or
 * unmark it as a favorite, or reuse its details for a new visit. The delete and favorite actions
 * post the visit Id to a relative endpoint through HttpHelper and branch on the returned status
 * code. On 401 each hands itself and ErrorToken to App.Logout.CheckToken. Indicador is raised
 * while a request is in flight. Page changes go through the injected navigation, and stale pages
 * are also pruned from the application's main navigation stack.
 */
using System;
using System.Net;
using System.Windows.Input;
using BridaLix.Models;
using BridaLix.Services;
using Xamarin.Forms;

namespace BridaLix
{
    public class VisitSupplierDetailsPageViewModel : ObservableObject
    {
        VisitModel _visitData;
        bool _isNoteVisible;
        bool isDateVisivle;
        /// <summary>
        /// Busy flag: set true before a request starts and back to false after its response has
        /// been handled.
        /// </summary>
        bool _indicador;
        /// <summary>
        /// Mirrors VisitData.Favorito. It is seeded in the constructor and changed only after the
        /// server answers OK.
        /// </summary>
        bool _isfavorite;

        public bool Isfavorite
        {
            get { return _isfavorite; }
            set { SetProperty(ref _isfavorite, value); }
        }

        public bool Indicador
        {
            get { return _indicador; }
            set { SetProperty(ref _indicador, value); }
        }

        public bool IsDateVisivle
        {
            get { return isDateVisivle; }
            set { SetProperty(ref isDateVisivle, value); }
        }

        public bool IsNoteVisible
        {
            get { return _isNoteVisible; }
            set { SetProperty(ref _isNoteVisible, value); }
        }

        public VisitModel VisitData
        {
            get { return _visitData; }
            set { SetProperty(ref _visitData, value); }
        }

        public ICommand BorrarVisitaCommand { get; set; }
        public ICommand VisitaFavoritaCommand { get; set; }
        public ICommand ReutilizarVisitaCommand { get; set; }
        public INavigation Navigation { get; set; }
        public IDialogService Dialog { get; set; }
        /// <summary>
        /// Create an instance of VisitSupplierDetailsPageViewModel
        /// </summary>
        /// <param name="navigation">Need Navigation service</param>
        public VisitSupplierDetailsPageViewModel(INavigation navigation, IDialogService dialog, VisitModel model,bool isNew)
        {
            // Prunes the first NewVisitPage from Application.Current.MainPage's stack, not from
            // the injected navigation, so it can run before Navigation is assigned.
            RemovePage(typeof(NewVisitPage));
            Navigation = navigation;
            VisitData = model;
            Dialog = dialog;
            Isfavorite = VisitData.Favorito;

            // Exactly one of the two flags is true: a new visit shows the date and hides the note,
            // and an existing visit does the reverse.
            if (isNew)
            {
                IsDateVisivle = true;
                IsNoteVisible = false;
            }
            else
            {
                IsDateVisivle = false;
                IsNoteVisible = true;
            }

            // The handlers are async void, so callers never await them. Any exception is swallowed
            // by each handler's own catch block.
            BorrarVisitaCommand = new Command(() => BorrarVisita());
            VisitaFavoritaCommand = new Command(() => Favorita());
            ReutilizarVisitaCommand = new Command(() => Reutilizar());
        }

        async void Reutilizar()
        {
            try
            {
                // Only descriptive fields are copied. Id and Favorito keep their defaults, so the
                // new visit starts without the old identity or favorite mark.
                VisitModel toNewVisit = new VisitModel
                {
                    Empresa = VisitData.Empresa,
                    Name = VisitData.Name,
                    Placas = VisitData.Placas,
                    Vehiculo = VisitData.Vehiculo,
                    Color = VisitData.Color,
                    Description = VisitData.Description,
                    TipoVisita = VisitData.TipoVisita
                };

                await Navigation.PushAsync(new NewVisitPage(toNewVisit));
                // Pushing first and then removing the details page means that going back from the
                // new visit page skips this page.
                RemovePage(typeof(VisitSupplierDetailsPage));
            }
            catch
            {
                
            }
        }

        async void BorrarVisita()
        {
            try
            {
                // Nothing happens, not even the busy flag, unless the user confirms with the
                // destructive button.
                if (await Dialog.MessageActionBool("¿Desea borrar esta visita programada?", "Aviso", "Borrar", "Cancelar"))
                {
                    Indicador = true;
                    string uri = "visitasProgramadas/Eliminar";
                    var service = new HttpHelper<VisitModel>();
                    // The endpoint only needs the Id, so a bare model is sent instead of the full
                    // visit.
                    var model = new VisitModel
                    {
                        Id = VisitData.Id
                    };

                    await service.PostServiceDataAsync(uri, model);

                    if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                    {
                        await Dialog.ShowMessage("Visita borrada correctamente", "Aviso");
                        // Tells subscribers to reload the visit list before this page is popped.
                        MessagingCenter.Send(this, "RecargarVisitList", "List");
                        await Navigation.PopAsync();
                    }
                    else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        //Como hay error en el token, efectuamos el cierre de sesión
                        App.Logout.CheckToken(BorrarVisita, ErrorToken);
                    }
                    else if (service.StatusServer.StatusCode == 0)
                        await Dialog.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                    else
                        await Dialog.ShowMessage("Ocurrio un error inesperado, por favor inténtelo más tarde", "Error");

                    // Runs after every status branch. It sits inside the confirmation block
                    // because the flag was only raised there.
                    Indicador = false;
                }
            }
            catch
            {

            }
        }

        async void Favorita()
        {
            try
            {
                Indicador = true;

                string uri = "visitasProgramadas/MarcarFavorita";

                var service = new HttpHelper<VisitModel>();

                // Esta bandera será la que mande como parametro al endpoint, por defecto true, en 
                // caso de venir como favorito, la enviaremos en false (no favorito)
                bool NuevoEstado = true;
                // Sends the opposite of the current state. For example, a visit with Favorito
                // false sends true, and on OK it shows the "agregada" message.
                if (VisitData.Favorito) NuevoEstado = false;

                var model = new VisitModel
                {
                    Id = VisitData.Id,
                    Favorito = NuevoEstado
                };

                await service.PostServiceDataAsync(uri, model);
                // Local state changes only on OK, so a failed or unauthorized request leaves the
                // favorite mark as it was.
                if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                {
                    if (NuevoEstado)
                    {
                        VisitData.Favorito = true;
                        Isfavorite = true;
                        await Dialog.ShowMessage("Visita agregada a favoritos", "Aviso");
                    }
                    else
                    {
                        VisitData.Favorito = false;
                        Isfavorite = false;
                        await Dialog.ShowMessage("Visita removida de favoritos", "Aviso");
                    }
                }
                else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
                {
                    //Ok, como hay error en el token, efectuamos el cierre de sesión.
                    App.Logout.CheckToken(Favorita, ErrorToken);
                }
                else if (service.StatusServer.StatusCode == 0)
                    await Dialog.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                else
                    await Dialog.ShowMessage("Ocurrio un error inesperado, por favor inténtelo más tarde", "Error");

                // Reached after any status branch, but skipped if an exception jumps to the catch.
                Indicador = false;
            }
            catch
            {

            }
        }

        //Metodo de verificación de token
        public async void ErrorToken(int state)
        {
            // Only states 1 and 2 produce a message. Any other value is ignored silently.
            switch (state)
            {
                case 1:
                    await Dialog.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                    break;
                case 2:
                    await Dialog.ShowMessage("Ocurrio un error inesperado, por favor inténtelo más tarde", "Error");
                    break;
            }
        }

        public void RemovePage(Type Page)
        {
            // The count is read once. This is valid because the loop returns right after the first
            // removal, so no shifted index is ever read.
            int count = Application.Current.MainPage.Navigation.NavigationStack.Count;
            var Navigation = Application.Current.MainPage.Navigation;

            // An empty stack does nothing. The type match is exact, so subclasses of the given
            // page type are not removed.
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                    if (Navigation.NavigationStack[i].GetType() == Page)
                    {
                        // Removes only the earliest matching page. Later instances of the same
                        // type stay on the stack.
                        Navigation.RemovePage(Navigation.NavigationStack[i]);
                        return;
                    }
            }
        }
    }
}
