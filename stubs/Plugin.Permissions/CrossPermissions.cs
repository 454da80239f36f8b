// Stand-in for Plugin.Permissions' CrossPermissions: statuses kept per permission, prompts answered by the phone stand-in.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static IPermissions Current { get; } = new PermissionsImplementation();
    }

    public class PermissionsImplementation : IPermissions
    {
        private readonly Dictionary<Permission, PermissionStatus> statuses = new Dictionary<Permission, PermissionStatus>();

        /// <summary>The user's answer to a permission prompt; Granted unless the phone stand-in says otherwise.</summary>
        public Func<Permission, PermissionStatus> Prompt { get; set; } = p => PermissionStatus.Granted;

        /// <summary>Every permission the app asked the user for, in order.</summary>
        public List<Permission> Prompted { get; } = new List<Permission>();

        /// <summary>A fresh install: no permission asked or granted yet.</summary>
        public void Reset()
        {
            lock (statuses)
            {
                statuses.Clear();
            }
            lock (Prompted)
            {
                Prompted.Clear();
            }
        }

        public void SetStatus(Permission permission, PermissionStatus status)
        {
            lock (statuses)
            {
                statuses[permission] = status;
            }
        }

        public PermissionStatus GetStatus(Permission permission)
        {
            lock (statuses)
            {
                return statuses.TryGetValue(permission, out var status) ? status : PermissionStatus.Unknown;
            }
        }

        public Task<PermissionStatus> CheckPermissionStatusAsync<T>() where T : BasePermission, new()
        {
            // A permission never set reads as Unknown in this stub, whereas the plugin reports the
            // operating system's actual status.
            return Task.FromResult(GetStatus(new T().Permission));
        }

        public Task<PermissionStatus> RequestPermissionAsync<T>() where T : BasePermission, new()
        {
            return Task.FromResult(Ask(new T().Permission));
        }

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var result = new Dictionary<Permission, PermissionStatus>();
            foreach (var permission in permissions)
            {
                result[permission] = Ask(permission);
            }
            return Task.FromResult(result);
        }

        public Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission)
        {
            // In this stub this is true exactly when the stored status is Denied, whereas the
            // plugin asks Android and answers false on iOS.
            return Task.FromResult(GetStatus(permission) == PermissionStatus.Denied);
        }

        private PermissionStatus Ask(Permission permission)
        {
            var current = GetStatus(permission);
            if (current == PermissionStatus.Granted || current == PermissionStatus.Restricted)
            {
                return current;
            }
            lock (Prompted)
            {
                Prompted.Add(permission);
            }
            var answer = Prompt(permission);
            SetStatus(permission, answer);
            return answer;
        }
    }

    public class CameraPermission : BasePermission
    {
        public CameraPermission() : base(Permission.Camera) { }
    }

    public class LocationPermission : BasePermission
    {
        public LocationPermission() : base(Permission.Location) { }
    }

    public class MicrophonePermission : BasePermission
    {
        public MicrophonePermission() : base(Permission.Microphone) { }
    }

    public class PhonePermission : BasePermission
    {
        public PhonePermission() : base(Permission.Phone) { }
    }

    public class PhotosPermission : BasePermission
    {
        public PhotosPermission() : base(Permission.Photos) { }
    }

    public class StoragePermission : BasePermission
    {
        public StoragePermission() : base(Permission.Storage) { }
    }
}
