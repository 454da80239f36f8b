// Stand-in for Plugin.Permissions' abstractions (Plugin.Permissions.Abstractions): the members the app uses.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.Permissions.Abstractions
{
    /// <summary>
    /// This enum lists fewer permissions than the plugin's, which also has, for example, Sensors,
    /// Sms and Speech.
    /// </summary>
    public enum Permission
    {
        Unknown,
        Calendar,
        Camera,
        Contacts,
        Location,
        LocationAlways,
        LocationWhenInUse,
        Microphone,
        Phone,
        Photos,
        Storage
    }

    public enum PermissionStatus
    {
        Denied,
        Disabled,
        Granted,
        Restricted,
        Unknown
    }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync<T>() where T : BasePermission, new();
        Task<PermissionStatus> RequestPermissionAsync<T>() where T : BasePermission, new();
        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
        Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission);
    }

    public abstract class BasePermission
    {
        protected BasePermission(Permission permission)
        {
            Permission = permission;
        }

        public Permission Permission { get; }
    }
}
