/*
 * Prepares the state a visit-detail page binds to and carries out the actions of its buttons. The
 * constructor reads the user's general configuration and the visit's remaining entries and exits,
 * then chooses whether the page shows the QR image, a note about the access link, or a "used"
 * note. After that it creates one command per button. The delete and favorite handlers post to the
 * web service with Indicador raised around the call and branch on the result: success, a 401 sent
 * to App.Logout.CheckToken to rerun the handler (with ErrorToken as its failure callback), status
 * 0 as no connection, and anything else as a generic error. The QR image path arrives later
 * through a MessagingCenter "ImagenPath" message, and that message is what enables sending the QR.
 */
using System.Windows.Input;
using System.Net;
using System.Net.Http;
using BridaLix.DependencyServices;
using BridaLix.Models;
using BridaLix.Resx;
using BridaLix.Services;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

using System;

using BridaLix.ViewModels.Visits;
using Xamarin.Essentials;

namespace BridaLix.ViewModels.Visits
{
    /*Clase encargada de gestionar las opciones y botones de la página Visitas Personales
     una vez visualizados los detalles de la visita programada*/
    public class VisitDetailPageViewModel : ObservableObject
    {
        #region Variables globales
        /*Comandos que ejecutan diferentes eventos sobre los botones de la página*/
        public Command BorrarVisitaCommand { set; get; }
        public Command VisitaFavoritaCommand { set; get; }
        public Command ReutilizarVisitaCommand { set; get; }
        public Command EnviarQR_Command { set; get; }
        public Command EnviarAccessLink_Command { set; get; }
        public Command CopiarRutaCommand { set; get; }
        /// <summary>
        /// Used to push the preview and reuse pages and to pop this page after a delete. RemovePage
        /// works on Application.Current.MainPage.Navigation instead.
        /// </summary>
        public INavigation Navigation { set; get; }
        /// <summary>
        /// Shows the confirmation before a delete and every result message.
        /// </summary>
        public IDialogService Dialog { set; get; }
        public ICommand ImagePreViewCommand { get; set; }

        /*Variable para obtener la imagen generada para enviar*/
        string pathQRImagen = "";
        /// <summary>
        /// Read once, in the constructor, through GetUserStatus. Its configsGenerales flags choose
        /// which display branch runs.
        /// </summary>
        private ConfigService config = new ConfigService();
        string PhotoUri;

        /// <summary>
        /// Backing field of Noconexion. Favorita refreshes it whenever the response carries a
        /// status description.
        /// </summary>
        bool noconexion;
        /*Variable si esta habilitada la opción del botón de enviar QR*/
        bool _Habilitado;
        /*Variable que controla la visibilidad del modal de carga*/
        bool _indicador;

        /*Variable que contiene los datos de la visita programada*/
        VisitModel _datosVisita;
        #endregion
        /*Propiedades y comportamientos de la página que se mostrarán en la visita*/
        #region Propiedades
        public bool Isfavorite { get => _isfavorite; set => SetProperty(ref _isfavorite, value); }
        /// <summary>
        /// Set to true by every constructor run that reaches that step.
        /// </summary>
        public bool IsRecicleVisible { get => _isRecicleVisible; set => SetProperty(ref _isRecicleVisible, value); }

        public string NoteTitle { get => _noteTitle; set => SetProperty(ref _noteTitle, value); }
        public string Note { get => _note; set => SetProperty(ref _note, value); }
        /// <summary>
        /// True only for a new visit (isNiew). The not-new view hides the date.
        /// </summary>
        public bool ShowVisitDate { get => _showVisitDate; set => SetProperty(ref _showVisitDate, value); }
        public bool IsNoteVisible { get => _isNoteVisible; set => SetProperty(ref _isNoteVisible, value); }
        public bool IsRecilceColumn { get => _isRecilceColumn; set => SetProperty(ref _isRecilceColumn, value); }
        public bool IsFavoriteColumn { get => _isFavoriteColumn; set => SetProperty(ref _isFavoriteColumn, value); }
        public bool IsDeleteColumn { get => _isDeleteColumn; set => SetProperty(ref _isDeleteColumn, value); }
        /// <summary>
        /// Cleared when the QR is spent under the non-QrsNuevos rules or when the visit is not new,
        /// which hides the share button.
        /// </summary>
        public bool IsShereColumn { get => _isShereColumn; set => SetProperty(ref _isShereColumn, value); }
        /// <summary>
        /// Assigned once, at the end of the constructor. The handlers read Id, CodigoQR, Name and
        /// TokenHash from it, and Favorita updates its Favorito after a successful call.
        /// </summary>
        public VisitModel DatosVisita
        {
            set
            {
                SetProperty(ref _datosVisita, value);
            }
            get
            {
                return _datosVisita;
            }
        }
        public bool Noconexion { get=> noconexion; set=>SetProperty(ref noconexion, value); }
        /// <summary>
        /// Stays false until the "ImagenPath" message delivers a saved image path, so the send-QR
        /// option starts disabled.
        /// </summary>
        public bool Habilitado { get => _Habilitado; set => SetProperty(ref _Habilitado, value); }
        /// <summary>
        /// True while a delete or favorite request is being awaited.
        /// </summary>
        public bool Indicador { get => _indicador; set => SetProperty(ref _indicador, value); }
        public bool EsRuta { get => _esRuta; set => SetProperty(ref _esRuta, value); }

        /// <summary>
        /// 0 by default, and 1 when the model does not offer adding to favorites.
        /// </summary>
        public int RecycleColumn { get => _recycleColumn; set => SetProperty(ref _recycleColumn, value); }

        bool _esRuta;
        bool _isRecilceColumn;
        bool _isFavoriteColumn;
        bool _isDeleteColumn;
        bool _isShereColumn;
        string _noteTitle;
        bool _isNoteVisible;
        bool _isfavorite;
        string _note;

        int _recycleColumn;
        #endregion
        /// <summary>
        /// Holds the model passed in. The constructor sets its VisibleQR and VisibleLinkAcceso
        /// flags before publishing it as DatosVisita.
        /// </summary>
        public VisitModel modeloModificado { get; set; }
        bool _showVisitDate, _isRecicleVisible;
        /*Método constructor de la página*/
        public VisitDetailPageViewModel(INavigation navigation, IDialogService dialog, VisitModel model, bool isNiew = true)
        {
            // Any exception during setup is caught and ignored. The steps after the failing one,
            // including command creation and the message subscription, then do not run.
            try
            {
                var status = config.GetUserStatus();
                // Removes the first NewVisitPage found in the main navigation stack, if there is
                // one, before this page's state is built.
                RemovePage(typeof(NewVisitPage));
                modeloModificado = model;
                Navigation = navigation;
                Dialog = dialog;
                RecycleColumn = 0;
                // Example: MostrarAgregarFavorito false gives RecycleColumn 1.
                if (!model.MostrarAgregarFavorito)
                    RecycleColumn = 1;

                IsRecicleVisible = true;
                // isNiew defaults to true. When it is false, the page shows only the reuse note,
                // with the QR, link, share button and date hidden.
                if (isNiew)
                {
                    IsFavoriteColumn = true;
                    IsShereColumn = true;
                    IsDeleteColumn = true;
                    ShowVisitDate = true;
                    // QrsNuevos selects the rule set. When true, the use counter and both
                    // remaining counts are checked; when false, only the remaining entries and
                    // exits are checked.
                    if (status.configsGenerales.QrsNuevos)
                    {
                        // The QR is valid when uses are unlimited and NumeroUsosQR is 0, or when
                        // NumeroUsosQR is positive and both remaining counts are positive.
                        // Example: NumeroUsosQR 3, EntradasRestantes 1 and SalidasRestantes 2 is
                        // valid. The same values with SalidasRestantes 0 fall to the used note, as
                        // does NumeroUsosQR 0 when uses are not unlimited.
                        if ((status.configsGenerales.QRsUsosIlimitados && modeloModificado.NumeroUsosQR == 0) ||
                            (modeloModificado.NumeroUsosQR > 0 && modeloModificado.EntradasRestantes > 0 && modeloModificado.SalidasRestantes > 0))
                        {

                            // TipoVisita 1 shows the QR image. Every other type shows the
                            // access-link note instead.
                            if (model.TipoVisita == 1)
                            {
                                /*Opción que mostrará la imagen del QR en la página*/
                                modeloModificado.VisibleQR = true;
                                IsNoteVisible = false;
                            }
                            else
                            {
                                /*Opción que mostrará el link de acceso para enviarlo al invitado*/
                                NoteTitle = "¡Listo!";
                                Note = "Comparte la invitación pulsando el botón de \"link de acceso\" de abajo";
                                // The link button replaces the QR. EnviarAccessLink shares
                                // TokenHash as the link.
                                modeloModificado.VisibleLinkAcceso = true;
                                modeloModificado.VisibleQR = false;
                                IsNoteVisible = true;
                            }
                        }
                        else
                        {
                            // The spent QR is hidden and the "used" note is shown.
                            modeloModificado.VisibleLinkAcceso = false;
                            modeloModificado.VisibleQR = false;
                            NoteTitle = "Código QR Utilizado";
                            Note = "Para generar una nueva invitación con esta misma información, por favor presione el botón de reutilizar de abajo";
                            IsNoteVisible = true;
                        }
                    }
                    else
                    {
                        // Here either remaining count at 0 means the QR is spent. Example:
                        // EntradasRestantes 2 and SalidasRestantes 0 hides the QR.
                        if ((modeloModificado.EntradasRestantes == 0) || (modeloModificado.SalidasRestantes == 0))
                        {
                            modeloModificado.VisibleQR = false;
                            modeloModificado.VisibleLinkAcceso = false;
                            // Unlike the spent branch under QrsNuevos, this branch also hides the
                            // share column.
                            IsShereColumn = false;
                            NoteTitle = "Código QR Utilizado";
                            Note = "Para generar un nuevo código QR con esta misma información, por favor presione el botón de reutilizar de abajo";
                            IsNoteVisible = true;
                        }
                        else
                        {
                            modeloModificado.VisibleLinkAcceso = false;
                            modeloModificado.VisibleQR = true;
                        }
                    }
                }
                else
                {
                    // A visit opened as not new keeps favorite and delete available, while the QR,
                    // link, share button and date are hidden.
                    IsFavoriteColumn = true;
                    IsDeleteColumn = true;
                    ShowVisitDate = false;
                    modeloModificado.VisibleQR = false;
                    modeloModificado.VisibleLinkAcceso = false;
                    IsShereColumn = false;
                    NoteTitle = "Nota";
                    Note = "Para generar un nuevo código QR con esta misma información, por favor presione el botón de reutilizar de abajo";
                    IsNoteVisible = true;
                }
                // Published only after every visibility flag has been set on the model, so the
                // bound page receives the final flags.
                DatosVisita = modeloModificado;
                // Starts from the model's Favorito and is afterwards kept in step by Favorita.
                Isfavorite = modeloModificado.Favorito;
                /*Comandos que se ejecutarán la pulsar los botones de la página*/
                BorrarVisitaCommand = new Command(BorrarVisita);
                VisitaFavoritaCommand = new Command(Favorita);
                ReutilizarVisitaCommand = new Command(Reutilizar);
                EnviarQR_Command = new Command(EnviarQR);
                CopiarRutaCommand = new Command(CopiarRuta);
                ImagePreViewCommand = new Command(ImagePreView);
                EnviarAccessLink_Command = new Command(EnviarAccessLink);
                // Starts false. Only the ImagenPath handler below turns it on.
                Habilitado = false;
                /*Este envia un mensaje que captura el archivo Guardar imagen para almacenar la imagen en la página*/
                MessagingCenter.Subscribe<IGuardarImagen, string>(this, "ImagenPath", (sender, arg) =>
                {
                    // PhotoUri and pathQRImagen both take the saved image path. EnviarQR reads
                    // pathQRImagen.
                    PhotoUri = arg;
                    this.pathQRImagen = arg;
                    Habilitado = true;
                });
            }
            catch (Exception)
            {

            }
        }

        /*Método que activa el modal de vista previa de la imagen*/
        public async void ImagePreView()
        {
            try
            {
                // No preview opens when CodigoQR is null or empty.
                if (!string.IsNullOrEmpty(DatosVisita.CodigoQR))
                {
                    await Navigation.PushModalAsync(new PreviewPage(DatosVisita.CodigoQR));
                }
            }
            catch
            {

            }
        }

        /*Método que envía el texto de la url para que el usuario la copie*/
        private async void CopiarRuta() 
        {
            try
            {   
                // Copies CodigoQR as plain text. A failure in either await is swallowed by the
                // catch, so no message is shown.
                await Clipboard.SetTextAsync(DatosVisita.CodigoQR);
                await Dialog.Message("Aviso", "Código copiado en el portapapeles para enviarlo al Uber/Didi");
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
                // pathQRImagen stays empty until the ImagenPath message arrives, so a tap before
                // that sends nothing.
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
                // Declining the confirmation returns without sending any request.
                if (await Dialog.MessageActionBool("¿Desea borrar esta visita programada?", "Aviso", "Borrar", "Cancelar"))
                {

                    Indicador = true;

                    var serviceAddress = "visitasProgramadas/Eliminar";
                    var service = new HttpHelper<VisitModel>();
                    // Only Id is filled in. The other fields keep their default values.
                    var model = new VisitModel
                    {
                        Id = DatosVisita.Id
                    };

                    await service.PostServiceDataAsync(serviceAddress, model);
                    // Cleared before the result is examined, so the indicator is hidden while
                    // result messages show.
                    Indicador = false;


                    // Success is judged by StatusDescription equal to "OK", whereas Favorita
                    // checks StatusCode. A 401 goes to CheckToken, which reruns BorrarVisita, and
                    // ErrorToken reports a failed renewal.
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

        /*Método que ejecuta determinada acción ya sea agregar o eliminar de favoritos la visita programada
          envía solicitud de web service*/
        private async void Favorita()
        {
            try
            {

                Indicador = true;

                var serviceAddress = "visitasProgramadas/MarcarFavorita";
                var service = new HttpHelper<VisitModel>();

                // The requested state is the inverse of the current Favorito. Example: false sends
                // true.
                var NuevoEstado = !DatosVisita.Favorito;
                var model = new VisitModel
                {
                    Id = DatosVisita.Id,
                    Favorito = NuevoEstado
                };
                // DatosVisita is not changed before the server answers, so a failed call leaves
                // both Favorito and Isfavorite as they were.
                await service.PostServiceDataAsync(serviceAddress, model);
                Indicador = false;

                // The connection flag is refreshed whenever the response has a status description,
                // whatever the status code.
                if (service.StatusServer.StatusDescription != null)
                {
                    Noconexion = App.Conexion.Conectado(true);
                }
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
                // Copies Id, the name, the vehicle fields, the description and TipoVisita into a
                // new model. Schedule, QR data and favorite state are not carried over.
                var MyModel = new VisitModel
                {
                    Id = DatosVisita.Id,
                    Name = DatosVisita.Name,
                    Placas = DatosVisita.Placas,
                    Vehiculo = DatosVisita.Vehiculo,
                    Color = DatosVisita.Color,
                    Description = DatosVisita.Description,
                    TipoVisita = DatosVisita.TipoVisita
                };
                await Navigation.PushAsync(new NewVisitPage(MyModel));
                // Runs after the push. It removes the first VisitDetailPage from the main
                // navigation stack.
                RemovePage(typeof(VisitDetailPage));
            }
            catch
            {

            }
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

        //metodo para borrar la pagina especificada de la pila de navegacion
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
