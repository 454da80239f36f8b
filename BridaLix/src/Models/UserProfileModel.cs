/*
 * Shows one user profile in a list and, when editing is allowed, runs an action-sheet menu for it.
 * The constructor wires ItemSeltedFamilyCommand to ItemSeltedFamily, which asks the dialog service
 * for a choice, posts the matching request through HttpHelper, and updates Estado and State when
 * the server answers OK. Callers must set AllowEdit and _DialogService before the command fires,
 * or it does nothing; the restart option also needs Navigation. Only Name, Photo and State go
 * through SetProperty; the other properties are plain auto-properties.
 */
using BridaLix.Resx;
using BridaLix.Services;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BridaLix.Models
{
    public class UserProfileModel : ObservableObject
    {
        public UserProfileModel() : base(false)
        {
            ItemSeltedFamilyCommand = new Command(async () 
                => await ItemSeltedFamily());
        }
        private string _name;
        private string _photo;
        /// <summary>
        /// Set by ItemSeltedFamily to 1 after unblocking, 2 after blocking and 3 after deleting.
        /// </summary>
        private double _State;
        public long Id { get; set; }
        public string IdUser { get; set; }
        public string UserName { get; set; }
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public string LastName { get; set; }
        public string Photo
        {
            get => _photo;
            set => SetProperty(ref _photo, value);
        }

        public bool IsMain { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public bool CurrentAccount { get; set; }
        public double State
        {
            get => _State;
            set => SetProperty(ref _State, value);
        }

        public string ActivationCode { get; set; }
        /// <summary>
        /// Zero makes the menu offer Block; any other value offers Unblock. It becomes 1 after a
        /// successful block and 0 after a successful unblock.
        /// </summary>
        public int Estado { get; set; }
        public int LoginType { get; set; }
        public bool AllowEdit { get; set; }
        public Command ItemSeltedFamilyCommand { get; set; }
        public IDialogService _DialogService { get; set; }
        public INavigation   Navigation { get; set; }
        /// <summary>
        /// Returns early when AllowEdit is false or _DialogService is null. The returned string is
        /// compared with the localized AppResources labels, so Cancel or any unmatched result
        /// passes every branch and nothing happens.
        /// </summary>
        public async Task ItemSeltedFamily()
        {
            if (!AllowEdit)
                return;
            if (_DialogService != null)
            {
                string Rs = "";
                HttpHelper<UserProfileModel> service = new HttpHelper<UserProfileModel>();
                if (Estado == 0)
                {
                    Rs = await _DialogService.ShowActionSheet(Name, AppResources.Cancel, null, AppResources.Delete, AppResources.Block, AppResources.Restart);
                }
                else
                {
                    Rs = await _DialogService.ShowActionSheet(Name, AppResources.Cancel, null, AppResources.Delete, AppResources.Unblock, AppResources.Restart);
                }
                // Each server branch reads service.StatusServer after the post. OK applies the
                // local change and confirms it, a status code of 0 is reported as no connection,
                // and any other code shows the generic error.
                if (AppResources.Delete == Rs)
                {
                    await service.PostServiceAsync($"perfilUsuario/EliminarCuenta/{Id}");

                    if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                    {
                        // State changes and the "AddAditionalUser" message with UserName goes out
                        // through MessagingCenter before the confirmation dialog is awaited, so
                        // listeners see the deleted state first.
                        State = 3;
                        MessagingCenter.Send(this, "AddAditionalUser",UserName);
                        await _DialogService.ShowMessage(AppResources.DeleteUser, AppResources.MessageDialogTitle);
                    }
                    else
                    if ((int)service.StatusServer.StatusCode == 0)
                    {
                        await _DialogService.ShowMessage(AppResources.NoConnection, AppResources.MessageDialogTitle);
                    }
                    else
                    {
                        await _DialogService.ShowMessage(AppResources.UnExpectedError, "Error");
                    }
                }
                else
                if (AppResources.Block == Rs)
                {
                    await service.PostServiceAsync($"perfilUsuario/BloquearCuenta/{Id}");

                    if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                    {
                        await _DialogService.ShowMessage(AppResources.BlockUser, AppResources.MessageDialogTitle);
                        // Here the confirmation is awaited before Estado and State change, unlike
                        // the delete branch.
                        Estado = 1;
                        State = 2;
                    }
                    else
                    if ((int)service.StatusServer.StatusCode == 0)
                    {
                        await _DialogService.ShowMessage(AppResources.NoConnection, AppResources.MessageDialogTitle);
                    }
                    else
                    {
                        await _DialogService.ShowMessage(AppResources.UnExpectedError, "Error");
                    }
                }
                else
                if (AppResources.Unblock == Rs)
                {
                    await service.PostServiceAsync($"perfilUsuario/BloquearCuenta/{Id}");

                    if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                    {
                        await _DialogService.ShowMessage(AppResources.UnBlockUser, AppResources.MessageDialogTitle);
                        Estado = 0;
                        State = 1;
                    }
                    else
                    if ((int)service.StatusServer.StatusCode == 0)
                    {
                        await _DialogService.ShowMessage(AppResources.NoConnection, AppResources.MessageDialogTitle);
                    }
                    else
                    {
                        await _DialogService.ShowMessage(AppResources.UnExpectedError, "Error");
                    }
                }
                else
                if (AppResources.Restart == Rs)
                {
                    // Restart makes no server call; it only pushes ReStartAccountPage for this Id,
                    // and does nothing when Navigation is unset.
                    if (Navigation != null)
                    {
                        await Navigation.PushAsync(new ReStartAccountPage(Id));
                    }
                }
            }
        }

    }
}
