/*
 * Backs an incident details screen: it holds the selected incident, shows up to three of its
 * comments fetched from the server, and lets the user send a reply with an optional photo, or
 * edit, delete or cancel the incident depending on its Atendida value. The constructor wires the
 * commands, subscribes to the "RecargarIncidente" message (which runs LoadData), sets action
 * visibility and starts GetComments. LoadData refetches the incident and then re-runs
 * SetActionsVisibility and GetComments against the fresh copy. TakePhoto and PickPhoto keep the
 * chosen MediaFile in _file and set _isTakePhoto. EnviarComentario posts the comment first and
 * only then uploads _file under the id the server returns. Unauthorized responses go to
 * App.Logout.CheckToken, with the same method as the retry and ErrorToken as the failure callback.
 */
using BridaLix.Helpers;
using BridaLix.Models;
using BridaLix.Services;
using BridaLix.ViewModels.Main;
using BridaLix.Views.Incidents;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BridaLix.ViewModels.Incidents
{
    public class IncidentDetailsPageViewModel : ObservableObject
    {
        /// <summary>
        /// Replaced as a whole by LoadData; the command lambdas read this property when they run,
        /// so after a reload they act on the refreshed incident.
        /// </summary>
        IncidentsModel _incidenciasSelected;
        public IncidentsModel IncidenciasSelected {
            get { return  _incidenciasSelected; }
            set { SetProperty(ref _incidenciasSelected, value); }
        }

        List<IncidenciasComentariosModel> _commentsList;
        public List<IncidenciasComentariosModel> CommentsList
        {
            get { return _commentsList; }
            set { SetProperty(ref _commentsList, value); }
        }

        /// <summary>
        /// Fixed display slots for the first three comments in server order; GetComments never
        /// places a fourth or later comment in a slot.
        /// </summary>
        IncidenciasComentariosModel _comment1;
        public IncidenciasComentariosModel Comment1
        {
            get { return _comment1; }
            set { SetProperty(ref _comment1, value); }
        }

        IncidenciasComentariosModel _comment2;
        public IncidenciasComentariosModel Comment2
        {
            get { return _comment2; }
            set { SetProperty(ref _comment2, value); }
        }

        IncidenciasComentariosModel _comment3;
        public IncidenciasComentariosModel Comment3
        {
            get { return _comment3; }
            set { SetProperty(ref _comment3, value); }
        }

        /// <summary>
        /// Cleared at the start of each GetComments call and set again only for the slots it fills.
        /// </summary>
        bool _commentVisible1;
        public bool CommentVisible1
        {
            get { return _commentVisible1; }
            set { SetProperty(ref _commentVisible1, value); }
        }

        bool _commentVisible2;
        public bool CommentVisible2
        {
            get { return _commentVisible2; }
            set { SetProperty(ref _commentVisible2, value); }
        }

        bool _commentVisible3;
        public bool CommentVisible3
        {
            get { return _commentVisible3; }
            set { SetProperty(ref _commentVisible3, value); }
        }

        /// <summary>
        /// 0 hides the pending photo preview; TakePhoto and PickPhoto set it to 180 once a file is
        /// chosen.
        /// </summary>
        int _newMessageHeigth = 0;
        public int NewMessageHeigth
        {
            get { return _newMessageHeigth; }
            set { SetProperty(ref _newMessageHeigth, value); }
        }

        /// <summary>
        /// True once a photo has been chosen; EnviarComentario then accepts an empty text and
        /// uploads _file after the comment is saved.
        /// </summary>
        bool _isTakePhoto;

        string _newCommentImage;
        public string NewCommentImage
        {
            get { return _newCommentImage; }
            set { SetProperty(ref _newCommentImage, value); }
        }

        IncidenciasComentariosModel _newComment;
        public IncidenciasComentariosModel NewComment
        {
            get { return _newComment; }
            set { SetProperty(ref _newComment, value); }
        }

        bool _commentSend;

        /// <summary>
        /// Reply box; GetComments shows it only for Atendida 2 or 4 when no fetched comment has
        /// TipoAutor 2, or when the server answers NoContent.
        /// </summary>
        bool _showNewComment;
        public bool ShowNewComment
        {
            get { return _showNewComment; }
            set { SetProperty(ref _showNewComment, value); }
        }

        /// <summary>
        /// Starts at 0; GetComments sets it to 200 when the matching slot's comment has a non-empty
        /// Imagen.
        /// </summary>
        int _imageHeight1;
        public int ImageHeight1 {
            get { return _imageHeight1; }
            set { SetProperty(ref _imageHeight1, value); }
        }

        int _imageHeight2;
        public int ImageHeight2
        {
            get { return _imageHeight2; }
            set { SetProperty(ref _imageHeight2, value); }
        }

        int _imageHeight3;
        public int ImageHeight3
        {
            get { return _imageHeight3; }
            set { SetProperty(ref _imageHeight3, value); }
        }

        bool _showCommentLabel = false;
        public bool ShowCommentLabel
        {
            get { return _showCommentLabel; }
            set { SetProperty(ref _showCommentLabel, value); }
        }

        bool _isVisibleBorrarEditar;
        public bool IsVisibleBorrarEditar
        {
            get { return _isVisibleBorrarEditar; }
            set { SetProperty(ref _isVisibleBorrarEditar, value); }
        }

        bool _isVisibleCancelar;
        public bool IsVisibleCancelar
        {
            get { return _isVisibleCancelar; }
            set { SetProperty(ref _isVisibleCancelar, value); }
        }

        /// <summary>
        /// Mirrors the incident's Atendida for the view; CancelarIncidente sets it to 4 locally
        /// without changing the model object.
        /// </summary>
        int _intAtendida;
        public int IntAtendida
        {
            get { return _intAtendida; }
            set { SetProperty(ref _intAtendida, value); }
        }

        /// <summary>
        /// Raised on status 0 responses, when ErrorToken receives 1, and from
        /// App.Conexion.Conectado after delete or cancel.
        /// </summary>
        bool _noconexion = false;
        public bool Noconexion
        {
            get { return _noconexion; }
            set { SetProperty(ref _noconexion, value); }
        }

        /// <summary>
        /// Busy flag that stays true while a send, delete or cancel request is in flight.
        /// </summary>
        bool _indicador;
        public bool Indicador
        {
            get { return _indicador; }
            set { SetProperty(ref _indicador, value); }
        }

        public ICommand TakePhotoCommand { get; set; }
        public ICommand PickPhotoCommand { get; set; }
        public ICommand EditarIncidentCommand { get; set; }
        public ICommand BorrarIncidentCommand { get; set; }
        public ICommand CancelarIncidenteCommand { get; set; }
        public ICommand ImageComprobanteCommand { get; set; }
        public ICommand ImageComprobanteCommand1 { get; set; }
        public ICommand ImageComprobanteCommand2 { get; set; }
        public ICommand ImageComprobanteCommand3 { get; set; }
        public ICommand EnviarComentarioCommand { get; set; }

        public IDialogService Dialog { get; set; }

        public INavigation Navigation { get; set; }

        public ISectionService Section { get; set; }
        /// <summary>
        /// Last media file chosen from the camera or gallery; it is overwritten on each attempt and
        /// becomes null when the user cancels.
        /// </summary>
        Plugin.Media.Abstractions.MediaFile _file;

        public IncidentDetailsPageViewModel(INavigation nav, IDialogService dialog, ISectionService section, IncidentsModel model) : base(false)
        {
            Navigation = nav;
            Dialog = dialog;
            Section = section;
            IncidenciasSelected = model;
            NewMessageHeigth = 0;
            ImageHeight1 = 0;
            ImageHeight2 = 0;
            ImageHeight3 = 0;
            ShowCommentLabel = false;
            NewComment = new IncidenciasComentariosModel();


            Section.SetCurrentPage(AppPages.IncidentDetailsPage);

            // Each lambda passes IncidenciasSelected as it is at execution time, not as it was
            // when the constructor ran.
            EditarIncidentCommand = new Command(() => EditarIncident(IncidenciasSelected));
            BorrarIncidentCommand = new Command(() => BorrarIncident(IncidenciasSelected));
            CancelarIncidenteCommand = new Command(() => CancelarIncidente(IncidenciasSelected));
            ImageComprobanteCommand = new Command(() => ImagePreview());
            ImageComprobanteCommand1 = new Command(() => ImagePreviewComment(1));
            ImageComprobanteCommand2 = new Command(() => ImagePreviewComment(2));
            ImageComprobanteCommand3 = new Command(() => ImagePreviewComment(3));
            TakePhotoCommand = new Command(async () => await TakePhoto());
            PickPhotoCommand = new Command(async () => await PickPhoto());
            EnviarComentarioCommand = new Command(() => EnviarComentario());

            // Only messages sent by a MainPageViewModel reach this handler; the string argument is
            // ignored and the handler simply reloads.
            MessagingCenter.Subscribe<MainPageViewModel, string>(this, "RecargarIncidente", (sender, arg) => {
                LoadData();
            });

            // Uses the constructor argument; it must run before any command is used, because the
            // flags default to false.
            SetActionsVisibility(model);

            IntAtendida = model.Atendida;
            GetComments();
        }

        /// <summary>
        /// Atendida 0 shows edit and delete; 1 or 3 shows cancel; any other value, such as 2 or 4,
        /// shows neither. For example, Atendida 3 gives IsVisibleBorrarEditar false and
        /// IsVisibleCancelar true. The command handlers check the same conditions again.
        /// </summary>
        void SetActionsVisibility(IncidentsModel model)
        {
            if (model.Atendida == 0)
            {
                IsVisibleBorrarEditar = true;
            }
            else
            {
                IsVisibleBorrarEditar = false;
            }

            if (model.Atendida == 1 || model.Atendida == 3)
            {
                IsVisibleCancelar = true;
            }
            else
            {
                IsVisibleCancelar = false;
            }
        }

        /// <summary>
        /// Async void, so callers never wait for it and exceptions are swallowed. On Unauthorized
        /// it hands itself to CheckToken as the retry; any other status leaves the current state as
        /// it is.
        /// </summary>
        private async void LoadData()
        {
            try
            {
                HttpHelper<IncidentsModel> service = new HttpHelper<IncidentsModel>();
                IncidentsModel result = await service.GetRestServiceDataAsync(string.Format("Incidencias/Incidencia/{0}", IncidenciasSelected.Id));
                if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                {
                    // Must be assigned before GetComments, which reads Atendida and Id from this
                    // property.
                    IncidenciasSelected = result;
                    IntAtendida = IncidenciasSelected.Atendida;
                    SetActionsVisibility(IncidenciasSelected);
                    GetComments();
                }
                else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
                {
                    App.Logout.CheckToken(LoadData, ErrorToken);
                }
            }
            catch
            {

            }
        }


        /// <summary>
        /// Fetches comments only when Atendida is 2 or 4; otherwise it leaves every slot, the label
        /// and the reply box hidden. The first three results fill Comment1 to Comment3, and every
        /// result, including ones past the third, is checked for TipoAutor 2. Example: TipoAutor
        /// values 1, 2, 1 fill three slots, set yaTeoa and keep the reply box hidden; a single
        /// comment with TipoAutor 1 fills slot 1 and shows the reply box.
        /// </summary>
        public async void GetComments()
        {
            try
            {
                // These resets run before the request, so earlier slots disappear even if the
                // fetch then fails.
                ShowNewComment = false;
                CommentVisible1 = false;
                CommentVisible2 = false;
                CommentVisible3 = false;
                ShowCommentLabel = false;

                if (IncidenciasSelected.Atendida == 2 || IncidenciasSelected.Atendida == 4)
                {
                    ShowCommentLabel = true;
                    HttpHelper<List<IncidenciasComentariosModel>> service = new HttpHelper<List<IncidenciasComentariosModel>>();
                    List<IncidenciasComentariosModel> result = await service.GetRestServiceDataAsync(string.Format("Incidencias/Comentarios/{0}", IncidenciasSelected.Id));
                    if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                    {
                        int cont = 0;
                        bool yaTeoa = false;
                        foreach (IncidenciasComentariosModel item in result)
                        {
                            if (cont == 0)
                            {
                                if (!string.IsNullOrEmpty(item.Imagen))
                                {
                                    ImageHeight1 = 200;
                                }
                                Comment1 = item;
                                CommentVisible1 = true;
                            }
                            else if (cont == 1)
                            {
                                if (!string.IsNullOrEmpty(item.Imagen))
                                {
                                    ImageHeight2 = 200;
                                }
                                Comment2 = item;
                                CommentVisible2 = true;
                            }
                            else if (cont == 2)
                            {
                                if (!string.IsNullOrEmpty(item.Imagen))
                                {
                                    ImageHeight3 = 200;
                                }
                                Comment3 = item;
                                CommentVisible3 = true;
                            }
                            // Comments sent from this page are posted with TipoAutor 2 by
                            // EnviarComentario, so after a successful send and reload the reply
                            // box stays hidden.
                            if (item.TipoAutor == 2)
                            {
                                yaTeoa = true;
                            }
                            cont++;
                        }

                        if (!yaTeoa)
                        {
                            ShowNewComment = true;
                        }
                    }
                    else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        App.Logout.CheckToken(GetComments, ErrorToken);
                    }
                    else if (service.StatusServer.StatusCode == HttpStatusCode.NoContent)
                    {
                        // NoContent means there are no comments yet, so the user may post the
                        // first one.
                        ShowNewComment = true;
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Failure callback for App.Logout.CheckToken; only state 1 marks the page as offline, and
        /// other values are ignored.
        /// </summary>
        public void ErrorToken(int state)
        {
            if (state == 1)
            {
                Noconexion = true;
            }
        }

        /// <summary>
        /// Needs either text or a chosen photo. It saves the comment, then uploads _file to a path
        /// built from the returned comment's Id. Status 0 is treated as no connection. Unauthorized
        /// retries the whole send through CheckToken.
        /// </summary>
        public async void EnviarComentario()
        {
            try
            {
                if (string.IsNullOrEmpty(NewComment.Comentario) && !_isTakePhoto)
                {
                    await Dialog.ShowMessage("Por favor agregue un comentario o imagen", "Aviso");
                }
                else
                {
                    Indicador = true;
                    Noconexion = false;
                    HttpHelper<IncidenciasComentariosModel> service = new HttpHelper<IncidenciasComentariosModel>();

                    // TipoAutor 2 is the value GetComments uses to hide the reply box.
                    NewComment.TipoAutor = 2;
                    NewComment.IncidenciasId = IncidenciasSelected.Id;



                    IncidenciasComentariosModel comment = await service.PostServiceDataAsync("Incidencias/GuardarComentario", NewComment);

                    if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                    {
                        // If a photo was flagged but _file is null, the comment is treated as
                        // text-only and the else branch runs.
                        if (_isTakePhoto && _file != null)
                        {
                            // The same helper instance is reused, so StatusServer now reports the
                            // upload rather than the comment post.
                            await service.PostServiceFileAsync("Incidencias/ImagenNuevoComentario/" + comment.Id.ToString(), _file);
                            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                            {
                                // LoadData is async void and is not awaited, so the confirmation
                                // dialog appears while the reload is still running.
                                LoadData();
                                await Dialog.ShowMessage("Comentario enviado", "Aviso");
                            }
                            else if (service.StatusServer.StatusCode == 0)
                            {
                                await Dialog.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                                Noconexion = true;
                            }
                            else
                            {
                                await Dialog.ShowMessage("Error enviando Comentario por favor inténtelo más tarde", "Aviso");
                            }
                        }
                        else
                        {
                            LoadData();
                            await Dialog.ShowMessage("Comentario envido", "Aviso");
                        }
                    }
                    else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        App.Logout.CheckToken(EnviarComentario, ErrorToken);
                    }
                    else if (service.StatusServer.StatusCode == 0)
                    {
                        await Dialog.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                        Noconexion = true;
                    }
                    else
                    {
                        await Dialog.ShowMessage("Error enviando comentario por favor inténtelo más tarde", "Aviso");
                    }

                    Indicador = false;
                }
            }
            catch
            {
                await Dialog.ShowMessage("Error al enviar el incidente", "Error");
            }
            // Repeated after the try so the indicator is also cleared when the catch block runs.
            Indicador = false;
        }

        /// <summary>
        /// After the availability message it still goes on to the capture call, and any exception
        /// from that call shows the same message. A small photo at quality 45 is requested.
        /// </summary>
        public async Task TakePhoto()
        {
            try
            {
                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await Dialog.ShowMessage("Problema con la cámara", "Aviso");
                }

                // Only this fixed name is written to NewComment.Imagen; the image bytes travel
                // separately through the file upload.
                string pictureName = "ImageObtenida"; ;
                 MediaFile file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    Directory = "Bridalix photos",
                    Name = pictureName,
                    PhotoSize = Plugin.Media.Abstractions.PhotoSize.Small,
                    CompressionQuality = 45
                });

                _file = file;

                // A null result means the capture was cancelled, so any earlier pending photo is
                // discarded as well.
                if (_file == null)
                {
                    ClearNewCommentImage();
                    return;
                }

                NewComment.Imagen = pictureName;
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
        /// A cancelled camera or picker leaves the pending comment without an image.
        /// </summary>
        void ClearNewCommentImage()
        {
            // With the flag reset, EnviarComentario again requires comment text.
            _isTakePhoto = false;
            NewComment.Imagen = null;
            NewCommentImage = null;
            NewMessageHeigth = 0;
        }

        /// <summary>
        /// Same flow as TakePhoto but uses the gallery picker, which receives no directory or name;
        /// pictureName is only stored in NewComment.Imagen.
        /// </summary>
        public async Task PickPhoto()
        {
            try
            {
                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    await Dialog.ShowMessage("Problema al obtener la imagen", "Aviso");
                }

                string pictureName = "ImageObtenida"; ;

                MediaFile file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                {
                    PhotoSize = Plugin.Media.Abstractions.PhotoSize.Small,
                    CompressionQuality = 45
                });

                _file = file;

                if (_file == null)
                {
                    ClearNewCommentImage();
                    return;
                }

                NewComment.Imagen = pictureName;
                NewCommentImage = _file.Path;
                NewMessageHeigth = 180;
                _isTakePhoto = true;
            }
            catch
            {
                await Dialog.ShowMessage("Problema al obtener la imagen", "Aviso");
            }
        }

        /// <summary>
        /// Allowed only for Atendida 1 or 3. Confirmation compares the action sheet result with the
        /// literal "Sí". Success is judged by StatusDescription equal to "OK", not by StatusCode.
        /// On success the page broadcasts "RecargarIncidentes" and sets IntAtendida to 4, which
        /// hides cancel; the model's own Atendida is left unchanged.
        /// </summary>
        async void CancelarIncidente(IncidentsModel model)
        {

            if (model.Atendida == 1 || model.Atendida == 3) //Si esta activa u oculta se puede cancelar
            {
                string result = await Dialog.ShowActionSheet("¿Desea cancelar el incidente?", "No", "Sí");
                if(result == "Sí")
                {
                    Indicador = true;
                    HttpHelper<IncidentsModel> service = new HttpHelper<IncidentsModel>();
                    IncidentsModel comprobanteNuevo = await service.PostServiceDataAsync("Incidencias/CancelarIncidente", model);
                    if (service.StatusServer.StatusDescription == "OK")
                    {
                        MessagingCenter.Send(this, "RecargarIncidentes", "");
                        IntAtendida = 4;
                        IsVisibleCancelar = false;
                        // Noconexion takes whatever App.Conexion.Conectado returns, passing true
                        // here on success and false on failure.
                        Noconexion = App.Conexion.Conectado(true);
                    }
                    else
                    {
                        Noconexion = App.Conexion.Conectado(false);
                    }

                    Indicador = false;
                }
            }
        }
        /// <summary>
        /// Allowed only for Atendida 0. After the same "Sí" confirmation and "OK" check, it
        /// broadcasts "RecargarIncidentes" and pops this page.
        /// </summary>
        async void BorrarIncident(IncidentsModel model)
        {

            if (model.Atendida == 0)
            {
                string result = await Dialog.ShowActionSheet("¿Desea borrar el incidente?", "No", "Sí");
                if (result == "Sí")
                {
                    Indicador = true;
                    HttpHelper<IncidentsModel> service = new HttpHelper<IncidentsModel>();
                    IncidentsModel comprobanteNuevo = await service.PostServiceDataAsync("Incidencias/BorrarIncidente", model);
                    if (service.StatusServer.StatusDescription == "OK")
                    {
                        MessagingCenter.Send(this, "RecargarIncidentes", "");
                        await Navigation.PopAsync();
                    }
                    else
                    {
                        Noconexion = App.Conexion.Conectado(false);
                    }

                    Indicador = false;
                }
            }
        }
        /// <summary>
        /// Only for Atendida 0; it opens the editor on the same model object and navigation stack.
        /// </summary>
        async void EditarIncident(IncidentsModel model)
        {

            if (model.Atendida == 0)
            {
                await Navigation.PushAsync(new IncidentNewPage(model, Navigation));
            }
        }

        /// <summary>
        /// Opens a modal preview only when the incident has a non-null, non-empty Imagen; errors
        /// from navigation are swallowed.
        /// </summary>
        async void ImagePreview()
        {
            try
            {
                if (IncidenciasSelected.Imagen != null && IncidenciasSelected.Imagen != "")
                {
                    await Navigation.PushModalAsync(new PreviewPage(IncidenciasSelected.Imagen));
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// The number comes from ImageComprobanteCommand1 to 3; any other value does nothing. If
        /// the chosen slot has never been filled, its comment is null and the resulting exception
        /// is swallowed by the catch.
        /// </summary>
        async void ImagePreviewComment(int seleccionado)
        {
            try
            {
                if (seleccionado == 1 && Comment1.Imagen != null && Comment1.Imagen != "")
                {
                    await Navigation.PushModalAsync(new PreviewPage(Comment1.Imagen));
                }
                else if (seleccionado == 2 && Comment2.Imagen != null && Comment2.Imagen != "")
                {
                    await Navigation.PushModalAsync(new PreviewPage(Comment2.Imagen));
                }
                else if (seleccionado == 3 && Comment3.Imagen != null && Comment3.Imagen != "")
                {
                    await Navigation.PushModalAsync(new PreviewPage(Comment3.Imagen));
                }
            }
            catch
            {

            }
        }
    }
}
