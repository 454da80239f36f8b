/*
 * Edits the signed-in user's profile: name, last name, email, a phone number with an international
 * dialing prefix, and a photo. The constructor splits the stored phone into LadaNumber and Phone
 * and loads the prefix list from an embedded JSON resource. SelectLada picks a new prefix from
 * that list, while TakePhoto or PickPhoto store a MediaFile and mark the picture as changed.
 * UpdateProfile validates the fields, joins prefix and number, and posts the profile; only after
 * that succeeds does it upload the new photo, broadcast UpdateUserProfile through MessagingCenter
 * and pop the page. A 401 on the profile post goes through App.Logout.CheckToken, which retries
 * UpdateProfile or hands a state to ErrorToken.
 */
using BridaLix.Helpers;
using BridaLix.Models;
using BridaLix.Resx;
using BridaLix.Services;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BridaLix
{
    public class UserProfileEditPageViewModel : ObservableObject
    {
        public UserProfileModel _Profile;
        /// <summary>
        /// Photo chosen by TakePhoto or PickPhoto. Its path supplies the file name sent in
        /// Profile.Photo, and the file itself is what gets uploaded.
        /// </summary>
        MediaFile _file;
        string _Picture;
        public string Phone { get => _phone; set => SetProperty(ref _phone, value); }
        public string LadaNumber { get => _ladaNumber; set => SetProperty(ref _ladaNumber, value); }
        /// <summary>
        /// Set only when a photo was taken or picked; decides whether UpdateProfile makes the
        /// second, upload request.
        /// </summary>
        private bool _IsPictureChange;
        public bool IsLoading { get => _isLoading; set => SetProperty(ref _isLoading, value); }

        string _showNameErrorMessage;
        public string ShowNameErrorMessage { get => _showNameErrorMessage; set => SetProperty(ref _showNameErrorMessage, value); }

        string _showLastNameErrorMessage;
        public string ShowLastNameErrorMessage { get => _showLastNameErrorMessage; set => SetProperty(ref _showLastNameErrorMessage, value); }

        string _showPhonoErrorMessage;
        public string ShowPhonoErrorMessage { get => _showPhonoErrorMessage; set => SetProperty(ref _showPhonoErrorMessage, value); }

        string _showEmailErrorMessage;
        public string ShowEmailErrorMessage { get => _showEmailErrorMessage; set => SetProperty(ref _showEmailErrorMessage, value); }

        bool _showNameError;
        public bool ShowNameError { get => _showNameError; set => SetProperty(ref _showNameError, value); }

        bool _showLastNameError;
        public bool ShowLastNameError { get => _showLastNameError; set => SetProperty(ref _showLastNameError, value); }

        bool _showPhoneError;
        public bool ShowPhoneError { get => _showPhoneError; set => SetProperty(ref _showPhoneError, value); }

        bool _showEmailError;
        public bool ShowEmailError { get => _showEmailError; set => SetProperty(ref _showEmailError, value); }

        public string Picture { get => _Picture; set => SetProperty(ref _Picture, value); }
        public UserProfileModel Profile { get => _Profile; set => SetProperty(ref _Profile, value); }
        public Command TakePhotoCommand { get; set; }
        public Command PickPhotoCommand { get; set; }
        public Command UpdateProfileCommand { get; set; }
        public System.Windows.Input.ICommand SelectLadaCommand { get; set; }
        public INavigation Navigation { get; set; }
        public IDialogService Dialog { get; set; }
        public IConfigService _ConfigService { get; set; }
        private bool _isLoading = false;
        /// <summary>
        /// Display strings of the form "code - name", sorted by name. SetUpLadas builds them and
        /// SelectLada offers them.
        /// </summary>
        private string[] _ladaList;
        private string _ladaNumber;
        private string _phone;

        public UserProfileEditPageViewModel(
            UserProfileModel profile,
            INavigation navigation,
            IDialogService dialogService,
            IConfigService configService
            ) : base(false)
        {
            Navigation = navigation;
            Dialog = dialogService;
            _ConfigService = configService;
            _IsPictureChange = false;
            Profile = profile;
            // An empty Photo falls back to the AccountIcon128 image; any other value, including
            // null, is used as the picture source.
            if (Profile.Photo == "") { Picture = "AccountIcon128"; }
            else { Picture = Profile.Photo; }
            SelectLadaCommand = new Command(() => {
                SelectLada();
            });

            TakePhotoCommand = new Command(async () =>
            {
                await TakePhoto();
            });

            PickPhotoCommand = new Command(async () =>
            {
                await PickPhoto();
            });

            UpdateProfileCommand = new Command(() =>
            {
                UpdateProfile();
            });

            SetUpPhoneNumber();

            // Needed at construction: it splits Profile.Phone into LadaNumber and Phone and builds
            // _ladaList, which validation and SelectLada rely on.
            SetUpLadas();
        }

        public void SetUpPhoneNumber()
        {
        }

        /// <summary>
        /// Choosing Cancel leaves LadaNumber unchanged. Otherwise the trimmed text before the first
        /// '-' becomes the prefix with a '+' added, e.g. "52 - Mexico" gives "+52".
        /// </summary>
        public async void SelectLada()
        {
            var cancel = AppResources.Cancel;
            var selected = await Dialog.ShowActionSheet(AppResources.LadaList, AppResources.Cancel, null, _ladaList);
            if (selected != cancel)
            {
                string[] codeNumber = selected.Split('-');
                LadaNumber = "+" + codeNumber[0].Trim();
            }
        }

        public async void UpdateProfile()
        {
            // The connection object is fetched up front so that a status of 0 from either request
            // can mark the server as not responding.
            Existeconexion connection = _ConfigService.GetConection();
            HttpHelper<UserProfileModel> service = new HttpHelper<UserProfileModel>();

            if (VerificarCamposObligatorios())
            {
                IsLoading = true;

                // Only the part after the last '/' of the local path is sent as Profile.Photo;
                // e.g. a path ending in /Pictures/a.jpg gives a.jpg.
                if (_file != null)
                {
                    var index = _file.Path.LastIndexOf("/", StringComparison.Ordinal);
                    var fileName = _file.Path.Substring(index + 1);

                    Profile.Photo = fileName;
                }



                // Rebuilt from the bound fields on every call, so a retry after CheckToken does
                // not add the prefix twice; e.g. "+52" and "5512345678" give "+525512345678".
                Profile.Phone = LadaNumber + Phone;

                var userProfileReturn = await service.PostServiceDataAsync($"perfilUsuario/EditarPerfilUsuario", Profile);
                if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                {
                    // A 200 with a null body neither shows a message nor leaves the page;
                    // IsLoading is still cleared below.
                    if (userProfileReturn != null)
                    {

                        if (_IsPictureChange)
                        {
                            // The upload URL uses the user id returned by the profile post, so the
                            // upload can only follow a successful save.
                            await service.PostServiceFileAsync($"perfilUsuario/CambiarFoto/{userProfileReturn.IdUser}", _file);
                            // The upload's outcome is read from ResponseMessage rather than
                            // StatusServer.
                            if (service.ResponseMessage.StatusCode == HttpStatusCode.OK)
                            {
                                // Subscribers to UpdateUserProfile from this view model type are
                                // notified before the success dialog and the page pop.
                                MessagingCenter.Send(this, "UpdateUserProfile", "");
                                await Dialog.ShowMessage(AppResources.ProfileSaved, AppResources.MessageDialogTitle);
                                await Navigation.PopAsync();
                            }
                            else if (((int)service.ResponseMessage.StatusCode) == 0)
                            {
                                connection.IsServerResponding = false;
                                await Dialog.ShowError(AppResources.NoConnection, AppResources.MessageDialogTitle, "Ok", null);
                            }
                            else
                            {
                                // The profile post has already succeeded here; only the photo step
                                // failed, and the page stays open.
                                await Dialog.ShowError(AppResources.ProfilePhotoError, "Error", "Ok", null);
                            }
                        }
                        else
                        {
                            MessagingCenter.Send(this, "UpdateUserProfile", "");
                            await Dialog.ShowMessage(AppResources.ProfileSaved, AppResources.MessageDialogTitle);
                            await Navigation.PopAsync();
                        }
                    }
                }
                else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // On 401 the whole method reruns after the token check, so the fields are
                    // validated and posted again; failures go to ErrorToken.
                    App.Logout.CheckToken(() => { UpdateProfile(); }, (int state) => { ErrorToken(state); });
                }
                else if (((int)service.StatusServer.StatusCode) == 0)
                {
                    connection.IsServerResponding = false;
                    await Dialog.ShowError(AppResources.NoConnection, AppResources.MessageDialogTitle, "Ok", null);
                }
                else
                {
                    await Dialog.ShowError(AppResources.ProfileErrorSaved, "Error", "Ok", null);
                }
                // In the 401 case this runs right after CheckToken returns; a retried
                // UpdateProfile sets IsLoading again itself.
                IsLoading = false;
            }
            else
            {
                // Shown in addition to the per-field messages that VerificarCamposObligatorios has
                // just set.
                await Dialog.Message(AppResources.MessageDialogTitle,AppResources.ProfileDataError);
            }
        }

        /// <summary>
        /// State 1 shows a no-connection message, 2 the save error; any other state shows nothing.
        /// </summary>
        public async void ErrorToken(int state)
        {
            switch (state)
            {
                case 1:
                    await Dialog.ShowMessage(AppResources.NoConnection, AppResources.MessageDialogTitle);
                    break;
                case 2:
                    await Dialog.ShowError(AppResources.ProfileErrorSaved, "Error", "Ok", null);
                    break;
            }
        }

        public async Task TakePhoto()
        {
            try
            {
                MediaFile file;
                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await Dialog.ShowError(AppResources.CamaraNoAviable, AppResources.MessageDialogTitle, "Ok", null);
                    return;
                }

                string photoFileName = "";
                // A profile with a name gets a photo name built from it; an empty name uses a
                // fixed file name instead.
                if (Profile.Name == "")
                {
                    photoFileName = "FcxPrflUserPct";
                }
                else
                {
                    photoFileName = "Prfl_Pict_" + Profile.Name;
                }

                // The image is saved under the "Bridalix photos" directory at small size with
                // compression quality 45, which keeps the later upload small.
                file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                {
                    Directory = "Bridalix photos",
                    Name = photoFileName,
                    PhotoSize = PhotoSize.Small,
                    CompressionQuality = 45
                });

                // A null file means the capture was cancelled; the earlier photo, path and change
                // flag stay as they were.
                if (file == null)
                    return;
                _file = file;

                _IsPictureChange = true;
                Picture = _file.Path;
            }
            catch
            {
                // Any exception from the camera steps above ends in this same no-access message.
                await Dialog.Message("Error", AppResources.CamaraNoAccess);
            }
        }

        public async Task PickPhoto()
        {
            try
            {
                // Permission is requested only when its status is Denied; every other status goes
                // straight on to the picker.
                if (await CrossPermissions.Current.CheckPermissionStatusAsync<PhotosPermission>() == PermissionStatus.Denied)
                {
                    await CrossPermissions.Current.RequestPermissionAsync<PhotosPermission>();
                }

                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    await Dialog.ShowError(AppResources.GaleryNoAccess, AppResources.MessageDialogTitle, "ok", null);
                }

                var file = await CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions()
                {
                    PhotoSize = PhotoSize.Small,
                    CompressionQuality = 45
                });

                // Cancelling the picker returns null and keeps the earlier selection and flag.
                if (file == null)
                    return;
                _file = file;

                var imageName = _file.Path;
                Picture = _file.Path;

                _IsPictureChange = true;

            }
            catch
            {
                // Any exception from the permission or picker calls ends in this same gallery
                // message.
                await Dialog.Message("Error", AppResources.GaleryNoAccess);
            }
        }

        // Valida que los campos obligatorios esten llenos

        private bool VerificarCamposObligatorios()
        {

            // All four checks run without stopping at the first failure, so every field's flag and
            // message is updated in one pass. A field that passes only clears its flag; its old
            // message text is left in place but hidden.
            bool CamposCorrectos = true;

            if (string.IsNullOrEmpty(Profile.Name))
            {
                CamposCorrectos = false;
                ShowNameError = true;
                ShowNameErrorMessage = AppResources.ProfileEmptyName;
            }
            else
            {
                ShowNameError = false;
            }

            if (string.IsNullOrEmpty(Profile.LastName))
            {
                CamposCorrectos = false;
                ShowLastNameError = true;
                ShowLastNameErrorMessage = AppResources.ProfileEmptyLastName;
            }
            else
            {
                ShowLastNameError = false;
            }

            if (string.IsNullOrEmpty(Phone))
            {
                CamposCorrectos = false;
                ShowPhoneError = true;
                ShowPhonoErrorMessage =AppResources.ProfileEmptyPhone;
            }
            else if (Phone.Length != 10)
            {
                // The number must be exactly 10 characters long; the prefix is kept separately in
                // LadaNumber and is not counted.
                CamposCorrectos = false;
                ShowPhoneError = true;
                ShowPhonoErrorMessage = AppResources.ProfileErrorPhoneFormat;
            }
            else
            {
                ShowPhoneError = false;
            }

            if (string.IsNullOrEmpty(Profile.Email))
            {
                CamposCorrectos = false;
                ShowEmailError = true;
                ShowEmailErrorMessage = AppResources.ProfileEmptyMail;
            }
            else if (!EmailBienEscrito(Profile.Email))
            {
                CamposCorrectos = false;
                ShowEmailError = true;
                ShowEmailErrorMessage = AppResources.ProfileErrorMailFormat;
            }
            else
            {
                ShowEmailError = false;
            }

            return CamposCorrectos;
        }

        private bool EmailBienEscrito(string email)
        {
            string expresion;
            expresion = "\\w+([-+.']\\w+)*@\\w+([-.]\\w+)*\\.\\w+([-.]\\w+)*";
            if (Regex.IsMatch(email, expresion))
            {
                if (Regex.Replace(email, expresion, String.Empty).Length == 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        private void SetUpLadas()
        {
            // The list is read as an embedded resource from the assembly containing
            // LoginPageViewModel, named after that assembly followed by
            // ".ladas-internacionales.json".
            var assembly = typeof(LoginPageViewModel).GetTypeInfo().Assembly;
            var resourceName = assembly.GetName().Name + ".ladas-internacionales.json";
            Stream stream = assembly.GetManifestResourceStream(resourceName);

            if (!string.IsNullOrEmpty(Profile.Phone))
            {
                // A stored phone longer than 10 characters that contains '+' is split so the last
                // 10 characters form the number and the rest the prefix. For example,
                // "+525512345678" (13 characters) gives "+52" and "5512345678". Any other value is
                // kept whole as Phone, with "+52" as the default prefix.
                if ((Profile.Phone.Length > 10) && (Profile.Phone.Contains("+")))
                {
                    var ladalenght = Profile.Phone.Length - 10;
                    LadaNumber = Profile.Phone.Substring(0, ladalenght);
                    Phone = Profile.Phone.Substring(ladalenght, 10);
                }
                else
                {
                    Phone = Profile.Phone;
                    LadaNumber = "+52";
                }
            }
            else
            {
                // A null or empty stored phone gives a blank number and the default "+52" prefix.
                Phone = "";
                LadaNumber = "+52";
            }

            using (var reader = new StreamReader(stream))
            {
                var ladaContent = reader.ReadToEnd();
                var ladaList = JsonConvert.DeserializeObject<List<InternationalLadas>>(ladaContent);
                // Sorting by name makes the action sheet list countries alphabetically; the loop
                // below then skips entries missing a code or name.
                var Ladaorderlist = ladaList.OrderBy(x => x.name).ToList();

                // The array is sized to the full list and cut to the entries kept, since those
                // with an empty code or name are skipped.
                _ladaList = new string[ladaList.Count];

                int index = 0;
                foreach (var lada in Ladaorderlist)
                {
                    if (lada.lada != "" && lada.name != "")
                    {
                        _ladaList[index] = lada.lada + " - " + lada.name;
                        index++;
                    }
                }
                Array.Resize(ref _ladaList, index);
            }
        }
    }
}
