/*
 * Drives the page where a guard registers a visit from photos: a family picked on
 * SearchFamilyPage, a photo of an identification and one of the plates, a door, a visit type, a
 * description and a date. The family comes back through the MessagingCenter message "SetResident".
 * That message fills Resident and the family fields of a private OpenGateParameterModel, which the
 * constructor, SetUpDoors and ItemSelected also fill. SaveData checks the inputs, uploads the two
 * photos one after the other and posts a VisitModel carrying the returned photo names. On success
 * it deletes the local files and opens AccessVisitReporPage with the gate parameter. MakeCall
 * starts a voice call to the chosen resident after checking microphone permission.
 */
using BridaLix.Data;
using BridaLix.DependencyServices;
using BridaLix.Models;
using BridaLix.Services;
using BridaLix.Views;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BridaLix
{
    public class PhotoRegisterPageViewModel : ObservableObject
    {

        bool _hasFamily;
        public bool HasFamily { get => _hasFamily; set { SetProperty(ref _hasFamily, value); } }

        /// <summary>
        /// Nombre of the chosen door, set by SetUpDoors and ItemSelected; SaveData maps it to
        /// EntradaSalida, and it stays null when no door qualifies.
        /// </summary>
        string _ioAccess;

        bool _isPhotoTake;

        ResidentModel _resident;
        public ResidentModel Resident { get => _resident; set { SetProperty(ref _resident, value); } }

        /// <summary>
        /// Photos from TakeIDPhoto and TakeCarPhoto, kept until SaveData uploads them and, after a
        /// successful save, deletes their files.
        /// </summary>
        MediaFile _fileID;
        MediaFile _fileCar;

        bool _isIdPhotoTaked;
        public bool IsIdPhotoTaked { get => _isIdPhotoTaked; set { SetProperty(ref _isIdPhotoTaked, value); } }

        bool _isCarPhotoTaked;
        public bool IsCarPhotoTaked { get => _isCarPhotoTaked; set { SetProperty(ref _isCarPhotoTaked, value); } }


        bool _isLoading;
        public bool IsLoading { get => _isLoading; set { SetProperty(ref _isLoading, value); } }

        bool _isFamilyDebitVisible;
        public bool IsFamilyDebitVisible { get => _isFamilyDebitVisible; set { SetProperty(ref _isFamilyDebitVisible, value); } }

        public AccesosModel Accesos { get; set; }

        System.Collections.Generic.List<ConfiguracionPuertasModel> _guardDoors;
        public System.Collections.Generic.List<ConfiguracionPuertasModel> GuardDoors { get => _guardDoors; set { SetProperty(ref _guardDoors, value); } }

        bool _showDoor;
        public bool ShowDoor { get => _showDoor; set { SetProperty(ref _showDoor, value); } }

        int _heightDoors;
        public int HeightDoors { get => _heightDoors; set { SetProperty(ref _heightDoors, value); } }

        int _doorSelectedIndex;
        public int DoorSelectedIndex { get => _doorSelectedIndex; set { SetProperty(ref _doorSelectedIndex, value); } }

        /// <summary>
        /// Gate settings handed whole to AccessVisitReporPage after a successful save; SaveData
        /// adds the RFID from the server answer last.
        /// </summary>
        private OpenGateParameterModel _openGateParameter;

        System.Collections.Generic.List<GenericPickerData> _visitTypes;
        public System.Collections.Generic.List<GenericPickerData> VisitTypes { get => _visitTypes; set { SetProperty(ref _visitTypes, value); } }

        int _typeVisitSelectIndex;
        public int TypeVisitSelectIndex { get => _typeVisitSelectIndex; set { SetProperty(ref _typeVisitSelectIndex, value); } }

        string _description;
        public string Description { get => _description; set { SetProperty(ref _description, value); } }

        DateTime _visitDate;
        public DateTime VisitDate { get => _visitDate; set { SetProperty(ref _visitDate, value); } }

        public INavigation Navigation { get; set; }

        public IConfigService _ConfigService { get; set; }

        public IDialogService Dialog { get; set; }


        public ICommand SearchFamilyCommand { get; set; }
        public ICommand ChangeFamilyCommand { get; set; }
        public ICommand TakeIdPhotoCommand { get; set; }
        public ICommand TakeCarPhotoCommand { get; set; }

        public ICommand SaveDataCommand { get; set; }
        public ICommand ItemSelectedCommand { get; set; }
        public ICommand MakeCallCommand { get; set; }

        /// <summary>
        /// accesos must not be null, since its Identificador is read here and SetUpDoors walks its
        /// ConfiguracionPuertas. VisitDate starts at the current local time.
        /// </summary>
        public PhotoRegisterPageViewModel(INavigation navigation, IConfigService configService, IDialogService dialog, AccesosModel accesos)
        {
            this.Navigation = navigation;
            this.Dialog = dialog;
            this.Accesos = accesos;
            _ConfigService = configService;

            HasFamily = false;
            IsCarPhotoTaked = false;
            IsIdPhotoTaked = false;
            IsLoading = false;
            IsFamilyDebitVisible = false;
            Description = "";
            VisitDate = DateTime.Now;
            
            _openGateParameter = new OpenGateParameterModel();

            var claims = _ConfigService.GetUserStatus();
            _openGateParameter.Identificator = Accesos.Identificador;
            _openGateParameter.OpenUserDebitVisit = claims.configsGenerales.AbrirVisitasDeResidentesConAdeudo;

            SearchFamilyCommand = new Command(() => { SearchFamily(); });
            ChangeFamilyCommand = new Command(() => { ChangeFamily(); });
            TakeIdPhotoCommand = new Command(async () => { await TakeIDPhoto(); });
            TakeCarPhotoCommand = new Command(async () => { await TakeCarPhoto(); });
            SaveDataCommand = new Command(() => { SaveData(); });
            ItemSelectedCommand = new Command(() => { ItemSelected(); });

            MakeCallCommand = new Command(() => { MakeCall(); });

            // This view model is the subscriber; the payload is the resident picked on
            // SearchFamilyPage, and each message replaces the previous one.
            MessagingCenter.Subscribe<SerachFamilyPageViewModel, ResidentModel>(this, "SetResident", (sender, arg) =>
            {
                var userStatus = _ConfigService.GetUserStatus();

                this.Resident = arg;
                this.HasFamily = true;

                _openGateParameter.FamilyEnabled = this.Resident.Habilitado;
                // The debit warning appears only when the config does not allow opening for
                // residents with debt and the resident is not Habilitado. For example, config
                // false with Habilitado false shows it, while config true hides it whatever
                // Habilitado is.
                if (userStatus.configsGenerales.AbrirVisitasDeResidentesConAdeudo != true)
                {
                    if (this.Resident.Habilitado == true)
                    {
                        IsFamilyDebitVisible = false;
                    } else
                    {
                        IsFamilyDebitVisible = true;
                    }
                } else
                {
                    IsFamilyDebitVisible = false;
                }
            });

            // Door setup may show a warning dialog, which the constructor does not wait for.
            SetUpDoors();
            SetUpTypeVisit();
        }

        /// <summary>
        /// Does nothing without a Resident and only dials when IsNumberRegistered is true.
        /// </summary>
        public async void MakeCall()
        {
            if (Resident != null)
            {
                if (Resident.IsNumberRegistered)
                {
                    var status = await CrossPermissions.Current.CheckPermissionStatusAsync<MicrophonePermission>();
                    if (status != PermissionStatus.Granted)
                    {
                        // The explanation is shown first only when the platform says a rationale
                        // should be given; the permission is requested either way.
                        if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Microphone))
                        {
                            await Dialog.ShowMessage("Es necesario el permiso del micrófono para poder realizar llamadas", "Aviso");
                        }
                        status = await CrossPermissions.Current.RequestPermissionAsync<MicrophonePermission>();
                    }

                    if (status == PermissionStatus.Granted)
                    {
                        var user = new UserCall
                        {
                            Alias = Resident.Name,
                            Id = Resident.FamilyId,
                            UserId = Resident.UserID,
                            ClienteId = Resident.ClienteId
                        };

                        // The callee is built from the resident's Name, FamilyId, UserID and
                        // ClienteId.
                        await Navigation.PushModalAsync(new CallVoicePage(user));
                    }
                    else if (status != PermissionStatus.Unknown)
                    {
                        // A status of Unknown after the request ends the attempt without any
                        // message.
                        await Dialog.ShowMessage("El permiso del micrófono fue denegado", "Aviso");
                    }
                }
                else
                {
                    await Dialog.ShowMessage("Vecino sin número registrado", "Aviso");
                }
            }
        }

        /// <summary>
        /// Works like the details page's door switch but also updates _ioAccess, so the door chosen
        /// last decides EntradaSalida in SaveData.
        /// </summary>
        public async void ItemSelected()
        {
            _openGateParameter.Door = GuardDoors[DoorSelectedIndex].NumeroPuerta;
            _openGateParameter.AllowGuardRemoteOpen = GuardDoors[DoorSelectedIndex].AperturaRemotaGuardia == 1 ? true : false;
            _ioAccess = GuardDoors[DoorSelectedIndex].Nombre;
        }

        /// <summary>
        /// Checks run in the order resident, ID photo, plate photo, so only the first missing input
        /// is reported. Both flag and file are checked, because a cancelled retake sets the file
        /// back to null while the flag stays true.
        /// </summary>
        public async void SaveData()
        {
            if (Resident == null)
            {
                await Dialog.ShowMessage("Por favor seleccione una familia", "Faltan datos");
                IsLoading = false;
                return;
            }

            if (IsIdPhotoTaked == false || _fileID == null)
            {
                await Dialog.ShowMessage("Por favor tome la foto de la identificación", "Aviso");
                IsLoading = false;
                return;
            }

            if (IsCarPhotoTaked == false || _fileCar == null)
            {
                await Dialog.ShowMessage("Por favor tome la foto de la placa", "Aviso");
                IsLoading = false;
                return;
            }
            
            
            // The loading flag is raised only after validation and covers the two uploads and the
            // visit post together.
            IsLoading = true;

            // The ID photo goes first; if its upload returns null or empty the plate photo is
            // never sent.
            string photoId = await SavePhoto(_fileID, "RegistroVisita/RegistroFotoID");

            if (photoId == "" || photoId == null)
            {
                IsLoading = false;
                await Dialog.ShowMessage("No se pudo guardar la foto de la identificación, por favor inténtelo más tarde", "Aviso");
                return;
            }

            string photoPlacas = await SavePhoto(_fileCar, "RegistroVisita/RegistroFotoPlaca");
            
            
            if (photoPlacas == "" || photoPlacas == null)
            {
                IsLoading = false;
                await Dialog.ShowMessage("No se pudo guardar la foto de las placas, por favor inténtelo más tarde", "Aviso");
                return;
            }

            

            HttpHelper<VisitModel> service = new HttpHelper<VisitModel>();

            // The door name maps to EntradaSalida: "E" gives 1, "S" gives 2, and any other value,
            // including null when no door was found, gives 0.
            var Type = 0;

            if (_ioAccess == "E")
            {
                Type = 1;
            }
            else if (_ioAccess == "S")
            {
                Type = 2;
            }
            else
            {
                Type = 0;
            }

            // Fields this page does not collect are filled with "." or 0, TipoRegistro is always
            // 2, and an empty or null Description is sent as ".". TipoVisita is the Id of the
            // chosen picker entry, which for the list built in SetUpTypeVisit equals its index.
            var data = new VisitModel()
            {
                Fecha = VisitDate,
                ImagenIdentificacion = photoId,
                ImagenPlacas = photoPlacas,
                FamiliaId = Resident.FamilyId,
                ResidenteId = Resident.Id,
                Description = Description == "" || Description == null ? "." : Description,
                TipoRegistro = 2,
                TipoVisita = VisitTypes[TypeVisitSelectIndex].Id,
                TipoIdentificacion = 0,
                Identificacion = ".",
                Name = ".",
                Placas = ".",
                EntradaSalida = Type
            };

            var respuesta = await service.PostServiceDataAsync("RegistroVisita/RegistroV_2_0_7", data);

            if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.OK)
            {
                // Here a null Error also counts as success.
                if (respuesta.Error == null || respuesta.Error.ErrorCode == 0)
                {
                    // Once the visit is registered the local photo files are deleted; any delete
                    // error is ignored so that the registration goes on.
                    try
                    {
                        this.DeleteFileIfExists(_fileID.Path);
                        this.DeleteFileIfExists(_fileID.AlbumPath);
                        this.DeleteFileIfExists(_fileCar.Path);
                        this.DeleteFileIfExists(_fileCar.AlbumPath);
                    }
                    catch (Exception)
                    {
                    }
                    // The RFID comes from the server answer and is the last value put on the gate
                    // parameter before the report page opens.
                    _openGateParameter.RFID = respuesta.RFID;
                    await Navigation.PushModalAsync(new AccessVisitReporPage(_openGateParameter));
                }
                else
                {
                    await Dialog.ShowMessage(respuesta.Error.Message, "Aviso");
                }
            } else if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                // Passes SaveData itself and ErrorToken so CheckToken can call back into the save
                // or report a token failure by state.
                App.Logout.CheckToken(SaveData, ErrorToken);
            }
            else if ((int) service.StatusServer.StatusCode == 0)
            {
                await Dialog.ShowMessage("Por favor verifique que tenga conexión a Internet", "Aviso");
            }
            else
            {
                await Dialog.ShowMessage("Ha surgido un error inesperado, por favor inténtelo más tarde", "Error");
            }

            // Reached on every path after the uploads, so the loading flag drops even after a
            // dialog or the token check.
            IsLoading = false;
        }

        /// <summary>
        /// State 1 is shown as a connection problem and 2 as an unexpected error; other states show
        /// nothing.
        /// </summary>
        public async void ErrorToken(int state)
        {
            switch (state)
            {
                case 1:
                    await Dialog.ShowMessage("Por favor verifique que tenga conexión a Internet", "Aviso");
                    break;

                case 2:
                    await Dialog.ShowMessage("Ha surgido un error inesperado, por favor inténtelo más tarde", "Error");
                    break;
            }
        }

        /// <summary>
        /// The chosen family arrives later through "SetResident", not through this call.
        /// </summary>
        public async void SearchFamily()
        {
            await Navigation.PushModalAsync(new SearchFamilyPage());
        }

        public async void ChangeFamily()
        {
            await Navigation.PushModalAsync(new SearchFamilyPage());
        }

        /// <summary>
        /// Takes the identification photo at small size and compression quality 75, without saving
        /// to the album. Exceptions from the camera plugin are caught and shown in a dialog.
        /// </summary>
        public async Task TakeIDPhoto()
        {
            try
            {
                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await Dialog.ShowMessage("Problema con la cámara", "Aviso");
                    return;
                }

                string filename = "BillImage";

                var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions()
                {
                    Directory = "Bridalix photos",
                    Name = filename,
                    PhotoSize = PhotoSize.Small,
                    SaveToAlbum = false,
                    CompressionQuality = 75
                });

                // The field is set before the null check, so cancelling the camera drops any
                // earlier ID photo while IsIdPhotoTaked keeps its value.
                _fileID = file;

                if (_fileID == null)
                {
                    return;
                }
                else
                {
                    // The flag is set before ISaveImage.list() runs, so an exception from list()
                    // still leaves the photo marked as taken.
                    IsIdPhotoTaked = true;
                    await DependencyService.Get<ISaveImage>().list();
                }
            }
            catch (System.Exception ex)
            {
                await Dialog.ShowMessage($"Problema con la cámara: {ex}", "Error");
            }
        }

        /// <summary>
        /// Same steps as TakeIDPhoto for the plate photo, with the same file name and directory.
        /// </summary>
        public async Task TakeCarPhoto()
        {
            try
            {
                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await Dialog.ShowMessage("Problema con la cámara", "Aviso");
                    return;
                }

                string filename = "BillImage";

                var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions()
                {
                    Directory = "Bridalix photos",
                    Name = filename,
                    PhotoSize = PhotoSize.Small,
                    SaveToAlbum = false,
                    CompressionQuality = 75
                });

                _fileCar = file;

                if (_fileCar == null)
                {
                    return;
                }
                else
                {
                    // Here list() runs before the flag is set, so an exception from it leaves
                    // IsCarPhotoTaked false even though _fileCar holds the photo.
                    await DependencyService.Get<ISaveImage>().list();
                    IsCarPhotoTaked = true;
                }
            }
            catch (System.Exception ex)
            {
                await Dialog.ShowMessage($"Problema con la cámara: {ex}", "Error");
            }
        }

        /// <summary>
        /// File.Exists returns false for a null or empty path, so such a path is skipped rather
        /// than passed to File.Delete.
        /// </summary>
        void DeleteFileIfExists(String filePath)
        {
            if (File.Exists(filePath))
            {
                this.DeleteFileByPath(filePath);
                // File exists
            }
        }

        /// <summary>
        /// Returns whether the file is gone after the delete; DeleteFileIfExists ignores the
        /// result.
        /// </summary>
        public bool DeleteFileByPath(string filePath)
        {
            File.Delete(filePath);

            // Check if file is deleted
            if (File.Exists(filePath))
                return false;
            else
                return true;
        }

        /// <summary>
        /// Uploads one photo to url and returns the response content, which callers take as the
        /// stored photo name; 120 is passed through to the upload helper. On a non-OK status it
        /// shows its own dialog but still returns the content, so callers check for null or empty.
        /// </summary>
        public async Task<string> SavePhoto(MediaFile file, string url)
        {
            HttpHelper<VisitModel> service = new HttpHelper<VisitModel>();

            string NombreFoto = await service.PostServiceFileAsyncReturnContent(url, file, 120);

            if (service.ResponseMessage.StatusCode != System.Net.HttpStatusCode.OK)
            {
                // A status of 0 means no HTTP status was received and is shown as a connection
                // problem.
                if ((int) service.ResponseMessage.StatusCode == 0)
                {
                    await Dialog.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                }
                else
                {
                    await Dialog.ShowMessage("Error guardando foto por favor inténtelo más tarde", "Error"); 
                }
            }

            return NombreFoto;
        }
        
        /// <summary>
        /// Keeps only doors with BotonGuardia 1 whose Nombre is "E" or "S", copied into new models
        /// so Accesos is left as is.
        /// </summary>
        private async void SetUpDoors()
        {
            System.Collections.Generic.List<ConfiguracionPuertasModel> tmpData = new System.Collections.Generic.List<ConfiguracionPuertasModel>();
            foreach (var item in Accesos.ConfiguracionPuertas)
            {
                if (item.BotonGuardia == 1)
                {
                    if (item.Nombre == "E" || item.Nombre == "S")
                    {
                        tmpData.Add(new ConfiguracionPuertasModel() { Nombre = item.Nombre, NumeroPuerta = item.NumeroPuerta, Descripcion = item.Descripcion, AperturaRemotaGuardia = item.AperturaRemotaGuardia, BotonGuardia = item.BotonGuardia });
                    }
                }
            }

            // Two or more doors show the picker at height 180, with the first door and its Nombre
            // as default. For example, kept doors E(1) and S(2) give Door 1 and _ioAccess "E", so
            // EntradaSalida 1 unless the guard picks S.
            if (tmpData.Count  > 1)
            {
                GuardDoors = tmpData;
                HeightDoors = 180;
                ShowDoor = true;

                _openGateParameter.Door = GuardDoors[0].NumeroPuerta;
                _openGateParameter.AllowGuardRemoteOpen = GuardDoors[0].AperturaRemotaGuardia == 1 ? true : false;
                _ioAccess = GuardDoors[0].Nombre;
            }
            else if (tmpData.Count == 1)
            {
                // One door hides the picker and is used directly.
                HeightDoors = 0;
                ShowDoor = false;

                GuardDoors = tmpData;
                _openGateParameter.Door = GuardDoors[0].NumeroPuerta;
                _openGateParameter.AllowGuardRemoteOpen = GuardDoors[0].AperturaRemotaGuardia == 1 ? true : false;
                _ioAccess = GuardDoors[0].Nombre;
            }
            else
            {
                
                // No door leaves Door and _ioAccess unset, so SaveData sends EntradaSalida 0; a
                // warning is shown.
                HeightDoors = 0;
                ShowDoor = false;
                await Dialog.ShowMessage("El mensaje de aviso no será enviado al residente, debido a que aún no se ha configurado ninguna puerta de acceso", "Aviso");
            }
        }

        /// <summary>
        /// Fixed list of five visit types with Ids 0 to 4 in list order; TypeVisitSelectIndex
        /// starts at 0, the first entry.
        /// </summary>
        private void SetUpTypeVisit()
        {
            var genericTipeData = new System.Collections.Generic.List<GenericPickerData>();
            genericTipeData.Add(new GenericPickerData { Id = 0, Value = "Visita Normal" });
            genericTipeData.Add(new GenericPickerData { Id = 1, Value = "Empleado" });
            genericTipeData.Add(new GenericPickerData { Id = 2, Value = "Transporte" });
            genericTipeData.Add(new GenericPickerData { Id = 3, Value = "Comida" });
            genericTipeData.Add(new GenericPickerData { Id = 4, Value = "Paquetería" });

            VisitTypes = genericTipeData;
        }

        /// <summary>
        /// Removes the first page of exactly type Page from the main page's navigation stack, which
        /// must belong to a NavigableElement; no match or an empty stack changes nothing.
        /// </summary>
        public void RemovePage(Type Page)
        {
            var stack = ((NavigableElement)Application.Current.MainPage).Navigation.NavigationStack.Count;

            var navigation = ((NavigableElement)Application.Current.MainPage).Navigation;

            if (stack > 0)
            {
                for (int i = 0; i < stack; i++)
                {
                    if (navigation.NavigationStack[i].GetType() == Page)
                    {
                        navigation.RemovePage(navigation.NavigationStack[i]);
                        return;
                    }
                }
            }
        }
    }
}
