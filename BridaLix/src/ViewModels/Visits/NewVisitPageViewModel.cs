/*
 * Gathers the data for a new scheduled visit, or for one reused from an existing model, checks it
 * according to its TipoVisita, posts it to the server and opens the matching detail page. The two
 * constructors set the defaults and wire every command. DataValidation runs first in each save
 * path and also fills derived fields on Visita: the start hour, the QR use count and the weekly
 * schedule for types 5 and 7. Employee visits may first upload the photo in resizedImage, which is
 * filled by GetNewSizedImage from the file chosen by TakePhoto or PickPhoto, so that method has to
 * run between choosing and saving. HTTP status 0 is treated as no connection, and 401 is handed to
 * App.Logout.CheckToken along with a retry method and ErrorToken.
 */
using BridaLix.DependencyServices;
using BridaLix.Helpers.Enums;
using BridaLix.Models;
using BridaLix.Resx;
using BridaLix.Services;
using BridaLix.Views.Visits;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using SkiaSharp;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;


namespace BridaLix.ViewModels.Visits
{
    public class NewVisitPageViewModel : ObservableObject
    {
        public ICommand AddVisitaCommand { get; set; }
        public ICommand SaveEmployedVisitCommand { get; set; }
        public ICommand BtnActiveLCommand { get; set; }
        public ICommand BtnActiveMCommand { get; set; }
        public ICommand BtnActiveMiCommand { get; set; }
        public ICommand BtnActiveJCommand { get; set; }
        public ICommand BtnActiveVCommand { get; set; }
        public ICommand BtnActiveSCommand { get; set; }
        public ICommand BtnActiveDCommand { get; set; }
        public ICommand TakePhotoCommand { get; set; }
        public ICommand PickPhotoCommand { get; set; }

        public INavigation Navigation { get; set; }
        public IDialogService _DialogService { get; set; }
        public IConfigService Config { get; set; }

        /// <summary>
        /// Holds either the image resource name "AccountIcon128" or the local path of a photo that
        /// was taken, picked or carried over, so the view can show whichever one is current.
        /// </summary>
        public string Picture { get => _Picture; set => SetProperty(ref _Picture, value); }
        public bool ActiveL { get => _activeL; set => SetProperty(ref _activeL, value); }
        public bool ActiveM { get => _activeM; set => SetProperty(ref _activeM, value); }
        public bool ActiveMi { get => _activeMi; set => SetProperty(ref _activeMi, value); }
        public bool ActiveJ { get => _activeJ; set => SetProperty(ref _activeJ, value); }
        public bool ActiveV { get => _activeV; set => SetProperty(ref _activeV, value); }
        public bool ActiveS { get => _activeS; set => SetProperty(ref _activeS, value); }
        public bool ActiveD { get => _activeD; set => SetProperty(ref _activeD, value); }
        /// <summary>
        /// Busy flag: each save method sets it true while its request runs and false afterwards.
        /// </summary>
        public bool Indicador { get => _indicador; set => SetProperty(ref _indicador, value); }
        public bool MostrarFavorito { get => _mostrarFavorito; set => SetProperty(ref _mostrarFavorito, value); }
        public bool Noconexion { get => _noconexion; set => SetProperty(ref _noconexion, value); }
        public bool MostrarUsarTransporte { get => _mostrarUsarTransporte; set => SetProperty(ref _mostrarUsarTransporte, value); }
        /// <summary>
        /// Read by DataValidation for types 1 and 6 only: "Ilimitados" becomes 0 uses, any other
        /// text is parsed as an integer, and empty or null becomes 1.
        /// </summary>
        public string QrUsoSelected { get => _qrUsoSelected; set => SetProperty(ref _qrUsoSelected, value); }

        public Page Pagina { get; set; }
        /// <summary>
        /// Copied into Visita.HoraInicio on every DataValidation call, whatever the visit type.
        /// </summary>
        public TimeSpan TimeInitNormal { get; set; } = new TimeSpan(10, 0, 0);
        /// <summary>
        /// TimeInit and TimeEnd are the daily window given to every HorarioVisita entry of types 5
        /// and 7; DataValidation requires TimeEnd to be later than TimeInit.
        /// </summary>
        public TimeSpan TimeInit { get; set; }
        public TimeSpan TimeEnd { get; set; }
        private VisitModel _visita;
        /// <summary>
        /// Modelo principal de visita
        /// </summary>
        public VisitModel Visita
        {
            get => _visita; set
            {
                _visita = value;
                SetProperty(ref _visita, value);
            }
        }

      
        /// <summary>
        /// Fehca minima para calendario
        /// </summary>
        public DateTime FechaMinima { get => _fechaMinima; set => SetProperty(ref _fechaMinima, value); }
        /// <summary>
        /// Last file returned by TakePhoto or PickPhoto; it is null after a cancelled pick, and
        /// GetNewSizedImage reads from it.
        /// </summary>
        private MediaFile _file;
        private bool _indicador;
        private bool _mostrarFavorito;
        private bool _noconexion;
        private bool _mostrarUsarTransporte;
        private DateTime _fechaMinima;
        private string _qrUsoSelected;

        #region Dias de ingreso
        private bool _activeL;
        private bool _activeM;
        private bool _activeMi;
        private bool _activeJ;
        private bool _activeV;
        private bool _activeS;
        private bool _activeD;
        private string _Picture;
        /// <summary>
        /// True once a photo is taken or picked, or when a reused model already has one; for types
        /// 5 and 7 DataValidation requires it unless QrsNuevos is on.
        /// </summary>
        private bool _IsPictureTake;
        private bool[] _days;

        #endregion

        /// <summary>
        /// Constructor para nueva visita
        /// </summary>
        /// <param name="navigation"></param>
        /// <param name="dialogService"></param>
        /// <param name="config"></param>
        /// <param name="pagina"></param>
        public NewVisitPageViewModel(INavigation navigation, IDialogService dialogService, IConfigService config, Page pagina)
        {
            // New visit: it starts today, expires in 7 days, is of type 1 and covers the whole day
            // from 00:00:00 to 23:59:59 until the user changes it.
            Navigation = navigation;
            _DialogService = dialogService;
            Config = config;
            Pagina = pagina;
            Visita = new VisitModel
            {
                Fecha = DateTime.Now,
                FechaCaducidad = DateTime.Now.AddDays(7),
            };
            _days = new bool[] { ActiveL, ActiveM, ActiveMi, ActiveJ, ActiveV, ActiveS, ActiveD };
            TimeInit = new TimeSpan(0, 0, 0);
            TimeEnd = new TimeSpan(23, 59, 59);
            _recicle = false;
           
            MostrarFavorito = true;
            Indicador = false;
            FechaMinima = DateTime.Today;
            MostrarUsarTransporte = false;
            // Type 1 is set after the model is built, so DataValidation's first branch applies
            // until the view changes TipoVisita.
            Visita.TipoVisita = 1;
            Picture = "AccountIcon128";
            AddVisitaCommand = new Command(
               () => { SaveVisit(); }
            );
            SaveEmployedVisitCommand = new Command(SaveEmployedVisit);
            BtnActiveLCommand = new Command(BtnActiveL);
            BtnActiveMCommand = new Command(BtnActiveM);
            BtnActiveMiCommand = new Command(BtnActiveMi);
            BtnActiveJCommand = new Command(BtnActiveJ);
            BtnActiveVCommand = new Command(BtnActiveV);
            BtnActiveSCommand = new Command(BtnActiveS);
            BtnActiveDCommand = new Command(BtnActiveD);
            // The photo commands await their tasks inside the lambda, so exceptions are handled in
            // TakePhoto and PickPhoto and do not escape the command.
            TakePhotoCommand = new Command(async () => { await TakePhoto(); });
            PickPhotoCommand = new Command(async () => { await PickPhoto(); });
        }
        /// <summary>
        /// Constructor para nueva visita reciclada
        /// </summary>
        /// <param name="navigation"></param>
        /// <param name="dialogService"></param>
        /// <param name="config"></param>
        /// <param name="pagina"></param>
        /// <param name="model"></param>
        public NewVisitPageViewModel(INavigation navigation, IDialogService dialogService, IConfigService config, Page pagina, VisitModel model)
        {
            _DialogService = dialogService;
            Navigation = navigation;
            Config = config;
            Pagina = pagina;
            MostrarUsarTransporte = false;
            // The reused model gets fresh dates (now, and 7 days later) in place of its old ones
            // before it becomes Visita.
            model.Fecha = DateTime.Now;
            model.FechaCaducidad = DateTime.Now.AddDays(7);
            Visita = model;

            // Picture keeps the full stored path for display, while Visita.Foto is cut to its file
            // name, which is what gets sent back. For example "a/b/foto.jpg" shows from the full
            // path but is posted as "foto.jpg".
            if (Visita.Foto != null && Visita.Foto != "")
            {
                Picture = Visita.Foto;
                Visita.Foto = Path.GetFileName(Visita.Foto);
                // Marking the photo as taken lets the employee photo check in DataValidation pass
                // without a new picture.
                _IsPictureTake = true;
            }
            else
            {
                Picture = "AccountIcon128";
            }
            FechaMinima = DateTime.Today;
            // With _recicle true, SaveEmployedVisit skips the photo upload and posts the stored
            // file name.
            _recicle = true;
            MostrarFavorito = false;
            Indicador = false;
            _days = new bool[] { ActiveL, ActiveM, ActiveMi, ActiveJ, ActiveV, ActiveS, ActiveD };
            AddVisitaCommand = new Command(
                () => { SaveVisit(); });
            SaveEmployedVisitCommand = new Command(SaveEmployedVisit);
            BtnActiveLCommand = new Command(BtnActiveL);
            BtnActiveMCommand = new Command(BtnActiveM);
            BtnActiveMiCommand = new Command(BtnActiveMi);
            BtnActiveJCommand = new Command(BtnActiveJ);
            BtnActiveVCommand = new Command(BtnActiveV);
            BtnActiveSCommand = new Command(BtnActiveS);
            BtnActiveDCommand = new Command(BtnActiveD);
            TakePhotoCommand = new Command(async () => { await TakePhoto(); });
            PickPhotoCommand = new Command(async () => { await PickPhoto(); });
            // For types 5 and 7 the day flags and time window are restored from the model's
            // schedule; in this constructor SetUpDays is the only place TimeInit and TimeEnd are
            // set. VisitEmployedDetails is then removed from the navigation stack.
            if (Visita.TipoVisita == 5 || Visita.TipoVisita == 7)
            {
                SetUpDays();
                RemovePage(typeof(VisitEmployedDetails));
            }
        }
        /// <summary>
        /// Guarda visita
        /// </summary>
        public async void SaveVisit()
        {
            try
            {
                Indicador = true;
                // A new helper is created for each call, and its StatusServer afterwards holds the
                // status of this request.
                HttpHelper<VisitModel> service = new HttpHelper<VisitModel>();
                // DataValidation shows its own message when it fails, so a false result just ends
                // the save here.
                if (await DataValidation())
                {
                    //Guardar en servidor
                    var response = await service.PostServiceDataAsync("visitasProgramadas/Crear", Visita);

                    if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                    {
                        if (response.Error == null)
                        {
                            // The type is copied from the local model onto the server response
                            // before the detail page receives it.
                            response.TipoVisita = Visita.TipoVisita;
                            #region Casa
                            // The detail page follows the type: 1 and 6 go to VisitDetailPage, 2
                            // to VisitTransportDetails, 4 to VisitSupplierDetailsPage, and any
                            // other type, 5 and 7 included, to VisitEmployedDetails.
                            if (Visita.TipoVisita == 1 || Visita.TipoVisita == 6)
                            {
                                await Navigation.PushAsync(new VisitDetailPage(response, true));
                            }
                            #endregion
                            #region Notransporte
                            else if (Visita.TipoVisita == 2)
                            {
                                await Navigation.PushAsync(new VisitTransportDetails(response));
                            }
                            #endregion
                            #region Nosurtido
                            else if (Visita.TipoVisita == 4)
                            {
                                await Navigation.PushAsync(new VisitSupplierDetailsPage(response, true));
                            }
                            #endregion
                            #region Empleado
                            else
                            {
                                await Navigation.PushAsync(new VisitEmployedDetails(response, true));
                            }
                            #endregion
                        }
                        else
                        {
                            await _DialogService.ShowMessage(response.Error.Message, "Aviso");

                        }

                    }
                    else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        // On 401 this method is passed as the retry action and ErrorToken as the
                        // failure callback; what runs after that is up to App.Logout.CheckToken.
                        App.Logout.CheckToken(SaveVisit, ErrorToken);
                    }
                    else if (service.StatusServer.StatusCode == default(HttpStatusCode))
                    {
                        // A status of 0, the default value, is read as no server answer at all.
                        await _DialogService.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                    }
                    else
                    {
                        await _DialogService.ShowMessage("Ocurrio un error inesperado, por favor inténtelo más tarde", "Error");
                    }
                }
                Indicador = false;
            }
            catch (Exception)
            {
            }

        }

        public async void SaveEmployedVisit()
        {
            try
            {
                Indicador = true;
                HttpHelper<VisitModel> service = new HttpHelper<VisitModel>();
                if (await DataValidation())
                {
                    // Only a new visit, with QrsNuevos off, uploads a photo first; a reused visit
                    // or one with QrsNuevos on posts the data alone.
                    if (!_recicle && !App.LoginUserStatus.configsGenerales.QrsNuevos)
                    {
                        // Neither helper is awaited, so the finally block below clears Indicador
                        // right away, and each helper sets it true again for its own request.
                        SaveEmployedDataWithPhoto();

                    }
                    else
                    {
                        SaveEmployedData();

                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                Indicador = false;
            }
        }
        /// <summary>
        /// Metodo para guardar la informacion con una foto nueva
        /// </summary>
        private async void SaveEmployedDataWithPhoto()
        {
            try
            {
                Indicador = true;
                var service = new HttpHelper<VisitModel>();
                // The upload sends the bytes left in resizedImage by GetNewSizedImage, so that
                // method must have run after the photo was chosen.
                MemoryStream photo = new MemoryStream(resizedImage);

                // The server's reply to the upload is stored in Visita.Foto before the visit data
                // is posted, so the visit refers to the uploaded file.
                Visita.Foto = await service.PostServiceStreamFileAsync("visitasProgramadas/GuardarFoto", photo, ".jpg");

                // The upload status is read from ResponseMessage, while the data post below is
                // checked through StatusServer.
                if (service.ResponseMessage.StatusCode == HttpStatusCode.OK)
                {
                    // The same helper instance then posts the visit to the employee endpoint.
                    var response = await service.PostServiceDataAsync("visitasProgramadas/empleado", Visita);

                    if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                    {
                        if (response.Error == null)
                        {
                            await Navigation.PushAsync(new VisitEmployedDetails(response, true));
                        }
                        else
                        {
                            await _DialogService.ShowMessage(response.Error.Message, "Aviso");

                        }
                    }
                    else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        // On 401 the retry given to CheckToken is SaveEmployedData, which posts
                        // the data without repeating the upload.
                        App.Logout.CheckToken(SaveEmployedData, ErrorToken);
                    }
                    else if (service.StatusServer.StatusCode == default(HttpStatusCode))
                    {
                        await _DialogService.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                    }
                    else
                    {
                        await _DialogService.ShowMessage("Ocurrio un error inesperado, por favor inténtelo más tarde", "Error");
                    }


                }
                else
                {
                    // A failed upload stops the save. Status 0 shows the no-connection text, and
                    // any other status shows the profile photo error.
                    if (service.ResponseMessage.StatusCode == default(HttpStatusCode))
                    {
                        await _DialogService.ShowError(Resx.AppResources.NoConnection, Resx.AppResources.MessageDialogTitle, "Ok", null);
                    }
                    else
                    {
                        await _DialogService.ShowError(Resx.AppResources.ProfilePhotoError, "Error", "Ok", null);

                    }

                }
            }
            catch (Exception)
            {
            }
            finally
            {
                Indicador = false;
            }
        }
        /// <summary>
        /// Metodo para guardar la información sin una foto nueva 
        /// </summary>
        private async void SaveEmployedData()
        {
            try
            {
                Indicador = true;
                var service = new HttpHelper<VisitModel>();
                // Posts Visita as it is; for a reused visit Foto already holds the stored file
                // name set in the constructor.
                var response = await service.PostServiceDataAsync("visitasProgramadas/empleado", Visita);

                if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                {
                    if (response.Error == null)
                    {
                        await Navigation.PushAsync(new VisitEmployedDetails(response, true));
                    }
                    else
                    {
                        await _DialogService.ShowMessage(response.Error.Message, "Aviso");

                    }
                }
                else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
                {
                    App.Logout.CheckToken(SaveEmployedData, ErrorToken);
                }
                else if (service.StatusServer.StatusCode == default(HttpStatusCode))
                {
                    await _DialogService.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                }
                else
                {
                    await _DialogService.ShowMessage("Ocurrio un error inesperado, por favor inténtelo más tarde", "Error");
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                Indicador = false;
            }
        }

        /// <summary>
        /// Obtiene imagen por medio de camara
        /// </summary>
        /// <returns></returns>
        public async Task TakePhoto()
        {
            try
            {
                await CrossMedia.Current.Initialize();
                // Stops before opening the camera when the device has none or cannot take photos.
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await _DialogService.ShowError(Resx.AppResources.CamaraNoAviable, Resx.AppResources.MessageDialogTitle, "Ok", null);
                    return;
                }
                string name = "";
                // The file name is built from the current hour, minute and second without zero
                // padding, so 14:05:09 gives "FcxEmployedInivtationPct_14_5_9".
                name = string.Format("FcxEmployedInivtationPct_{0}_{1}_{2}", DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                MediaFile file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    Directory = "Bridalix photos",
                    Name = name,
                    PhotoSize = PhotoSize.Small,
                    CompressionQuality = 45
                });
                // _file is overwritten before the null check, so cancelling clears it while
                // Picture and _IsPictureTake keep their earlier values.
                _file = file;
                if (_file == null)
                    return;

                _IsPictureTake = true;
                // Only the path is shown; the bytes are read later by GetNewSizedImage.
                Picture = _file.Path;
            }
            catch
            {

                await _DialogService.Message("Error", Resx.AppResources.CamaraNoAccess);
            }
        }
        /// <summary>
        /// Obtiene imagen por medio de galeria
        /// </summary>
        /// <returns></returns>
        public async Task PickPhoto()
        {

            try
            {
                // Permission is requested only when the current status is Denied; the result of
                // the request is not checked before picking.
                var status = await CrossPermissions.Current.CheckPermissionStatusAsync<PhotosPermission>();
                if (status == Plugin.Permissions.Abstractions.PermissionStatus.Denied)
                {
                    await CrossPermissions.Current.RequestPermissionAsync<PhotosPermission>();
                }
                await CrossMedia.Current.Initialize();
                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    await _DialogService.ShowError(Resx.AppResources.GaleryNoAccess, Resx.AppResources.MessageDialogTitle, "ok", null);
                }
                // The picked photo is reduced with the same small size and quality 45 that
                // TakePhoto uses.
                MediaFile file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                {
                    PhotoSize = PhotoSize.Small,
                    CompressionQuality = 45
                });

                // As in TakePhoto, a cancelled pick leaves _file null, and the earlier Picture
                // stays.
                _file = file;
                if (_file == null)
                {
                    return;
                }

                Picture = _file.Path;
                _IsPictureTake = true;

            }
            catch
            {

                await _DialogService.Message("Error", Resx.AppResources.GaleryNoAccess);
            }
        }
        /// <summary>
        /// Valida los campos requeridos 
        /// </summary>
        /// <returns></returns>
        public async Task<bool> DataValidation()
        {
            // Returns true only when the branch for the current TipoVisita accepts the data; types
            // not handled below return false without any message.
            bool validation = false;
            // Today at midnight, so a Fecha earlier today still counts as not past.
            var hoy = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            Visita.HoraInicio = TimeInitNormal;

            #region Casa
            // Types 1 and 6 need a name and a date that is not past. The QR use count is set even
            // when the date check fails.
            if (Visita.TipoVisita == 1 || Visita.TipoVisita == 6)
            {
                if (!string.IsNullOrEmpty(Visita.Name))
                {
                    if (Visita.Fecha >= hoy)
                    {
                        validation = true;

                    }
                    else
                    {
                        await _DialogService.ShowMessage("Fecha pasada", "Aviso");
                    }

                    if (!string.IsNullOrEmpty(QrUsoSelected))
                    {
                        if (QrUsoSelected == "Ilimitados")
                        {
                            Visita.NumeroUsosQR = 0;
                        }
                        else
                        {
                            // A value that is not numeric makes Int32.Parse throw, and the
                            // exception leaves this method for the caller's catch block.
                            Visita.NumeroUsosQR = Int32.Parse(QrUsoSelected);
                        }
                    }
                    else
                    {
                        Visita.NumeroUsosQR = 1;
                    }


                }
                else
                {
                    await _DialogService.ShowMessage("Favor de llenar los datos obligatorios", "Aviso");

                }
            }
            #endregion
            #region Notransporte
            else if (Visita.TipoVisita == 2)
            {

                // Type 2 needs both a name and a vehicle, and it always gets a single QR use.
                if (!string.IsNullOrEmpty(Visita.Name) && !string.IsNullOrEmpty(Visita.Vehiculo))
                {
                    validation = true;
                }
                else
                {
                    await _DialogService.ShowMessage("Favor de llenar los datos obligatorios", "Aviso");

                }
                Visita.NumeroUsosQR = 1;
            }
            #endregion
            #region Nosurtido
            else if (Visita.TipoVisita == 4)
            {

                // Type 4 needs a company and a date that is not past, and it always gets a single
                // QR use.
                if (!string.IsNullOrEmpty(Visita.Empresa))
                {
                    if (Visita.Fecha >= hoy)
                    {
                        validation = true;

                    }
                    else
                    {
                        await _DialogService.ShowMessage("Fecha pasada", "Aviso");
                    }
                }
                else
                {
                    await _DialogService.ShowMessage("Favor de llenar los datos obligatorios", "Aviso");

                }
                Visita.NumeroUsosQR = 1;
            }
            #endregion
            #region Empleado
            else if (Visita.TipoVisita == 5 || Visita.TipoVisita == 7)
            {
                // Types 5 and 7 run their checks in order and return false at the first failure,
                // with its own message: photo, name, at least one day, date range, then time
                // window.
                if (_IsPictureTake || App.LoginUserStatus.configsGenerales.QrsNuevos)
                {
                    validation = true;
                }
                else
                {
                    await _DialogService.ShowMessage("Por favor seleccione o tome una foto de su empleado", "Aviso");
                    return false;
                }
                // The two checks are joined by OR, so any non-empty name passes, including one
                // made only of spaces.
                if (!string.IsNullOrEmpty(Visita.Name) || !string.IsNullOrWhiteSpace(Visita.Name))
                {
                    validation = true;
                }
                else
                {
                    await _DialogService.ShowMessage("Por favor llene los datos obligatorios", "Aviso");
                    return false;
                }
                if (ActiveL || ActiveM || ActiveMi || ActiveJ || ActiveV || ActiveS || ActiveD)
                {
                    validation = true;
                }
                else
                {
                    await _DialogService.ShowMessage("Por favor seleccione una día de ingreso", "Aviso");
                    return false;
                }

                // The expiry must be later than the start, and the whole-day gap between the two
                // dates may not exceed DiasMaximosPermitidoQRs. For example, a start on the 3rd
                // and an expiry on the 10th give 7, which is refused when the limit is 5.
                if (Visita.FechaCaducidad > Visita.Fecha)
                {
                    // The comparison above uses full timestamps, while this gap uses dates only,
                    // so an expiry later on the same day passes with a gap of 0.
                    int Difference = (Visita.FechaCaducidad.Date - Visita.Fecha.Date).Days;
                    int maxDays = App.LoginUserStatus.configsGenerales.DiasMaximosPermitidoQRs;

                    if (Difference > maxDays)
                    {
                        await _DialogService.ShowMessage(string.Format("Los días de visita deben ser menor o igual a {0}", maxDays), "Aviso", DialogType.Error);

                        return false;
                    }

                }
                else
                {
                    await _DialogService.ShowMessage("La fecha de fin de la visita debe ser mayor a la fecha de inicio", "Aviso", DialogType.Error);
                    return false;
                }

                // The schedule is rebuilt from scratch on every call, replacing any list a reused
                // model brought.
                if (TimeEnd > TimeInit)
                {
                    validation = true;
                    Visita.HorarioVisita = new System.Collections.Generic.List<HorarioVisitaModel>();

                    // Always adds seven entries, Dia 1 to 7 in the order L, M, Mi, J, V, S, D,
                    // each with its flag and the same window. Days that are off are still sent
                    // with Activo false.
                    for (int i = 1; i <= 7; i++)
                    {
                        bool active = false;
                        switch (i)
                        {
                            case 1:
                                active = ActiveL;
                                break;
                            case 2:
                                active = ActiveM;
                                break;
                            case 3:
                                active = ActiveMi;
                                break;
                            case 4:
                                active = ActiveJ;
                                break;
                            case 5:
                                active = ActiveV;
                                break;
                            case 6:
                                active = ActiveS;
                                break;
                            case 7:
                                active = ActiveD;
                                break;
                            default:
                                break;
                        }

                        Visita.HorarioVisita.Add(new HorarioVisitaModel
                        {
                            Activo = active,
                            Dia = i,
                            HoraFin = TimeEnd,
                            HoraInicio = TimeInit
                        });

                    }

                }
                else
                {
                    await _DialogService.ShowMessage("La hora de fin de la visita debe ser mayor a la hora de inicio", "Aviso", DialogType.Error);
                    return false;
                }

            }

            #endregion
            // For types 5 and 7 this point is reached only when every check has passed.
            return validation;
        }
        /// <summary>
        /// Setea los dias seleccionados
        /// </summary>
        public void SetUpDays()
        {
            // Nothing changes when the model has no schedule, or an empty one.
            var days = Visita.HorarioVisita;
            if (days != null && days.Count > 0)
            {
                // The time window is taken from the first entry only, on the assumption that all
                // entries share it, as DataValidation builds them.
                TimeInit = days[0].HoraInicio;
                TimeEnd = days[0].HoraFin;
                foreach (var day in days)
                {
                    // Dia 1 to 7 maps to the flags in the same order DataValidation uses, and
                    // values outside that range are ignored.
                    switch (day.Dia)
                    {
                        case 1:
                            ActiveL = day.Activo;
                            break;
                        case 2:
                            ActiveM = day.Activo;
                            break;
                        case 3:
                            ActiveMi = day.Activo;
                            break;
                        case 4:
                            ActiveJ = day.Activo;
                            break;
                        case 5:
                            ActiveV = day.Activo;
                            break;
                        case 6:
                            ActiveS = day.Activo;
                            break;
                        case 7:
                            ActiveD = day.Activo;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        #region DiasIngreso
        /// <summary>
        /// Each of these toggles one day flag; DataValidation for types 5 and 7 requires at least
        /// one to be on.
        /// </summary>
        public void BtnActiveL()
        {
            ActiveL = !ActiveL;

        }
        public void BtnActiveM()
        {
            ActiveM = !ActiveM;
        }
        public void BtnActiveMi()
        {
            ActiveMi = !ActiveMi;
        }
        public void BtnActiveJ()
        {
            ActiveJ = !ActiveJ;
        }
        public void BtnActiveV()
        {
            ActiveV = !ActiveV;
        }
        public void BtnActiveS()
        {
            ActiveS = !ActiveS;
        }
        public void BtnActiveD()
        {
            ActiveD = !ActiveD;
        }
        #endregion


        /// <summary>
        /// Direcciona a pantalla de error de acuerdo a estatus
        /// </summary>
        /// <param name="state"></param>
        public async void ErrorToken(int state)
        {
            // Failure callback passed to App.Logout.CheckToken: state 1 shows the connection
            // message, state 2 the generic error, and any other value does nothing.
            switch (state)
            {
                case 1:
                    await _DialogService.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                    break;
                case 2:
                    await _DialogService.ShowMessage("Ocurrio un error inesperado, por favor inténtelo más tarde", "Error");
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Bytes of the chosen photo, scaled or as they are, that SaveEmployedDataWithPhoto
        /// uploads.
        /// </summary>
        byte[] resizedImage;
        Stream _photo;
        /// <summary>
        /// False for a new visit and true for a reused one; SaveEmployedVisit uses it to choose
        /// whether to upload a photo.
        /// </summary>
        private bool _recicle;

        /// <summary>
        /// Metodo para redimensionar imagen
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public void GetNewSizedImage(float width, float height)
        {
            // Images wider than 700 are scaled to a width of 700, keeping the aspect ratio. For
            // example, 1400x1000 becomes 700x500. Narrower images are kept as they are. A reused
            // pass shows its stored photo before any is taken: only a taken or picked one is read.
            if (_file == null)
            {
                return;
            }
            // The width and height come from the caller, and the scaled height is taken from their
            // ratio, not read from the file itself.
            if (width > 700)
            {
                // The scaling is done by the platform implementation of IResizerImage, obtained
                // from the Xamarin.Forms DependencyService.
                IResizerImage resizerImage = DependencyService.Get<IResizerImage>();
                var img = _file.GetStream();
                int maxWidth = 700;
                float maxHeight = (height / width) * maxWidth;
                byte[] bytes;
                using (var memoryStream = new MemoryStream())
                {
                    // The whole photo stream is copied into a byte array before it is handed to
                    // the resizer.
                    img.CopyTo(memoryStream);
                    bytes = memoryStream.ToArray();

                }
                resizedImage = resizerImage.Resize(bytes, maxWidth, maxHeight);
                // Both branches set _IsPictureTake, so a photo that has been processed always
                // passes the employee photo check.
                _IsPictureTake = true;


                _photo = new MemoryStream(resizedImage);
            }
            else
            {
                // Two separate streams are opened: one is copied into resizedImage, and the other
                // is kept in _photo.
                var file = _file.GetStream();
                _photo = _file.GetStream();

                using (var memoryStream = new MemoryStream())
                {
                    file.CopyTo(memoryStream);
                    resizedImage = memoryStream.ToArray();
                }

                _IsPictureTake = true;
            }

        }
        /// <summary>
        /// Destruye pagina
        /// </summary>
        /// <param name="Page"></param>
        public void RemovePage(Type Page)
        {
            // Works on the navigation stack of Application.Current.MainPage, not on the Navigation
            // property given to the constructor.
            var count = Application.Current.MainPage.Navigation.NavigationStack.Count;
            var nav = Application.Current.MainPage.Navigation;
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    // Types must match exactly, so subclasses are skipped. Only the first match
                    // from the bottom of the stack is removed, and the loop stops there, so it
                    // never indexes the shortened stack.
                    if (nav.NavigationStack[i].GetType() == Page)
                    {
                        nav.RemovePage(nav.NavigationStack[i]);
                        return;
                    }
                }
            }
        }
    }
}
