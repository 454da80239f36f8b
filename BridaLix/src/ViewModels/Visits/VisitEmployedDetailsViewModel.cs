/*
 * Prepares the state an employee-visit detail page binds to and handles its buttons. The
 * constructor forces the favorite option on, then selects the QR, the access link or a "used" note
 * from the user's configuration and the visit's remaining entries and exits. It also creates the
 * commands and subscribes to the "ImagenPath" message that enables sending the QR. Finally it
 * removes a NewVisitPage from the main stack and builds the schedule text with SetupDay. Delete,
 * cancel and favorite post to the web service with Indicador raised and branch alike: success, a
 * 401 retried through App.Logout.CheckToken, status 0 as no connection, and otherwise a generic
 * error. Cancel also shows the message the service returns.
 */
using System.Net;
using System.Net.Http;
using System.Windows.Input;
using BridaLix.DependencyServices;
using BridaLix.Models;
using BridaLix.Resx;
using BridaLix.Services;
using Newtonsoft.Json;
using Plugin.DeviceInfo;
using Xamarin.Forms;
using System;

using BridaLix.ViewModels.Visits;
using BridaLix.Data;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;

namespace BridaLix.ViewModels.Visits
{
    /*Clase encargada de gestionar las opciones y botones de la página Visitas Personales
     una vez visualizados los detalles de la visita programada (Visita Empleado)*/
    public class VisitEmployedDetailsViewModel : ObservableObject
    {
        #region Variable globales
        /*Comandos que ejecutan diferentes eventos sobre los botones de la página*/
        public ICommand BorrarVisitaCommand { set; get; }
        public ICommand CancelarVisitaCommand { set; get; }
        public ICommand VisitaFavoritaCommand { set; get; }
        public ICommand ReutilizarVisitaCommand { set; get; }
        public ICommand EnviarQR_Command { set; get; }
        public ICommand ImagePreViewCommand { set; get; }

        public Command EnviarAccessLink_Command { set; get; }
        /// <summary>
        /// Used to push the preview and reuse pages and to pop this page after a delete or cancel.
        /// RemovePage uses Application.Current.MainPage.Navigation instead.
        /// </summary>
        public INavigation Navigation { set; get; }
        /// <summary>
        /// Shows the confirmations and every result message.
        /// </summary>
        public IDialogService Dialog { set; get; }

        /*Variable para obtener la imagen generada para enviar*/
        string pathQRImagen = "";
        /// <summary>
        /// Read once, in the constructor. Its configsGenerales flags choose the display branch.
        /// </summary>
        private ConfigService config = new ConfigService();

        /*Variable si esta habilitada la opción del botón de enviar QR*/
        bool _Habilitado;
        /*Variable que controla la visibilidad del modal de carga*/
        bool _indicador;
        /*Variable que indica si esta disponible la conexión a Internet*/
        bool _noconexion;

        /*Variable que contiene los datos de la visita programada*/
        VisitModel _datosVisita;
        #endregion
        #region Propiedades
        /// <summary>
        /// Stays false until the ImagenPath message supplies an image path.
        /// </summary>
        public bool Habilitado { get => _Habilitado; set => SetProperty(ref _Habilitado, value); }

        public string Note { get => _note; set => SetProperty(ref _note, value); }

        public bool Isfavorite { get => _isfavorite; set => SetProperty(ref _isfavorite, value); }
        /// <summary>
        /// Taken by SetupDay from the first HorarioVisita entry only, as is HoraFin.
        /// </summary>
        public System.TimeSpan HoraInicio { get => _horaInicio; set => SetProperty(ref _horaInicio, value); }
        public System.TimeSpan HoraFin { get => _horaFin; set => SetProperty(ref _horaFin, value); }
        /// <summary>
        /// Names of the active days separated by ", ", built by SetupDay.
        /// </summary>
        public string ActiveDays { get => _activeDays; set => SetProperty(ref _activeDays, value); }
        public bool IsNoteVisible { get => _isNoteVisible; set => SetProperty(ref _isNoteVisible, value); }

        public string NoteTitle { get => _noteTitle; set => SetProperty(ref _noteTitle, value); }
        /// <summary>
        /// True while a delete, cancel or favorite request is being awaited.
        /// </summary>
        public bool Indicador { get => _indicador; set => SetProperty(ref _indicador, value); }

        /// <summary>
        /// Favorita refreshes this whenever the response has a status description.
        /// </summary>
        public bool Noconexion
        {
            get => _noconexion;
            set => SetProperty(ref _noconexion, value);
        }
        /// <summary>
        /// Copy of the constructor's isNew. It selects between the QR rules and the reuse-only
        /// note.
        /// </summary>
        public bool IsNew
        {
            get => _isNew;
            set => SetProperty(ref _isNew, value);
        }
        /// <summary>
        /// Set at the start of the constructor and then adjusted in place. The handlers read Id,
        /// CodigoQR, Name and TokenHash from it, and SetupDay reads HorarioVisita.
        /// </summary>
        public VisitModel DatosVisita
        {
            get
            {
                return _datosVisita;
            }
            set
            {
                SetProperty(ref _datosVisita, value);
            }
        }

        bool _isNew;
        string _noteTitle;
        bool _isNoteVisible;
        string _activeDays;
        System.TimeSpan _horaInicio;
        System.TimeSpan _horaFin;
        bool _isfavorite;
        string _note;
        #endregion
        /*Método constructor de la página*/
        public VisitEmployedDetailsViewModel(INavigation navigation, IDialogService dialog, VisitModel model, bool isNew)
        {

            // Favorites are offered for this kind of visit whatever value the model held.
            model.MostrarAgregarFavorito = true;
            // Initial QR visibility follows isNew. The branches below can override it.
            model.VisibleQR = isNew;
            // Unlike the personal-visit view model, this constructor has no try block, so
            // exceptions here reach the caller.
            var status = config.GetUserStatus();
            DatosVisita = model;
            Dialog = dialog;
            Navigation = navigation;
            IsNew = isNew;
            Habilitado = false;
            Isfavorite = model.Favorito;
            // When false, the page shows only the reuse note, with the QR and link hidden.
            if (IsNew)
            {
                if (status.configsGenerales.QrsNuevos)
                {
                    // The QR is valid when uses are unlimited and NumeroUsosQR is 0, or when
                    // NumeroUsosQR is positive and both remaining counts are positive. Example:
                    // NumeroUsosQR 2, EntradasRestantes 1 and SalidasRestantes 1 is valid.
                    // EntradasRestantes 0 falls to the used note.
                    if ((status.configsGenerales.QRsUsosIlimitados && DatosVisita.NumeroUsosQR == 0) ||
                        (DatosVisita.NumeroUsosQR > 0 && DatosVisita.EntradasRestantes > 0 && DatosVisita.SalidasRestantes > 0))
                    {
                        // TipoVisita 1 shows the QR image. Every other type shows the access-link
                        // note.
                        if (model.TipoVisita == 1)
                        {
                            /*Opción que mostrará la imagen del QR en la página*/
                            DatosVisita.VisibleQR = true;
                            IsNoteVisible = false;
                        }
                        else
                        {
                            /*Opción que mostrará el link de acceso para enviarlo al invitado*/
                            NoteTitle = "¡Listo!";
                            Note = "Comparte la invitación pulsando el botón de \"link de acceso\" de abajo";
                            // The link button replaces the QR. EnviarAccessLink shares TokenHash.
                            DatosVisita.VisibleLinkAcceso = true;
                            DatosVisita.VisibleQR = false;
                            IsNoteVisible = true;
                        }
                    }
                    else
                    {
                        // The spent QR is hidden and the "used" note is shown.
                        DatosVisita.VisibleLinkAcceso = false;
                        DatosVisita.VisibleQR = false;
                        NoteTitle = "Código QR Utilizado";
                        Note = "Para generar una nueva invitación con esta misma información, por favor presione el botón de reutilizar de abajo";
                        IsNoteVisible = true;
                    }
                }
                else
                {
                    // Without QrsNuevos, either remaining count at 0 means the QR is spent.
                    // Example: EntradasRestantes 0 and SalidasRestantes 3 hides the QR and shows
                    // the reuse note.
                    if ((DatosVisita.EntradasRestantes == 0) ||
                    (DatosVisita.SalidasRestantes == 0))
                    {
                        DatosVisita.VisibleQR = false;
                        DatosVisita.VisibleLinkAcceso = false;
                        NoteTitle = "Código QR Utilizado";
                        Note = "Para generar un nuevo código QR con esta misma información, por favor presione el botón de reutilizar de abajo";
                        IsNoteVisible = true;
                    }
                    else
                    {
                        DatosVisita.VisibleLinkAcceso = false;
                        // Both counts are positive, so the QR image shows and the link stays
                        // hidden.
                        DatosVisita.VisibleQR = true;
                    }
                }
            }
            else
            {
                // For a visit that is not new, the QR and link are hidden whatever the counters
                // say.
                DatosVisita.VisibleQR = false;
                DatosVisita.VisibleLinkAcceso = false;
                NoteTitle = "Nota";
                Note = "Para generar un nuevo código QR con esta misma información, por favor presione el botón de reutilizar de abajo";
                IsNoteVisible = true;
            }

            /*Comandos que se ejecutarán la pulsar los botones de la página*/
            BorrarVisitaCommand = new Command(BorrarVisita);
            // Cancel exists only here. It calls a separate service endpoint and shows the server's
            // own message.
            CancelarVisitaCommand = new Command(CancelarVisita);
            VisitaFavoritaCommand = new Command(Favorita);
            ReutilizarVisitaCommand = new Command(Reutilizar);
            EnviarQR_Command = new Command(EnviarQR);
            ImagePreViewCommand = new Command(ImagePreView);
            EnviarAccessLink_Command = new Command(EnviarAccessLink);

            /*Este envia un mensaje que captura el archivo Guardar imagen para almacenar la imagen en la página*/
            MessagingCenter.Subscribe<IGuardarImagen, string>(this, "ImagenPath", (sender, arg) =>
            {
                // Only pathQRImagen is stored. EnviarQR reads it.
                pathQRImagen = arg;
                Habilitado = true;
            });

            // Runs after the commands exist. Removes the first NewVisitPage found in the main
            // navigation stack.
            RemovePage(typeof(NewVisitPage));
            // Needs DatosVisita, which was set at the start of the constructor.
            SetupDay();
        }

        /*Método que activa el modal de vista previa de la imagen*/
        public async void ImagePreView()
        {
            try
            {
                // No preview opens when CodigoQR is null or empty.
                if (DatosVisita.CodigoQR != null && DatosVisita.CodigoQR != "")
                {
                    await Navigation.PushModalAsync(new PreviewPage(DatosVisita.CodigoQR));
                }
            }
            catch
            {

            }
        }

        /*Método que envia la imagen generada en la página*/
        private async void EnviarQR()
        {
            try
            {
                // Empty until the ImagenPath message arrives, so an earlier tap sends nothing.
                if (pathQRImagen != "")
                {
                    // The implementation is resolved on each call through DependencyService and
                    // receives the file path.
                    await DependencyService.Get<IEnviarImagen>().Show(pathQRImagen);
                }
            }
            catch
            {

            }
        }

        /*Método que envía el link de acceso de la invitación*/
        private async void EnviarAccessLink()
        {
            try
            {
                // Shares a greeting with the visitor's Name, plus TokenHash as the link.
                await Share.RequestAsync(new ShareTextRequest
                {
                    Text = "Hola, " + DatosVisita.Name + ". Esta es una invitación para acceder a Villa Serena, ingresa al link de abajo y sigue las indicaciones que ahí se te dan.",
                    Uri = DatosVisita.TokenHash
                });
            }
            catch
            {

            }
        }

        /*Método que envía solicitud al web service para borrar la visita*/
        private async void BorrarVisita()
        {
            try
            {
                // Declining returns without sending any request.
                if (await Dialog.MessageActionBool("¿Desea borrar esta visita programada?", "Aviso", "Borrar", "Cancelar"))
                {

                    Indicador = true;

                    var serviceAddress = "visitasProgramadas/Eliminar";
                    var service = new HttpHelper<VisitModel>();
                    // Only Id is filled in.
                    var model = new VisitModel
                    {
                        Id = DatosVisita.Id
                    };

                    await service.PostServiceDataAsync(serviceAddress, model);
                    // Cleared before the result is examined, so the result messages show without
                    // the indicator.
                    Indicador = false;


                    // Success is judged by StatusDescription equal to "OK". A 401 goes to
                    // CheckToken, which reruns BorrarVisita, and ErrorToken reports a failed
                    // renewal.
                    if (service.StatusServer.StatusDescription == "OK")
                    {
                        //exito
                        await Dialog.ShowMessage("Visita borrada correctamente", "Aviso");
                        // Tells subscribers of "RecargarVisitList" to reload before this page is
                        // popped.
                        MessagingCenter.Send(this, "RecargarVisitList", "List");
                        await Navigation.PopAsync();
                    }
                    else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        //regenerar login
                        App.Logout.CheckToken(() => BorrarVisita(), ErrorToken);
                    }
                    else if ((int)service.StatusServer.StatusCode == 0)
                    {
                        // A StatusCode cast to 0 is treated as a request that got no HTTP answer.
                        await Dialog.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                    }
                    else
                    {
                        await Dialog.ShowMessage("Ocurrio un error inesperado, por favor inténtelo más tarde", "Error");
                    }
                }
            }
            catch
            {

            }
        }

        /*Método que envía solicitud al web service para cancelar la visita*/
        private async void CancelarVisita()
        {
            try
            {
                // "Si" sends the cancellation. "No" returns with no request.
                if (await Dialog.MessageActionBool("¿Desea cancelar esta invitación?", "Aviso", "Si", "No"))
                {

                    Indicador = true;

                    var serviceAddress = "visitasProgramadas/Cancelar";
                    var service = new HttpHelper<VisitModel>();
                    var model = new VisitModel
                    {
                        Id = DatosVisita.Id
                    };

                    // Unlike delete, this call returns a response model, and its Error flag and
                    // Message are read below.
                    var datosModel = await service.PostServiceDataModelAsync(serviceAddress, model);
                    Indicador = false;

                    if (service.StatusServer.StatusDescription == "OK")
                    {
                        // The page pops only when the service reports no error, and its Message is
                        // shown either way. Example: Error true shows the message and keeps the
                        // page open.
                        if (!datosModel.Error)
                        {
                            await Dialog.ShowMessage(datosModel.Message, "Aviso");
                            // No "RecargarVisitList" message is sent here, unlike delete.
                            await Navigation.PopAsync();
                        }
                        else
                        {
                            await Dialog.ShowMessage(datosModel.Message, "Aviso");
                        }
                    }
                    else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        //regenerar login
                        App.Logout.CheckToken(() => CancelarVisita(), ErrorToken);
                    }
                    else if ((int)service.StatusServer.StatusCode == 0)
                    {
                        // A StatusCode cast to 0 is treated as no HTTP answer.
                        await Dialog.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                    }
                    else
                    {
                        await Dialog.ShowMessage("Ocurrio un error inesperado, por favor inténtelo más tarde", "Error");
                    }
                }
            }
            catch
            {

            }
        }

        /*Método que ejecuta determinada acción ya sea agregar o eliminar de favoritos la visita programada
          envía solicitud de web service*/
        private async void Favorita()
        {
            try
            {

                Indicador = true;

                var serviceAddress = "visitasProgramadas/MarcarFavorita";
                var service = new HttpHelper<VisitModel>();

                // Together with the check below, this makes NuevoEstado the inverse of Favorito.
                // Example: Favorito true sends false.
                var NuevoEstado = true;

                if (DatosVisita.Favorito)
                {
                    NuevoEstado = false;
                }
                var model = new VisitModel
                {
                    Id = DatosVisita.Id,
                    Favorito = NuevoEstado
                };
                // DatosVisita is not changed before the server answers, so a failed call leaves
                // the favorite state as it was.
                await service.PostServiceDataAsync(serviceAddress, model);
                Indicador = false;

                // The connection flag is refreshed whenever the response has a status description.
                if (service.StatusServer.StatusDescription != null)
                {
                    Noconexion = App.Conexion.Conectado(true);
                }
                // Only StatusCode OK updates Favorito and Isfavorite. A 401 reruns Favorita
                // through CheckToken.
                if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                {
                    //exito
                    if (NuevoEstado)
                    {
                        DatosVisita.Favorito = true;
                        Isfavorite = true;
                        await Dialog.ShowMessage("Visita agregada a favoritos", "Aviso");
                    }
                    else
                    {
                        DatosVisita.Favorito = false;
                        Isfavorite = false;
                        await Dialog.ShowMessage("Visita removida de favoritos", "Aviso");
                    }
                }
                else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
                {
                    //regenerar login
                    App.Logout.CheckToken(() => Favorita(), ErrorToken);
                }
                else if ((int)service.StatusServer.StatusCode == 0)
                {
                    await Dialog.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                }
                else
                {
                    await Dialog.ShowMessage("Ocurrio un error inesperado, por favor inténtelo más tarde", "Error");
                }
            }
            catch
            {

            }
        }

        /*Método que crea una copia de la misma visita para reutilizar el QR despues de mostrar los detalles*/
        private async void Reutilizar()
        {
            try
            {
                /*Aquí pasa la misma información de la visita para reutilizarla*/
                await Navigation.PushAsync(new NewVisitPage(DatosVisita));
                // After NewVisitPage is pushed, removes the first VisitEmployedDetails page from
                // the main navigation stack.
                RemovePage(typeof(BridaLix.Views.Visits.VisitEmployedDetails));
            }
            catch
            {

            }
        }
        /// <summary>
        /// Builds the text for HoraInicio, HoraFin and ActiveDays from HorarioVisita. It is called
        /// at the end of the constructor.
        /// </summary>
        private void SetupDay()
        {
            // i counts the active days handled so far. From the second one on, each name is
            // preceded by ", ".
            var i = 1;
            var ActiveDays = "";
            // The hours come from the first schedule entry only, so HorarioVisita must hold at
            // least one entry.
            HoraInicio = DatosVisita.HorarioVisita[0].HoraInicio;
            HoraFin = DatosVisita.HorarioVisita[0].HoraFin;
            foreach (var day in DatosVisita.HorarioVisita)
            {
                if (day.Activo)
                {
                    // Dia values 1 to 7 map to the Mon2 to Son2 resource strings. Other values add
                    // no name.
                    switch (day.Dia)
                    {
                        case 1:
                            // Example: active days 1, 3 and 5 add Mon2, then ", Wed2", then ",
                            // Fri2", while i goes 1, 2, 3.
                            ActiveDays += i > 1 ? $", {AppResources.Mon2}" : AppResources.Mon2;
                            break;
                        case 2:
                            ActiveDays += i > 1 ? $", {AppResources.Tue2}" : AppResources.Tue2;
                            break;
                        case 3:
                            ActiveDays += i > 1 ? $", {AppResources.Wed2}" : AppResources.Wed2;
                            break;
                        case 4:
                            ActiveDays += i > 1 ? $", {AppResources.Thu2}" : AppResources.Thu2;
                            break;
                        case 5:
                            ActiveDays += i > 1 ? $", {AppResources.Fri2}" : AppResources.Fri2;
                            break;
                        case 6:
                            ActiveDays += i > 1 ? $", {AppResources.Sat2}" : AppResources.Sat2;
                            break;
                        case 7:
                            ActiveDays += i > 1 ? $", {AppResources.Son2}" : AppResources.Son2;
                            break;
                        default:
                            break;
                    }
                    // Incremented for every active entry, including one with a Dia outside 1 to 7.
                    i++;
                }
            }
            // The local string shadows the property. Assigning it here raises a single change for
            // the finished text.
            this.ActiveDays = ActiveDays;
        }

        //metodo para mostrar una descripcipn del error obtenido por el servidor
        public async void ErrorToken(int state)
        {
            // Only states 1 and 2 show a message. Any other value does nothing.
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

        //metodo para borrar una pagina de la pila de navegacion
        public void RemovePage(System.Type Page)
        {
            // The count is read once. The loop returns right after the first removal, so the
            // shrinking stack never invalidates the index being used.
            var NPages = Application.Current.MainPage.Navigation.NavigationStack.Count;
            var MyPage = Application.Current.MainPage.Navigation;
            if (NPages > 0)
            {
                for (int i = 0; i < NPages; i++)
                {
                    // Matches the exact runtime type only. A subclass of the given type does not
                    // match.
                    if (MyPage.NavigationStack[i].GetType() == Page)
                    {
                        MyPage.RemovePage(MyPage.NavigationStack[i]);
                        return;
                    }
                }
            }
        }
    }
}
