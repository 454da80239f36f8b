/*
 * Backs a profile form. The constructor loads any locally stored user into Profile, Phone and
 * LadaNumber, and fills a dialing-code list from a JSON resource embedded in the assembly.
 * SelectLada picks a code from that list. UpdateProfile validates the fields, posts the profile
 * with code and number joined, stores the result locally, and registers the device login code
 * before replacing the main page. Validation sets the Show*Error flags and messages, and IsLoading
 * covers the whole update.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Input;
using BridaLix.Models;
using BridaLix.Repositories;
using BridaLix.Services;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace BridaLix
{
    public class UserRegisterDataPageViewModel : ObservableObject
    {
        #region Attributes
        /// <summary>
        /// Created here and again in the constructor, so Profile is never null when SetUpLocalData
        /// copies stored values into it.
        /// </summary>
        public UserProfileModel _Profile = new UserProfileModel();

        private string _showNameErrorMessage;
        private string _showLastNameErrorMessage;
        private string _showPhonoErrorMessage;
        private string _showEmailErrorMessage;

        private bool _showNameError;
        private bool _showLastNameError;
        private bool _showPhoneError;
        private bool _showEmailError;

        private List<InternationalLadas> _ladas;
        /// <summary>
        /// Holds entries of the form code, " - ", name, built by SetUpLadas; SelectLada depends on
        /// this form to split off the code.
        /// </summary>
        string[] _ladaList;
        string _ladaNumber;
        string _phone;

        private bool _isLoading;
        #endregion

        #region Properties

        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                SetProperty(ref _isLoading, value);
            }
        }

        /// <summary>
        /// Holds only the local number, without the code. UpdateProfile joins the two as LadaNumber
        /// + Phone, so "+52" and "1234567890" become "+521234567890".
        /// </summary>
        public string Phone
        {
            get { return _phone; }  
            set {
                SetProperty(ref _phone, value);
            }
        }

        public string LadaNumber
        {
            get { return _ladaNumber; }
            set
            {
                SetProperty(ref _ladaNumber, value);
            }
        }

        public string ShowNameErrorMessage
        {
            get { return _showNameErrorMessage; }
            set
            {
                SetProperty(ref _showNameErrorMessage, value);
            }
        }
        public string ShowLastNameErrorMessage
        {
            get { return _showLastNameErrorMessage; }
            set
            {
                SetProperty(ref _showLastNameErrorMessage, value);
            }
        }
        public string ShowPhonoErrorMessage
        {
            get { return _showPhonoErrorMessage; }
            set
            {
                SetProperty(ref _showPhonoErrorMessage, value);
            }
        }
        public string ShowEmailErrorMessage
        {
            get { return _showEmailErrorMessage; }
            set
            {
                SetProperty(ref _showEmailErrorMessage, value);
            }
        }

        public bool ShowNameError
        {
            get { return _showNameError; }
            set
            {
                SetProperty(ref _showNameError, value);
            }
        }
        public bool ShowLastNameError
        {
            get { return _showLastNameError; }
            set
            {
                SetProperty(ref _showLastNameError, value);
            }
        }
        public bool ShowPhoneError
        {
            get { return _showPhoneError; }
            set
            {
                SetProperty(ref _showPhoneError, value);
            }
        }
        public bool ShowEmailError
        {
            get { return _showEmailError; }
            set
            {
                SetProperty(ref _showEmailError, value);
            }
        }

        public List<InternationalLadas> Ladas
        {
            get { return _ladas; }
            set
            {
                SetProperty(ref _ladas, value);
            }
        }

        public UserProfileModel Profile
        {
            get { return _Profile; }
            set
            {
                SetProperty(ref _Profile, value);
            }
        }
        #endregion

        #region Commands
        public ICommand UpdateProfileCommand { get; set; }
        public ICommand CloseCommand { get; set; }

        public ICommand SelectLadaCommand { get; set; }
        #endregion

        #region Navegation
        public INavigation Navigation { get; set; }
        public IDialogService Dialog { get; set; }
        #endregion
        /// <summary>
        /// Order matters here. Profile must be replaced before SetUpLocalData writes into it, and
        /// "+52" is set first so LadaNumber has a value when no user is stored.
        /// </summary>
        public UserRegisterDataPageViewModel(INavigation navigation, IDialogService dialog)
        {
            Navigation = navigation;
            Dialog = dialog;

            Profile = new UserProfileModel();

            SelectLadaCommand = new Command(() =>
            {
                SelectLada();
            });

            UpdateProfileCommand = new Command(() =>
            {
                UpdateProfile();
            });

            CloseCommand = new Command(() => {
                Close();
            });

            LadaNumber = "+52";
            SetUpLocalData();
            SetUpLadas();
        }

        /// <summary>
        /// Any choice other than "Cancelar" is split at '-', and the trimmed text before it gets a
        /// leading "+", so an entry starting "52 - " gives "+52".
        /// </summary>
        public async void SelectLada()
        {
            string action = await Dialog.ShowActionSheet("Lista de ladas", "Cancelar", null, _ladaList);

            if (action != "Cancelar")
            {
                var model = action.Split('-');

                LadaNumber = "+" + model[0].Trim();
            }
        }

        /// <summary>
        /// Async void and started from UpdateProfileCommand. Exceptions thrown inside the try show
        /// a generic error, and finally clears IsLoading on every path. When validation fails, only
        /// a notice is shown and nothing is posted.
        /// </summary>
        public async void UpdateProfile()
        {
            try
            {

            IsLoading = true;

            HttpHelper<UserProfileModel> service = new HttpHelper<UserProfileModel>();

            // Profile.Phone is overwritten only when all four fields pass.
            if(VerificarCamposObligatorios())
            {

            Profile.Phone = LadaNumber + Phone;

            // The local copy saved below is built from this returned profile, not from Profile.
            var perfileTemp = await service.PostServiceDataAsync("perfilUsuario/EditarPerfilUsuario", Profile);

            // A StatusCode of 0 is treated as no connection. On 401, App.Logout.CheckToken
            // receives UpdateProfile and ErrorToken as its callbacks.
            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                await App.LocalStringStorage.SaveLocalData("UserData", "1"); // lo pongo aqui para que en caso de que pierda la conexion a internet generé un error controlado , así detengo el flujo del sistema en caso de error y evito errores inesperados
                // Guardar los datos del usuario actual localmente.
                var repository = new UserRepository();

                repository.SaveData(new UserFamilyModel()
                {
                    Name = perfileTemp.Name,
                    LastName = perfileTemp.LastName,
                    Email = perfileTemp.Email,
                    Phono = perfileTemp.Phone
                });

                    // Registrar los datos del dispositivo de Login para que este no se pierda
                    var service3 = new HttpHelper<LoginModel>();
                    // This runs only after the profile post returned OK. The main page is swapped
                    // in only when this second call also returns OK.
                    await service3.PostServiceDataAsync("Account/RegisterDeviceLoginCode", new LoginModel()
                    {
                        DeviceLoginCode = App.DeviceLoginCode.deviceCode
                    });

                    if (service3.StatusServer.StatusCode == HttpStatusCode.OK)
                    {
                        Application.Current.MainPage = new NavigationPage(new MainPage());
                    }
                    else if (service3.StatusServer.StatusCode == 0)
                    {
                        await Dialog.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                    }
                    else {
                        await Dialog.ShowMessage("Ocurrió un error inesperado, por favor inténtelo más tarde", "Aviso");
                    }
            }
            else if (service.StatusServer.StatusCode == 0)
            {
                    await Dialog.ShowError("Por favor revise su conexión a Internet", "Aviso", "Ok", null);
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
            {
                   //Reautentificar el token
                   App.Logout.CheckToken(() => UpdateProfile() , (status) => ErrorToken(status) );
            }
            else
                await Dialog.ShowError("Por el momento no se puede modificar la información, por favor inténtelo más tarde", "Aviso", "Ok", null);
                
            }
            else {
                    await Dialog.Message("Aviso", "Es necesario llenar los datos correctamente.");
            }

            }
            catch(System.Exception ex) {
                    await Dialog.ShowError("Se produjo un error inesperado, por favor inténtelo más tarde", "Aviso", "Ok", null);

                    IsLoading = false;
            }
            finally {
                    IsLoading = false;
            }
        }

        /// <summary>
        /// Maps the status from the token check to a message: 1 shows a connection notice and 2 an
        /// unexpected-error notice. Any other value shows nothing.
        /// </summary>
        public async void ErrorToken(int state) {
            switch(state){
                case 1:
                    await Dialog.ShowError("Por favor revise su conexión a Internet", "Aviso", "Ok", null);
                    break;

                case 2:
                        await Dialog.ShowError("Se produjo un error inesperado, por favor inténtelo más tarde", "Aviso", "Ok", null);
                    break;
            }
        }

        /// <summary>
        /// Logs out through App.Logout with this page's Navigation; nothing typed into the form is
        /// posted.
        /// </summary>
        public void Close()
        {
            App.Logout.LogOut(Navigation, null);

            return;
        }

        /// <summary>
        /// Treats the last ten characters of a stored phone as the number. For "+521234567890"
        /// (length 13), LadaNumber gets the first 3 characters, "+52", and Phone gets the last 10.
        /// A value of ten characters or fewer, or one without "+", goes wholly into Phone, with
        /// "+52" as the code.
        /// </summary>
        private void SetUpLocalData()
        {
            var localData = new UserRepository();
            UserFamilyModel userProfile = localData.UserData;

            if (userProfile != null)
            {
                // Como la lada es diferente a 10 y es dinamica hay que hacer un monton de validaciones.

                if (userProfile.Phono.Length > 10 && userProfile.Phono.Contains("+"))
                {
                    int length = userProfile.Phono.Length - 10;

                    LadaNumber = userProfile.Phono.Substring(0, length);
                    Phone = userProfile.Phono.Substring(length, 10);
                }
                else
                {
                    Phone = userProfile.Phono;
                    LadaNumber = "+52";
                }

                // Phone is not copied into Profile here; UpdateProfile sets Profile.Phone from
                // LadaNumber and Phone.
                Profile.Name = userProfile.Name;
                Profile.LastName = userProfile.LastName;
                Profile.Email = userProfile.Email;
            }
        }

        /// <summary>
        /// Loads ladas-internacionales.json, whose resource name is prefixed with the name of the
        /// assembly holding LoginPageViewModel. Ladas keeps the file's order, and only the display
        /// list is sorted by name.
        /// </summary>
        private void SetUpLadas()
        {
            var assembly = typeof(LoginPageViewModel).GetTypeInfo().Assembly;

            string name = assembly.GetName().Name + ".ladas-internacionales.json";

            using (var stream = new System.IO.StreamReader(assembly.GetManifestResourceStream(name)))
            {
                var valor = stream.ReadToEnd();
                Ladas = JsonConvert.DeserializeObject<List<InternationalLadas>>(valor);

                var datos = Ladas.OrderBy(x => x.name).ToList();

                // The array is sized for every entry and cut to the entries kept, since those with
                // an empty code or name are skipped.
                _ladaList = new string[Ladas.Count];
                int i = 0;
                foreach (var d in datos)
                {
                    if (d.lada != "" && d.name != "")
                    {
                        _ladaList[i] = d.lada + " - " + d.name;
                        i++;
                    }                    
                }
                System.Array.Resize(ref _ladaList, i);
            }
        }

        #region Privados

        /// <summary>
        /// Checks every field instead of stopping at the first failure, so all flags are updated in
        /// one pass and a field that now passes has its flag cleared. The result is true only when
        /// none failed. Messages are written only on failure, so a cleared flag leaves the old text
        /// in place.
        /// </summary>
        private bool VerificarCamposObligatorios()
        {
            var resp = true;

            if (Profile.Name == null || Profile.Name == "")
            {
                resp = false;

                ShowNameError = true;
                ShowNameErrorMessage = "Falta nombre";
            }
            else
            {
                ShowNameError = false;
            }

            if (Profile.LastName == null || Profile.LastName == "")
            {
                resp = false;

                ShowLastNameError = true;
                ShowLastNameErrorMessage = "Falta apellidos";
            }
            else
            {
                ShowLastNameError = false;
            }

            // The phone must be non-empty and at least ten characters long. Longer values pass,
            // and the characters are not checked to be digits.
            if (Phone == null || Phone == "")
            {
                resp = false;

                ShowPhoneError = true;
                ShowPhonoErrorMessage = "Falta numero";
            }
            else if (Phone.Length < 10)
            {
                resp = false;

                ShowPhoneError = true;
                ShowPhonoErrorMessage = "El número telefónico debe tener como mínimo diez dígitos";
            }
            else
            {
                ShowPhoneError = false;
            }

            if (Profile.Email == null || Profile.Email == "")
            {
                resp = false;

                ShowEmailError = true;
                ShowEmailErrorMessage = "Falta correo";
            }
            else if (!IsValidEmail(Profile.Email))
            {
                resp = false;

                ShowEmailError = true;
                ShowEmailErrorMessage = "Formato incorrecto";
            }
            else
            {
                ShowEmailError = false;
            }

            return resp;
        }

        private bool IsValidEmail(string email)
        {
            try
            {
                var addr = new System.Net.Mail.MailAddress(email);

                var client = addr.Host.Split('.');

                if(client.Length == 1)
                {
                    return false;
                }

                if(client.Length > 1)
                {
                    if(client[(client.Length - 1)].Length < 2)
                    {
                        return false;
                    }
                } else
                {
                    return false;
                }

                return addr.Address == email;
            }
            catch
            {
                return false;
            }
        }
        #endregion 
    }
}
