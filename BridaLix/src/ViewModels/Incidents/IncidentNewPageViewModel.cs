/*
 * Backs the page that creates or edits an incident. The three-argument constructor starts from an
 * empty IncidentsModel and binds AddIncidentCommand to EnviarIncident. The four-argument
 * constructor edits a given model and binds the same command to EditarIncident. TakePhoto and
 * PickPhoto fill _file, IncidenteFoto and _isTakePhoto, which the send methods later read to set
 * the image name and upload the file. Both send methods require a title and a description, post
 * the model, and then upload the photo to "Incidencias/ImagenNuevoIncidente/" plus the id from the
 * response. An Unauthorized reply goes to App.Logout.CheckToken, with the same method as retry and
 * ErrorToken as the failure handler.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using BridaLix.Models;
using BridaLix.Services;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;

namespace BridaLix.ViewModels.Incidents
{
    public class IncidentNewPageViewModel : ObservableObject
    {
        private INavigation navigation { get; set; }

        /// <summary>
        /// The photo taken or picked most recently. It is null until one succeeds, and a cancelled
        /// capture keeps the previous one.
        /// </summary>
        private MediaFile _file;

        private IDialogService _DialogService { get; set; }

        private IConfigService _ConfigService { get; set; }

        private IncidentsModel _nuevaIncidencia;

        private string _incidenteFoto;

        /// <summary>
        /// Copied into NuevaIncidencia.Tipo just before each send.
        /// </summary>
        private int _atendidaSeleccionada;

        private bool _isVisiblePreview;

        private bool _indicador;

        private bool _incidentsVisible;

        private bool _noconexion;

        /// <summary>
        /// Set to true by a successful take or pick. EnviarIncident uploads the image only when
        /// this is true, while EditarIncident checks _file instead.
        /// </summary>
        private bool _isTakePhoto;

        /// <summary>
        /// The incident returned by the first successful POST in EnviarIncident. Once it is set,
        /// later sends skip the POST and only retry the image upload, so a failed upload does not
        /// create a second incident.
        /// </summary>
        private IncidentsModel _incidenteCreado;
        public string IncidenteFoto
        {
            get
            {
                return _incidenteFoto;
            }
            set
            {
                SetProperty(ref _incidenteFoto, value, nameof(IncidenteFoto));
            }
        }

        public int AtendidaSeleccionada
        {
            get
            {
                return _atendidaSeleccionada;
            }

            set
            {
                SetProperty(ref _atendidaSeleccionada, value, nameof(AtendidaSeleccionada));
            }
        }

        public bool IsVisiblePreview
        {
            get
            {
                return _isVisiblePreview;
            }

            set
            {
                SetProperty(ref _isVisiblePreview, value, nameof(IsVisiblePreview));
            }
        }

        public bool IncidentsVisible
        {
            get
            {
                return _incidentsVisible;
            }
            set
            {
                SetProperty(ref _incidentsVisible, value, nameof(IncidentsVisible));
            }
        }

        public bool Indicador
        {
            get
            {
                return _indicador;
            }

            set
            {
                SetProperty(ref _indicador, value, nameof(Indicador));
            }
        }

        public bool Noconexion
        {
            get
            {
                return _noconexion;
            }

            set
            {
                SetProperty(ref _noconexion, value, nameof(Noconexion));
            }
        }

        public IncidentsModel NuevaIncidencia
        {
            get
            {
                return _nuevaIncidencia;
            }

            set
            {
                SetProperty(ref _nuevaIncidencia, value, nameof(NuevaIncidencia));
            }
        }


        public ICommand AddIncidentCommand { get; set; }
        public ICommand TakePhotoCommand { get; set; }
        public ICommand PickPhotoCommand { get; set; }
        public ICommand ImagePreviewCommand { get; set; }


        public IncidentNewPageViewModel(INavigation nav, IDialogService dialogService,
            IConfigService configService)
        {
            navigation = nav;
            _DialogService = dialogService;
            _ConfigService = configService;
            _isTakePhoto = false;
            NuevaIncidencia = new IncidentsModel();
            AddIncidentCommand = new Command(() => { EnviarIncident(); });
            TakePhotoCommand = new Command(async () => { await TakePhoto(); });
            PickPhotoCommand = new Command(async () => { await PickPhoto(); });
            ImagePreviewCommand = new Command(() => { ImagePreview(); });
            IsVisiblePreview = false;
            IncidentsVisible = true;
        }

        /// <summary>
        /// Edit constructor. NuevaIncidencia is the caller's model instance itself, and
        /// IncidenteFoto starts from its stored Imagen. _isTakePhoto keeps its default of false
        /// until a photo is taken or picked.
        /// </summary>
        public IncidentNewPageViewModel(INavigation nav, IDialogService dialogService,
            IConfigService configService, IncidentsModel model)
        {
            navigation = nav;
            _DialogService = dialogService;
            _ConfigService = configService;
            NuevaIncidencia = model;
            TakePhotoCommand = new Command(async () => { await TakePhoto(); });
            PickPhotoCommand = new Command(async () => { await PickPhoto(); });
            ImagePreviewCommand = new Command(() => { ImagePreview(); });
            AddIncidentCommand = new Command(() => { EditarIncident(); });
            IsVisiblePreview = false;
            IncidentsVisible = true;
            IncidenteFoto = model.Imagen;
        }

        /// <summary>
        /// Hides the form and shows the indicator while it runs. If IncidenteFoto is non-empty, it
        /// opens PreviewPage with that value; otherwise it falls back to PickPhoto. In the edit
        /// case, IncidenteFoto may still hold the stored Imagen rather than a local path.
        /// </summary>
        private async Task ImagePreview()
        {
            try
            {
                Indicador = true;
                IncidentsVisible = false;
                

                if (IncidenteFoto != null && IncidenteFoto != "")
                {
                    await navigation.PushModalAsync(new PreviewPage(IncidenteFoto));
                }
                else
                {
                    await PickPhoto();
                }
                
                Indicador = false;
                IncidentsVisible = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Initialize must finish before the availability checks and the capture. The photo is
        /// stored as "ImageObtenida" in "Bridalix photos", at small size and compression quality
        /// 45. Cancelling returns null and leaves all state unchanged.
        /// </summary>
        public async Task TakePhoto()
        {
            try
            {
                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await _DialogService.ShowMessage("Problema con la cámara", "Aviso");
                    return;
                }

                var NombreFoto = "ImageObtenida";
                var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    Directory = "Bridalix photos",
                    Name = NombreFoto,
                    PhotoSize = PhotoSize.Small,
                    CompressionQuality = 45
                });

                if (file == null)
                    return;
                _file = file;

                // The path drives both the preview and the image name that is sent with the
                // incident.
                IncidenteFoto = _file.Path;
                _isTakePhoto = true;
               
            }
            catch
            {
                await _DialogService.ShowMessage("Problema con la cámara", "Aviso");
            }
        }

        /// <summary>
        /// Follows the same flow as TakePhoto, but picks from the gallery. It also sets
        /// _isTakePhoto, so EnviarIncident uploads a picked image too.
        /// </summary>
        public async Task PickPhoto()
        {
            try
            {
                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    await _DialogService.ShowMessage("Problema al obtener la imagen", "Aviso");
                    return;
                }
                var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                {
                    PhotoSize = PhotoSize.Small,
                    CompressionQuality = 45
                });

                if (file == null)
                    return;
                _file = file;

                IncidenteFoto = _file.Path;
                _isTakePhoto = true;
                
            }
            catch
            {
                await _DialogService.ShowMessage("Problema al obtener la imagen", "Aviso");
            }
        }

        /// <summary>
        /// Checks the title first and then the description, showing one message for whichever is
        /// missing first.
        /// </summary>
        private async void EditarIncident()
        {
            try
            {
                if (NuevaIncidencia.Titulo != null && NuevaIncidencia.Titulo != "")
                {
                    if (NuevaIncidencia.Descripcion != null && NuevaIncidencia.Descripcion != "")
                    {
                        Indicador = true;
                        Noconexion = false;
                        var service = new HttpHelper<IncidentsModel>();


                        if (_file != null)
                        {
                            // Keeps only the text after the last "/" as the image name, e.g.
                            // "/storage/Bridalix photos/ImageObtenida.jpg" gives
                            // "ImageObtenida.jpg"; with no "/" the index is -1 and the whole path
                            // is kept.
                            int NUltimaBarra = _file.Path.LastIndexOf("/");
                            string PathSepado = _file.Path.Substring(NUltimaBarra + 1);

                            NuevaIncidencia.Imagen = PathSepado;
                        }

                        // Tipo comes from AtendidaSeleccionada, and the image name is set only
                        // when a new file exists. Otherwise the Imagen the model already had is
                        // sent unchanged.
                        NuevaIncidencia.Tipo = AtendidaSeleccionada;

                        IncidentsModel respuesta =
                            await service.PostServiceDataAsync("Incidencias/EditarIncidente", NuevaIncidencia);

                        // On OK, the image is uploaded only when there is a response and a new
                        // _file. The page is popped even if the upload fails, after its warning is
                        // shown.
                        if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                        {
                            if (respuesta != null && _file != null)
                            {
                                await service.PostServiceFileAsync("Incidencias/ImagenNuevoIncidente/" + respuesta.Id.ToString(), _file);
                                if(service.StatusServer.StatusCode != HttpStatusCode.OK)
                                {
                                    await _DialogService.ShowMessage("Problema al enviar la imagen", "Aviso");
                                }
                             
                            }
                            await navigation.PopAsync();

                        }
                        else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
                        {
                            // Hands EditarIncident itself to App.Logout.CheckToken as the retry.
                            App.Logout.CheckToken(EditarIncident, ErrorToken);
                        }
                        else if ((int)service.StatusServer.StatusCode == 0)
                        {
                            Noconexion = true;
                        }
                        // A status other than OK, Unauthorized or 0 only clears the indicator
                        // here.
                        Indicador = false;
                    }
                    else
                    {
                        await _DialogService.ShowMessage("Es necesario poner una descripción", "Aviso");
                    }
                }
                else
                {
                    await _DialogService.ShowMessage("Es necesario poner un título", "Aviso");
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Unlike EditarIncident, every failure path shows a dialog, and the catch shows one as
        /// well.
        /// </summary>
        private async void EnviarIncident()
        {
            try
            {
                if (NuevaIncidencia.Titulo != null && NuevaIncidencia.Titulo != "")
                {
                    if (NuevaIncidencia.Descripcion != null && NuevaIncidencia.Descripcion != "")
                    {
                        Indicador = true;
                        Noconexion = false;
                        var service = new HttpHelper<IncidentsModel>();

                        NuevaIncidencia.Tipo = AtendidaSeleccionada;

                        if (_file != null)
                        {
                            int NUltimaBarra = _file.Path.LastIndexOf("/", StringComparison.Ordinal);
                            string PathSepado = _file.Path.Substring(NUltimaBarra + 1);

                            NuevaIncidencia.Imagen = PathSepado;
                        }

                        // Reuses _incidenteCreado when a previous attempt created the incident.
                        // For example, if the first tap creates id 12 and its upload fails, the
                        // next tap skips this POST and posts the image again to
                        // ".../ImagenNuevoIncidente/12".
                        IncidentsModel respuesta = _incidenteCreado ??
                            await service.PostServiceDataAsync("Incidencias/NuevoIncidente", NuevaIncidencia);

                        // Checking _incidenteCreado first skips the status test on a retry,
                        // because in that case no request was made with this helper yet.
                        if (_incidenteCreado != null || service.StatusServer.StatusCode == HttpStatusCode.OK)
                        {
                            _incidenteCreado = respuesta;
                            if (_isTakePhoto)
                            {
                                await service.PostServiceFileAsync("Incidencias/ImagenNuevoIncidente/" + respuesta.Id.ToString(), _file);

                                // The upload result is read from ResponseMessage, while the
                                // incident POST result is read from StatusServer.
                                if(service.ResponseMessage.StatusCode == HttpStatusCode.OK)
                                {
                                    await navigation.PopAsync();
                                }
                                else if((int)service.ResponseMessage.StatusCode == 0)
                                {
                                    await _DialogService.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                                    Noconexion = true;
                                }
                                else
                                {
                                    await _DialogService.ShowMessage("Error enviando incidente por favor inténtelo más tarde", "Aviso");
                                }
                                
                            }
                            else
                            {
                                await navigation.PopAsync();
                            }
                        }
                        else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
                        {
                            App.Logout.CheckToken(EnviarIncident, ErrorToken);
                        }
                        else if ((int)service.StatusServer.StatusCode == 0)
                        {
                            await _DialogService.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                            Noconexion = true;
                        }
                        else
                        {
                            await _DialogService.ShowMessage("Error enviando incidente por favor inténtelo más tarde", "Error");
                        }
                        Indicador = false;
                    }
                    else
                    {
                        await _DialogService.ShowMessage("Es necesario poner una descripción", "Aviso");
                    }
                }
                else
                {
                    await _DialogService.ShowMessage("Es necesario poner un título", "Aviso");
                }
            }
            catch
            {
                await _DialogService.ShowMessage("Error al enviar el incidente", "Error");
            }
        }
        /// <summary>
        /// Failure callback for App.Logout.CheckToken. State 1 sets Noconexion, 2 shows the send
        /// error, and any other value does nothing.
        /// </summary>
        public async void ErrorToken(int state)
        {
            switch (state)
            {
                case 1:
                    Noconexion = true;
                    break;
                case 2:
                    await _DialogService.ShowMessage("Error al enviar el incidente", "Error");
                    break;
                default:
                    break;
            }
        }
    }
}
