/*
 * Backs the detail page of one incident, identified by the id given to the constructor. LoadData
 * fetches the incident and picks a mode from its Atendida value. For 2 or 4 it fills up to three
 * comment slots and offers a new comment unless some comment has TipoAutor 3; for any other value
 * it shows a state picker preset to the current state. SaveState posts the incident with the
 * picked state, and SendComment posts NewComment; when a photo is present in _file, set by
 * TakePhoto or PickPhoto, both then upload it to the comment the server returns. A 401 response
 * hands a rerun of the same method to App.Logout.CheckToken.
 */
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using BridaLix.Models;
using BridaLix.Services;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;

namespace BridaLix
{
    public class IncidentsGuardDetailsViewModel : ObservableObject
    {
        //Propiedades de Observables
        public bool ShowNewCommentButton { get => _showNewCommentButton; set { SetProperty(ref _showNewCommentButton, value); } }
        public bool ShowSelectPicker { get => _showSelectPicker; set { SetProperty(ref _showSelectPicker, value); } }
        /// <summary>
        /// Each image height stays at its earlier value until LoadData finds an image on the
        /// matching comment and sets it to 200; LoadData never sets it back to 0.
        /// </summary>
        public int ImageHeight1 { get => _imageHeight1; set { SetProperty(ref _imageHeight1, value); } }
        public int ImageHeight2 { get => _imageHeight2; set { SetProperty(ref _imageHeight2, value); } }
        public int ImageHeight3 { get => _imageHeight3; set { SetProperty(ref _imageHeight3, value); } }
        public bool ShowCommentLabel { get => _showCommentLabel; set { SetProperty(ref _showCommentLabel, value); } }
        /// <summary>
        /// Atendida mirrors Incidents.Atendida; values 2 and 4, which the picker names Finalizado
        /// and Cancelado, switch the page into comment mode.
        /// </summary>
        public int Atendida { get => _atendida; set { SetProperty(ref _atendida, value); } }
        //Indicador de cambios en State
        public bool StateChange { get => _stateChange; set { SetProperty(ref _stateChange, value); } }
        //Bandera para el ActivityIndicator
        public bool Indicador { get { return _indicador; } set { SetProperty(ref _indicador, value); } }
        public bool Noconexion { get { return _noconexion; } set { SetProperty(ref _noconexion, value); } }
        public bool CommentVisible1 { get => _commentVisible1; set { SetProperty(ref _commentVisible1, value); } }
        public bool CommentVisible2 { get => _commentVisible2; set { SetProperty(ref _commentVisible2, value); } }
        public bool CommentVisible3 { get => _commentVisible3; set { SetProperty(ref _commentVisible3, value); } }
        public bool ShowNewComment { get => _showNewComment; set { SetProperty(ref _showNewComment, value); } }
        /// <summary>
        /// Stays 0 until a photo is taken or picked, then becomes 180 so the preview of the new
        /// comment's image shows.
        /// </summary>
        public int NewMessageHeigth { get => _newMessageHeigth; set { SetProperty(ref _newMessageHeigth, value); } }
        public string NewCommentImage { get => _newCommentImage; set { SetProperty(ref _newCommentImage, value); } }

        //Elementos de la pagina
        public long IncidentId { get; set; }
        public IncidenciasComentariosModel NewComment { get => _newComment; set { SetProperty(ref _newComment, value); } }
        public IncidenciasComentariosModel Comment1 { get => _comment1; set { SetProperty(ref _comment1, value); } }
        public IncidenciasComentariosModel Comment2 { get => _comment2; set { SetProperty(ref _comment2, value); } }
        public IncidenciasComentariosModel Comment3 { get => _comment3; set { SetProperty(ref _comment3, value); } }
        public IndicentStateModel IndicentStateSelected { get => _indicentStateSelected; set { SetProperty(ref _indicentStateSelected, value); } }
        public List<IndicentStateModel> IndicentStates { get => _indicentStates; set { SetProperty(ref _indicentStates, value); } }
        //Modelo que interactua entre View y Model
        public IncidentsModel Incidents { get => _incidents; set { SetProperty(ref _incidents, value); } }
        //Permite mover entre paginas
        public INavigation Navigation { get; set; }
        //Sirve para mostrar mensaje
        public IDialogService Dialog { get; set; }

        //Comandos
        public ICommand ImageComprobanteCommand { get; set; }
        public ICommand ItemSelectedCommand { get; set; }
        public ICommand SaveStateCommand { get; set; }
        public ICommand ReconectarCommand { get; set; }
        public ICommand TakePhotoCommand { get; set; }
        public ICommand PickPhotoCommand { get; set; }
        public ICommand SendCommentCommand { get; set; }

        //Propiedades privadas
        private bool _noconexion;
        private bool _indicador;
        private bool _stateChange;
        //Picker
        private List<IndicentStateModel> _indicentStates;
        private IndicentStateModel _indicentStateSelected;
        //Modelo Incidences
        private IncidentsModel _incidents;
        //Comentarios
        private IncidenciasComentariosModel _comment1;
        private IncidenciasComentariosModel _comment2;
        private IncidenciasComentariosModel _comment3;
        //Archivo de imagen
        MediaFile _file;
        //Comentario nuevo
        IncidenciasComentariosModel _newComment;
        //Visibilidad de comentarios
        bool _commentVisible1;
        bool _commentVisible2;
        bool _commentVisible3;
        //Attended
        int _atendida;
        bool _showCommentLabel;
        bool _showNewComment;
        int _imageHeight1;
        int _imageHeight2;
        int _imageHeight3;
        int _newMessageHeigth;
        public string _newCommentImage;
        /// <summary>
        /// Set together with _file by TakePhoto and PickPhoto; SaveState and SendComment upload an
        /// image only when _file is non-null and this flag is true. Nothing in this class resets
        /// the flag to false.
        /// </summary>
        bool _isTakePhoto;
        bool _showSelectPicker;
        bool _showNewCommentButton;

        //Constructor
        public IncidentsGuardDetailsViewModel(INavigation navigation, IDialogService dialog, long id)
        {
            Navigation = navigation;
            Dialog = dialog;
            IncidentId = id;
            Noconexion = false;
            Indicador = false;
            StateChange = false;
            CommentVisible1 = false;
            CommentVisible2 = false;
            CommentVisible3 = false;
            ShowCommentLabel = false;
            ShowNewComment = false;
            ShowSelectPicker = false;
            ShowNewCommentButton = false;
            NewMessageHeigth = 0;
            // NewComment is the single object bound to the comment entry, and both SaveState and
            // SendComment send it.
            NewComment = new IncidenciasComentariosModel();
            ItemSelectedCommand = new Command(() => { ItemSelected(); });
            SaveStateCommand = new Command(() => { SaveState(); });
            ReconectarCommand = new Command(() => { Reconectar(); });
            ImageComprobanteCommand = new Command<string>(imagen => { ImagePreview(imagen); });
            TakePhotoCommand = new Command(async () => { await TakePhoto(); });
            PickPhotoCommand = new Command(async () => { await PickPhoto(); });
            SendCommentCommand = new Command(() => { SendComment(); });
            // LoadData runs last, after every flag and command is set, and is not awaited, so the
            // constructor returns before the incident arrives.
            LoadData();
        }

        /// <summary>
        /// Metodo que vuelve a cargar los datos de la pagina
        /// </summary>
        public void Reconectar()
        {
            // Clearing the flags first hides the no-connection view before the reload starts.
            Noconexion = false;
            Indicador = false;
            StateChange = false;
            LoadData();
        }

        /// <summary>
        /// Metodo que sirve para cargar los datos de
        /// <see cref="IncidentsModel"/>
        /// con los datos del api y generar el comentario nuevo
        /// </summary>
        public async void LoadData()
        {
            Indicador = true;
            Noconexion = false;
            ShowNewComment = false;
            ShowNewCommentButton = false;

            HttpHelper<IncidentsModel> service = new HttpHelper<IncidentsModel>();
            // The incident id is formatted into the path, e.g. id 15 requests
            // Incidencias/IncidenciaV2_0_8/15.
            IncidentsModel incidencia = await service.GetRestServiceDataAsync(string.Format("Incidencias/IncidenciaV2_0_8/{0}", IncidentId));

            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                Incidents = incidencia;
                Atendida = Incidents.Atendida;
                // In states 2 and 4 the page shows the existing comments and a label instead of
                // the state picker.
                if (Atendida == 2 || Atendida == 4)
                {
                    ShowCommentLabel = true;
                    ShowSelectPicker = false;

                    if (incidencia.IncidenciasComentarios != null)
                    {
                        // The slot counter advances for every comment, but only slots 0, 1 and 2
                        // reach the page. Later comments are not shown but are still checked for
                        // TipoAutor 3. Example: with four comments whose fourth has TipoAutor 3,
                        // slots one to three are filled and the new comment box stays hidden.
                        int slot = 0;
                        bool _redingFinish = false;
                        foreach (IncidenciasComentariosModel com in incidencia.IncidenciasComentarios)
                        {
                            if (slot == 0)
                            {
                                if (!string.IsNullOrEmpty(com.Imagen))
                                {
                                    ImageHeight1 = 200;
                                }
                                Comment1 = com;
                                CommentVisible1 = true;
                            }
                            else if (slot == 1)
                            {
                                if (!string.IsNullOrEmpty(com.Imagen))
                                {
                                    ImageHeight2 = 200;
                                }
                                Comment2 = com;
                                CommentVisible2 = true;
                            }
                            else if (slot == 2)
                            {
                                if (!string.IsNullOrEmpty(com.Imagen))
                                {
                                    ImageHeight3 = 200;
                                }
                                Comment3 = com;
                                CommentVisible3 = true;
                            }

                            // TipoAutor 3 is the author type that SendComment and SaveState stamp
                            // on NewComment; once any such comment exists, no further comment is
                            // offered.
                            if (com.TipoAutor == 3)
                            {
                                _redingFinish = true;
                            }

                            slot++;
                        }

                        if (!_redingFinish)
                        {
                            ShowNewComment = true;
                            ShowNewCommentButton = true;
                        }
                    }
                    else
                    {
                        // An incident in state 2 or 4 with no comment list at all offers the new
                        // comment box straight away.
                        ShowNewComment = true;
                        ShowNewCommentButton = true;
                    }
                }
                else
                {
                    ShowSelectPicker = true;

                    // The picker list is rebuilt on every load in picker mode.
                    SetUpIncidentsState();

                    // The match is by State, not by position, because the list order 0, 1, 3, 2, 4
                    // differs from the numeric order; if no entry matches, IndicentStateSelected
                    // keeps its earlier value.
                    foreach (IndicentStateModel i in IndicentStates)
                    {
                        if (Incidents.Atendida == i.State)
                        {
                            IndicentStateSelected = i;
                        }
                    }
                }
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
            {
                // On 401 CheckToken gets one callback that reruns LoadData and one that forwards
                // an error state to ErrorToken.
                App.Logout.CheckToken(() => { LoadData(); }, (state) => { ErrorToken(state); });
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.NoContent)
            {

            }
            else if ((int)service.StatusServer.StatusCode == 0)
            {
                // Status code 0 is read as no response at all and shows the reconnect view, from
                // which ReconectarCommand reloads.
                Noconexion = true;
            }
            else
            {
                await Dialog.ShowMessage("Ocurrió un error inesperado, por favor inténtelo más tarde", "Aviso");
            }

            Indicador = false;
        }

        /// <summary>
        /// Metodo de Callback que sirve para capturar error que surgen al validar
        /// el token.
        /// 
        /// <code>state = 1</code> es que no hay Internet<br></br>
        /// <code>state = 2</code> sucedio otro error inesperado<br></br>
        /// </summary>
        /// <param name="state"></param>
        public async void ErrorToken(int state)
        {

            // Any state other than 1 or 2 is ignored.
            switch (state)
            {
                case 1:
                    Noconexion = true;
                    break;
                case 2:
                    await Dialog.ShowMessage("Ocurrió un error inesperado, por favor inténtelo más tarde", "Aviso");
                    break;
            }
        }

        /// <summary>
        /// Metodo que sirve para el cambio de estado
        /// de la incidencia
        /// </summary>
        public async void SaveState()
        {
            HttpHelper<IncidentsModel> service = new HttpHelper<IncidentsModel>();

            Indicador = true;
            // The picked state is written into the incident before posting, so
            // IndicentStateSelected must already be set; the server receives the whole Incidents
            // object carrying it.
            Incidents.Atendida = IndicentStateSelected.State;
            Atendida = IndicentStateSelected.State;
            if (Atendida == 2 || Atendida == 4)
            {
                //Revisar si hay un comentario añadido o una imagen
                if (!string.IsNullOrEmpty(NewComment.Comentario) || !(_file is null) && _isTakePhoto == true)
                {
                    // A new comment rides along only for states 2 and 4, and only when it has text
                    // or a photo. TipoAutor 3 marks it so the next LoadData hides the comment box.
                    NewComment.TipoAutor = 3;

                    // The Contains check keeps NewComment from being appended a second time when
                    // SaveState runs again, as it does through the CheckToken rerun.
                    if (Incidents.IncidenciasComentarios != null)
                    {
                        if (!Incidents.IncidenciasComentarios.Contains(NewComment))
                            Incidents.IncidenciasComentarios.Add(NewComment);
                    }
                    else
                    {
                        Incidents.IncidenciasComentarios = new List<IncidenciasComentariosModel>();
                        Incidents.IncidenciasComentarios.Add(NewComment);
                    }
                }
            }

            // The post sends the whole incident and returns one; the comment list of that response
            // tells where the image goes.
            IncidentsModel respuesta = await service.PostServiceDataAsync("Incidencias/EstadoV2_0_8", Incidents);

            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                if (!(_file is null) && _isTakePhoto == true)
                {
                    if (respuesta.IncidenciasComentarios != null)
                    {
                        // The image is uploaded against the Id of the first comment in the
                        // response.
                        IncidenciasComentariosModel comentario = respuesta.IncidenciasComentarios[0];

                        await service.PostServiceFileAsync("Incidencias/ImagenNuevoComentario/" + comentario.Id.ToString(), _file);

                        // The outcome of the upload is read from ResponseMessage rather than
                        // StatusServer.
                        if (service.ResponseMessage.StatusCode == HttpStatusCode.OK)
                        {
                            if (Atendida == 2 || Atendida == 4)
                            {
                                // Only states 2 and 4 reload, since only they switch the page into
                                // comment mode. LoadData is not awaited, so the success message
                                // shows while the reload is still running.
                                LoadData();
                            }

                            await Dialog.ShowMessage("Estado actualizado correctamente", "Aviso");
                        }
                        else if ((int)service.ResponseMessage.StatusCode == 0)
                        {
                            await Dialog.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                            Noconexion = true;
                        }
                        else
                        {
                            await Dialog.ShowMessage("Error enviando Comentario por favor inténtelo más tarde", "Aviso");
                        }
                    }

                }
                else
                {
                    if (Atendida == 2 || Atendida == 4)
                    {
                        LoadData();
                    }
                    await Dialog.ShowMessage("Estado actualizado correctamente", "Aviso");
                }
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
            {
                Noconexion = false;
                // The rerun calls SaveState again with the same picked state and the same
                // NewComment.
                App.Logout.CheckToken(() => { SaveState(); }, (state) => { ErrorToken(state); });
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.NoContent)
            {
                Noconexion = false;
            }
            else if ((int)service.StatusServer.StatusCode == 0)
            {
                Noconexion = true;
            }
            else
            {
                await Dialog.ShowMessage("Ocurrió un error inesperado, por favor inténtelo más tarde", "Aviso");
            }

            // The spinner is cleared on every path, including the 401 branch, once CheckToken has
            // been started.
            Indicador = false;
        }

        /// <summary>
        /// Metodo que el guardian llamara al guardar un comentario
        /// </summary>
        public async void SendComment()
        {
            HttpHelper<IncidenciasComentariosModel> service = new HttpHelper<IncidenciasComentariosModel>();

            Indicador = true;

            // TipoAutor 3 and the incident's Id are stamped on NewComment before posting; after
            // the reload, that author type makes LoadData hide the comment box.
            NewComment.TipoAutor = 3;
            NewComment.IncidenciasId = Incidents.Id;

            // The server returns the saved comment, and the image upload needs its Id.
            IncidenciasComentariosModel comentario = await service.PostServiceDataAsync("Incidencias/GuardarComentario", NewComment);

            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                // The image follows only when a photo was taken or picked; otherwise the page
                // reloads right away.
                if (!(_file is null) && _isTakePhoto == true)
                {
                    if (comentario != null)
                    {
                        await service.PostServiceFileAsync("Incidencias/ImagenNuevoComentario/" + comentario.Id.ToString(), _file);

                        if (service.ResponseMessage.StatusCode == HttpStatusCode.OK)
                        {
                            LoadData();
                            await Dialog.ShowMessage("Comentario enviado correctamente", "Aviso");
                        }
                        else if ((int)service.ResponseMessage.StatusCode == 0)
                        {
                            await Dialog.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                            Noconexion = true;
                        }
                        else
                        {
                            await Dialog.ShowMessage("Error enviando Comentario por favor inténtelo más tarde", "Aviso");
                        }
                    }

                }
                else
                {
                    LoadData();
                    await Dialog.ShowMessage("Comentario enviado correctamente", "Aviso");
                }
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
            {
                Noconexion = false;
                // The rerun sends the same NewComment again.
                App.Logout.CheckToken(() => { SendComment(); }, (state) => { ErrorToken(state); });
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.NoContent)
            {
                Noconexion = false;
            }
            else if ((int)service.StatusServer.StatusCode == 0)
            {
                Noconexion = true;
            }
            else
            {
                await Dialog.ShowMessage("Ocurrió un error inesperado, por favor inténtelo más tarde", "Aviso");
            }

            Indicador = false;
        }

        /// <summary>
        /// Metodo que sirve cuando se hace un cambio
        /// en el combo
        /// </summary>
        public void ItemSelected()
        {
            // StateChange is set on every picker change and is reset only by the constructor and
            // Reconectar.
            StateChange = true;

            // Picking Finalizado (2) or Cancelado (4) opens the comment entry whose text and photo
            // SaveState then attaches; any other state hides it.
            if (IndicentStateSelected.State == 2 || IndicentStateSelected.State == 4)
            {
                ShowNewComment = true;
                ShowCommentLabel = true;
            }
            else
            {
                ShowNewComment = false;
                ShowCommentLabel = false;
            }

        }
        /// <summary>
        /// Metodo que usa la camara
        /// </summary>
        /// <returns></returns>
        public async Task TakePhoto()
        {
            try
            {
                // Initialize has to complete before the availability checks and the capture call
                // can use CrossMedia.Current.
                await CrossMedia.Current.Initialize();
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await Dialog.ShowMessage("Problema con la cámara", "Aviso");
                }

                _file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    Directory = "Bridalix photos",
                    Name = "ImageObtenida",
                    PhotoSize = PhotoSize.Small,
                    CompressionQuality = 45
                });

                // A null result returns early: _file is now null, so nothing is uploaded, while
                // NewCommentImage, NewMessageHeigth and _isTakePhoto keep their earlier values.
                if (_file is null)
                    return;

                // The file path feeds the preview, the height of 180 makes it visible, and
                // _isTakePhoto lets SaveState and SendComment upload _file.
                NewCommentImage = _file.Path;
                NewMessageHeigth = 180;
                _isTakePhoto = true;
            }
            catch
            {
                await Dialog.ShowMessage("Problema con la cámara", "Aviso");
            }
        }

        /// <summary>
        /// Metodo que llama a la galeria
        /// </summary>
        /// <returns></returns>
        public async Task PickPhoto()
        {

            try
            {
                await CrossMedia.Current.Initialize();
                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    await Dialog.ShowMessage("Problema al obtener la imagen", "Aviso");
                }

                // Uses the same PhotoSize.Small and quality 45 as TakePhoto, so both sources
                // produce files of the same settings.
                _file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                {
                    PhotoSize = PhotoSize.Small,
                    CompressionQuality = 45
                });

                // As in TakePhoto, a null result leaves _file null while the preview fields and
                // _isTakePhoto keep their earlier values.
                if (_file is null)
                    return;

                NewCommentImage = _file.Path;
                NewMessageHeigth = 180;
                _isTakePhoto = true;
            }
            catch
            {
                await Dialog.ShowMessage("Problema al obtener la imagen", "Aviso");
            }
        }

        private async void ImagePreview(string imagen)
        {
            try
            {
                // A comment's tap passes its own image; the incident's tap passes none and shows
                // the incident's image. The preview opens only when there is an image path.
                imagen = string.IsNullOrEmpty(imagen) ? Incidents.Imagen : imagen;
                if (imagen != null && imagen != "")
                {
                    await Navigation.PushModalAsync(new PreviewPage(imagen));
                }
            }
            catch
            {

            }
            
        }

        /// <summary>
        /// Metodo que sirve para establecer un picker
        /// modificar el state de una incidencia solamente
        /// </summary>
        public void SetUpIncidentsState()
        {
            // States are listed in display order 0, 1, 3, 2, 4, so a picker index is not a state
            // value; callers read State from the chosen entry.
            List<IndicentStateModel> _indicents = new List<IndicentStateModel>();
            _indicents.Add(new IndicentStateModel() 
            { 
                Name = "Sin procesar", 
                State = 0 
            });
            _indicents.Add(new IndicentStateModel()
            {
                Name = "Trabajando en ello", 
                State = 1
            });
            _indicents.Add(new IndicentStateModel()
            { 
                Name = "En pausa", 
                State = 3
            });
            _indicents.Add(new IndicentStateModel()
            { 
                Name = "Finalizado", 
                State = 2
            });
            _indicents.Add(new IndicentStateModel()
            {
                Name = "Cancelado", 
                State = 4
            });

            // Assigning through the property raises a change notification, so the picker is
            // rebound to the new list on each call.
            IndicentStates = _indicents;
        }
    }
}
