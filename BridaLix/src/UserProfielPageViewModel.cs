/*
 * Drives the user profile screen. It loads the signed-in profile, the other family members and the
 * linked accounts, first from locally stored user data and then from the perfilUsuario/3_0_0
 * endpoint. It exposes flags that switch the page between the member list, an empty message and a
 * loading state. LoadData runs from the constructor and again whenever one of four view models
 * sends "UpdateUserProfile" through MessagingCenter. ChangeAccount logs in to another linked
 * address, rewrites the stored token and local data, and then either reloads or replaces the app's
 * main page, depending on the role in the new token.
 */
using BridaLix.Models;
using BridaLix.Repositories;
using BridaLix.Resx;
using BridaLix.Services;
using BridaLix.ViewModels.Profile;
using BridaLix.Views.UserProfile;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BridaLix
{
    public class UserProfielPageViewModel : ObservableObject
    {
        private UserProfileModel _MainProfile;
        private ObservableCollection<UserProfileModel> _ProfileList;
        private FamilyModel _FamilyAccount;
        private NotifyRepository _notifyRepository;
        private NotifyBadgeRepository _badgeRepository;
        private bool _NoMembers;
        private bool _Members;
        private bool _isMainAccount;
        private string _familyMessage;
        private bool _isContent;
        private bool _isLoading;
        private bool _isAddFamilyAllowed;
        private string _userType;
        /// <summary>
        /// Holds the addresses of every linked account except the current one, in server order.
        /// This array is the option list for the action sheet in ChangeAccount.
        /// </summary>
        private string[] _accounts;
        /// <summary>
        /// Both are taken from the Multicuentas entry flagged CuentaActual.
        /// </summary>
        private string _currentADress;
        private string _currentFracc;
        private bool _hasMultiAccount;
        /// <summary>
        /// True only when the server lists more than one linked account. ChangeAccount returns
        /// immediately while it is false.
        /// </summary>
        public bool HasMultiAccount
        {
            get => _hasMultiAccount;
            set
            {
                SetProperty(ref _hasMultiAccount, value, nameof(HasMultiAccount));
            }
        }
        public string CurrentFracc
        {
            get => _currentFracc;
            set
            {
                SetProperty(ref _currentFracc, value, nameof(CurrentFracc));
            }
        }
        public string CurrentADress
        {
            get => _currentADress;
            set
            {
                SetProperty(ref _currentADress, value, nameof(CurrentADress));
            }
        }
        public string UserType
        {
            get => _userType;
            set
            {
                SetProperty(ref _userType, value, nameof(UserType));
            }
        }
        /// <summary>
        /// Set true at the start of LoadData and cleared by every branch except Unauthorized.
        /// ChangeAccount also raises it during a switch and clears it in its finally block.
        /// </summary>
        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                SetProperty(ref _isLoading, value, nameof(IsLoading));
            }
        }
        /// <summary>
        /// Starts true and is set false on NoContent or an unexpected status. No code here sets it
        /// back to true after construction.
        /// </summary>
        public bool IsContent
        {
            get => _isContent;
            set
            {
                SetProperty(ref _isContent, value, nameof(IsContent));
            }
        }
        public string FamilyMessage
        {
            get => _familyMessage;
            set
            {
                SetProperty(ref _familyMessage, value, nameof(FamilyMessage));
            }
        }
        /// <summary>
        /// NoMembers and Members are set as opposites by each branch of LoadData except
        /// Unauthorized. Members is true whenever the server returns a profile count other than
        /// exactly one.
        /// </summary>
        public bool NoMembers
        {
            get => _NoMembers;
            set
            {
                SetProperty(ref _NoMembers, value, nameof(NoMembers));
            }
        }
        public bool Members
        {
            get => _Members;
            set
            {
                SetProperty(ref _Members, value, nameof(Members));
            }
        }
        /// <summary>
        /// Set only in the constructor from the stored user status: UserType 3 makes it true. It
        /// decides which branch NavigateToCodeSingInFamily takes.
        /// </summary>
        public bool IsMainAccount
        {
            get => _isMainAccount;
            set
            {
                SetProperty(ref _isMainAccount, value, nameof(IsMainAccount));
            }
        }
        public FamilyModel FamilyAccount
        {
            get => _FamilyAccount;
            set
            {
                SetProperty(ref _FamilyAccount, value, nameof(FamilyAccount));
            }
        }
        public UserProfileModel MainProfile
        {
            get => _MainProfile;
            set
            {
                SetProperty(ref _MainProfile, value, nameof(MainProfile));
            }
        }
        public UserProfileModel MemberFamilySelected { get; set; }
        public ObservableCollection<UserProfileModel> ProfileList
        {
            get => _ProfileList;
            set
            {
                SetProperty(ref _ProfileList, value, nameof(ProfileList));
            }
        }
        public ICommand NavigateToUserProfileEditCommand { get; set; }
        public ICommand NavigateToChangePassWordCommand { get; set; }
        public ICommand NavigateToCodeSingInFamilyCommand { get; set; }
        public ICommand LogOutCommand { get; set; }
        public ICommand NavigateToMyPlaceCommand { get; set; }
        public ICommand NavigateToMyPlaceEditCommand { get; set; }
        public ICommand ChangeAccountCommand { get; set; }

        public INavigation Navigation { get; set; }
        public IDialogService _DialogService { get; set; }
        public IConfigService _ConfigService { get; set; }
        public UserProfielPageViewModel(INavigation navigation, IDialogService dialogService, IConfigService configService)
        {
            IsContent = true;
            IsMainAccount = false;
            ProfileList = new ObservableCollection<UserProfileModel>();
            MemberFamilySelected = new UserProfileModel();
            _notifyRepository = new NotifyRepository();
            _badgeRepository = new NotifyBadgeRepository();
            Navigation = navigation;
            _DialogService = dialogService;
            _ConfigService = configService;
            // The commands are created before the subscriptions and before the first LoadData, so
            // the page can bind to them immediately.
            NavigateToUserProfileEditCommand = new Command(async () => await NavigateToUserProfileEdit());
            NavigateToChangePassWordCommand = new Command(async () => await NavigateToChangePassWord());
            NavigateToCodeSingInFamilyCommand = new Command(async () => await NavigateToCodeSingInFamily());
            NavigateToMyPlaceCommand = new Command(() => NavigateToMyPlace());
            NavigateToMyPlaceEditCommand = new Command(() => NavigateToMyPlaceEdit());
            ChangeAccountCommand = new Command(() => ChangeAccount());
            // IsMainAccount and UserType are computed only here. A later ChangeAccount that calls
            // LoadData does not recompute them.
            if (_ConfigService.GetUserStatus().UserType == 3)
            {
                IsMainAccount = true;
                UserType = AppResources.MainAccount;
            }
            else
            {
                IsMainAccount = false;
                UserType = AppResources.RegularAccount;
            }

            // MessagingCenter matches on sender type as well as message name, so
            // "UpdateUserProfile" is subscribed once per sending view model. Any of the four
            // triggers a full reload.
            MessagingCenter.Subscribe<UserProfileEditPageViewModel, string>(this, "UpdateUserProfile", (sender, arg) =>
            {
                LoadData();
            });
            MessagingCenter.Subscribe<NewAdtitionalAccountPageViewModel, string>(this, "UpdateUserProfile", (sender, arg) =>
            {
                LoadData();
            });
            MessagingCenter.Subscribe<MyPlacesEditListViewModel,string>(this, "UpdateUserProfile", (sender, arg) =>
            {
                LoadData();
            });
            MessagingCenter.Subscribe<MyPlaceViewModel,string>(this, "UpdateUserProfile", (sender, arg) =>
            {
                LoadData();
            });
            // The sender type here is UserProfileModel, and the argument is a user name. The
            // account counter rises by one, and the first profile with that user name is removed.
            // The break right after Remove is needed, because continuing a foreach over a
            // collection just modified throws.
            MessagingCenter.Subscribe<UserProfileModel, string>(this, "AddAditionalUser", (sender, arg) =>
            {
                if (FamilyAccount != null)
                {
                    FamilyAccount.AccountsNumber++;
                }

                foreach (var f in ProfileList)
                {
                    if (f.UserName == arg)
                    {
                        ProfileList.Remove(f);
                        break;
                    }
                }
            });
            LoadData();
        }

        /// <summary>
        /// Fills MainProfile and FamilyAccount from the locally stored user before the request, so
        /// they hold values while it runs. An OK reply then replaces both.
        /// </summary>
        public async void LoadData()
        {
            var serviceFamily = new HttpHelper<FamilyModel>();
            // A fresh collection is assigned rather than cleared. This raises a ProfileList change
            // and drops the members of any earlier load.
            ProfileList = new ObservableCollection<UserProfileModel>();
            IsLoading = true;
            var userRepository = new UserRepository();
            UserFamilyModel user = userRepository.UserData;
            if (user !=  null)
            {
                // A missing photo is replaced by an image name: AccountIcon128 for the main
                // profile and AccountIcon64 for list entries.
                if (user.Photo == "" || user.Photo == null)
                {
                    user.Photo = "AccountIcon128";
                }
                MainProfile = new UserProfileModel
                {
                    Name = user.Name,
                    UserName = user.UserName,
                    LastName = user.LastName,
                    Photo = user.Photo,
                    LoginType = user.LoginType,
                    Phone = user.Phono
                };
                FamilyAccount = new FamilyModel {
                    Fraccionamiento = user.Fraccionamiento,
                    Address = user.Address
                };
            }
            
            var result = await serviceFamily.GetRestServiceDataAsync("perfilUsuario/3_0_0");
            if (serviceFamily.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                // This replaces the locally built FamilyAccount, so Address and Fraccionamiento
                // now come from the server.
                FamilyAccount = result;
                if (FamilyAccount.ConfigGeneral !=  null)
                {
                    // The shared general config is updated only when the reply carries one. A null
                    // leaves the previous value in place.
                    App.LoginUserStatus.configsGenerales = FamilyAccount.ConfigGeneral;
                }
                // The profile flagged CurrentAccount becomes MainProfile, and every other profile
                // goes into the list. If none is flagged, MainProfile keeps the value built from
                // local data above.
                foreach (var p in result.UserProfileList)
                {
                    if (p.CurrentAccount)
                    {
                        if (p.Photo == "" || p.Photo == null)
                        {
                            p.Photo = "AccountIcon128";
                        }
                        MainProfile = p;
                    }
                    else
                    {
                        if (p.Photo == "" || p.Photo == null)
                        {
                            p.Photo = "AccountIcon64";
                        }
                        // Each list entry is a new model. State maps Estado 0 to 1 and any other
                        // value to 2, so Estado 0 gives State 1 and Estado 3 gives State 2. The
                        // entry also gets the dialog service and navigation, and starts with
                        // AllowEdit false.
                        ProfileList.Add(new UserProfileModel
                        {
                            Id = p.Id,
                            IdUser = p.IdUser,
                            Name = p.Name,
                            UserName = p.UserName,
                            Photo = p.Photo,
                            Phone = p.Phone,
                            IsMain = p.IsMain,
                            State = p.Estado == 0 ? 1 : 2,
                            Estado = p.Estado,
                            _DialogService = _DialogService,
                            LoginType = p.LoginType,
                            AllowEdit = false,
                            Navigation = Navigation
                        });
                    }
                }

                // List entries become editable only when the current profile is the family's main
                // one.
                if (MainProfile.IsMain)
                {
                    foreach (var p in ProfileList)
                    {
                        p.AllowEdit = true;
                    }
                }

                // For example, three linked accounts give true and one gives false.
                HasMultiAccount = result.Multicuentas != null && result.Multicuentas.Count > 1 ? true : false;
                if (result.Multicuentas != null && result.Multicuentas.Count > 0)
                {
                    // The array has one slot fewer than the linked accounts, to leave out the
                    // current one. For example, with three accounts where the second is current,
                    // _accounts holds the first and third addresses and count ends at 2.
                    _accounts = new string[result.Multicuentas.Count - 1];
                    var count = 0;
                    foreach (var multicuenta in result.Multicuentas)
                    {
                        if (multicuenta.CuentaActual)
                        {
                            CurrentADress = multicuenta.Direccion;
                            CurrentFracc = multicuenta.Fraccionamiento;
                        }
                        else
                        {
                            _accounts[count] = multicuenta.Direccion;
                            count++;
                        }
                    }
                }

                // Local user data is written back only when none was stored or the stored record
                // has idUser -1. Otherwise the stored record is left as is.
                if (user == null)
                {
                    SaveLocalData(userRepository);
                   
                }
                else if (user.idUser == -1)
                {
                    SaveLocalData(userRepository);
                }
                // The count includes the current profile, so exactly one means there are no other
                // family members.
                if (result.UserProfileList.Count == 1)
                {
                    Members = false;
                    NoMembers = true;
                    FamilyMessage = AppResources.AddFamily;
                }
                else
                {
                    Members = true;
                    NoMembers = false;
                }
                IsLoading = false;
            }
            else if (serviceFamily.StatusServer.StatusCode == System.Net.HttpStatusCode.NoContent)
            {
                Members = false;
                NoMembers = true;
                IsContent = false;
                IsLoading = false;
                FamilyMessage = AppResources.NoInformation;
            }
            else if (serviceFamily.StatusServer.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                // LoadData passes itself to CheckToken as the callback. IsLoading and the member
                // flags are not changed on this path.
                App.Logout.CheckToken(LoadData);
            }
            else if (serviceFamily.StatusServer.StatusCode == 0)
            {
                // Unlike NoContent and other failures, a lack of connection leaves IsContent
                // unchanged.
                Members = false;
                NoMembers = true;
                IsLoading = false;
                FamilyMessage = AppResources.NoInformation;
            }
            else
            {
                Members = false;
                NoMembers = true;
                IsContent = false;
                IsLoading = false;
                FamilyMessage = AppResources.NoInformation;
            }
        }

        public async void ChangeAccount()
        {
            try
            {
            // With one or no linked accounts there is nothing to switch to.
            if (!HasMultiAccount)
            {
                return;
            }
            string accountTo = "";
            // The chosen text is matched against Direccion below, so a choice that matches no
            // address does nothing.
            accountTo = await _DialogService.ShowActionSheet("Mis cuentas", AppResources.Cancel, null, _accounts);
            foreach (var acc in FamilyAccount.Multicuentas)
            {
                if (acc.Direccion == accountTo)
                {
                    // Picking the account already in use, whose ResidenteId equals MainProfile.Id,
                    // does nothing.
                    if (MainProfile.Id != acc.ResidenteId)
                    {
                        IsLoading = true;
                        // The resident stored under UsuarioResidente is saved to the notification
                        // repository before the switch.
                        var local = App.LocalStringStorage.GetLocalData("UsuarioResidente");
                        if (!string.IsNullOrEmpty(local))
                        {
                            _notifyRepository.SaveUser(local);
                        }
                        var service = new HttpHelper<LoginModel>();
                        var response = await service.PostServiceDataModelAsync("Account/CambiarCuenta", new LoginModel
                        {
                            Usuario = acc.IdentityUserId,
                            DeviceLoginCode = App.DeviceLoginCode.deviceCode
                        });
                        // A non-OK status shows nothing. Only an OK reply with Error set shows its
                        // message.
                        if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                        {
                            if (!response.Error)
                            {
                                var loginRes = JsonConvert.DeserializeObject<LoginModel>(response.Data.ToString());

                                // The role is read from the new token. It is stored with the token
                                // both in App.LoginUserStatus and in the database.
                                int tipoRol = ObtainUserType.ObtainRole(loginRes.Token);
                                App.LoginUserStatus.ExisteToken = true;
                                App.LoginUserStatus.UserType = tipoRol;
                                App.LoginUserStatus.TokenString = loginRes.Token;
                                await App.Database.SaveTokenAsync(new Token
                                {
                                    token = loginRes.Token,
                                    UserType = tipoRol
                                });
                                // The flag is stored as "1" or "0", and the role switch below
                                // compares against this string.
                                string userData = loginRes.UserData == true ? "1" : "0";
                                await App.LocalStringStorage.SaveLocalData("UserData", userData);
                                await App.LocalStringStorage.SaveLocalData("UsuarioAdminBridalix", acc.Usuario);
                                await App.LocalStringStorage.SaveLocalData("UsuarioPermiso", "Y");
                                await App.LocalStringStorage.SaveLocalData("UsuarioResidente", acc.Usuario);
                                await App.LocalStringStorage.LimpiarTodosRegistrosLocales();
                                // If a last notification exists for the new user, its time becomes
                                // LastMessageDate. Otherwise the date is set to now and both
                                // counters reset to 0. UpdateLastDate persists the result either
                                // way.
                                var notify = _notifyRepository.GetLastNotify(acc.Usuario);
                                if (notify != null)
                                {
                                    _badgeRepository.NotifyData.LastMessageDate = notify.When;
                                }
                                else
                                {
                                    _badgeRepository.NotifyData.LastMessageDate = DateTime.Now;
                                    _badgeRepository.NotifyData.MessegeNoViewCount = 0;
                                    _badgeRepository.NotifyData.MessegeViewCount = 0;
                                }
                                _badgeRepository.UpdateLastDate();
                                // Only name, last name, email and phone are saved for the new
                                // user.
                                UserRepository userData2 = new UserRepository();
                                userData2.SaveData(new UserFamilyModel
                                {
                                    Name = loginRes.Name,
                                    LastName = loginRes.LastName,
                                    Email = loginRes.Email,
                                    Phono = loginRes.Phono
                                });
                                // Roles 2 and 6 get MainAdminPage2 as a new root. Roles 3 and 4
                                // reload this view model when UserData is "1", or start the
                                // registration page otherwise. Any other role changes only the
                                // stored state.
                                switch (tipoRol)
                                {
                                    case 2:
                                        Application.Current.MainPage = new NavigationPage(new MainAdminPage2());
                                        break;
                                    case 6:
                                        Application.Current.MainPage = new NavigationPage(new MainAdminPage2());
                                        break;
                                    case 3:
                                        {
                                            if (userData == "1")
                                            {
                                                LoadData();
                                            }
                                            else
                                            {
                                                Application.Current.MainPage = new NavigationPage(new UserRegisterDataPage());
                                            }
                                            break;
                                        }
                                    case 4:
                                        {
                                            if (userData == "1")
                                            {
                                                LoadData();
                                            }
                                            else
                                            {
                                                Application.Current.MainPage = new NavigationPage(new UserRegisterDataPage());
                                            }
                                            break;
                                        }
                                    default:
                                        break;
                                }
                            }
                            else
                            {
                                await _DialogService.ShowMessage(response.Message, "Aviso");
                            }
                        }
                    }
                }
            }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs on every path, including when an exception is caught and ignored, so the
                // loading indicator always clears.
                IsLoading = false;
            }
        }

        /// <summary>
        /// Builds the stored user from MainProfile and FamilyAccount as they stand after the server
        /// reply, with Change set false.
        /// </summary>
        private void SaveLocalData(UserRepository userRepository)
        {
            userRepository.SaveData(new UserFamilyModel
            {
                Name = MainProfile.Name,
                UserName = MainProfile.UserName,
                LastName = MainProfile.LastName,
                Photo = MainProfile.Photo,
                Phono = MainProfile.Phone,
                Email = MainProfile.Email,
                Change = false,
                Address = FamilyAccount.Address,
                Fraccionamiento = FamilyAccount.Fraccionamiento,
                LoginType = MainProfile.LoginType
            });
        }
        public async void NavigateToMyPlaceEdit()
        {
            await Navigation.PushAsync(new MyPlacesEditList());
        }
        public async void NavigateToMyPlace()
        {
            await Navigation.PushAsync(new MyPlacesPage());
        }
        public async Task NavigateToChangePassWord()
        {
            await Navigation.PushAsync(new ChangePassWordPage());
        }
        public async Task NavigateToUserProfileEdit()
        {
            await Navigation.PushAsync(new UserProfileEditPage(MainProfile));
        }
        /// <summary>
        /// A main account opens the new-account page only while the profile count is below
        /// AccountsNumber. For example, 3 profiles with AccountsNumber 4 opens it, while 4 and 4
        /// shows the limit message. Any other account is told which user holds the first profile
        /// flagged IsMain.
        /// </summary>
        public async Task NavigateToCodeSingInFamily()
        {
            if (IsMainAccount)
            {
                if (FamilyAccount != null)
                {
                    if (FamilyAccount.UserProfileList.Count < FamilyAccount.AccountsNumber)
                    {
                        await Navigation.PushAsync(new NewAditionalAccountPage(), true);
                    }
                    else
                    {
                        await _DialogService.ShowMessage(AppResources.LimitAddFamily, AppResources.LimitAddFamilyTitle);
                    }
                }
            }
            else
            {
                // FamilyAccount and its profile list are checked for null, as in the
                // main-account branch.
                if (FamilyAccount?.UserProfileList != null)
                {
                    foreach (var user in FamilyAccount.UserProfileList)
                    {
                        if (user.IsMain)
                        {
                            await _DialogService.ShowMessage("Solo la cuenta \"" + user.UserName + "\" puede agregar cuentas nuevas", AppResources.MessageDialogTitle);
                            break;
                        }
                    }
                }
            }
        }

        public async Task NavigateToAccessTagPage()
        {
            await Navigation.PushAsync(new AccessTagPage());
        }

        public void LogOut()
        {
            App.Logout.LogOut(Navigation);
        }

    }

}
