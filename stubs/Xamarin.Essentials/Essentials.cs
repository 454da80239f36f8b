// Stand-in for Xamarin.Essentials (the members the app calls), backed by PhoneState instead of a platform.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class ExperimentalFeatures
    {
        private static string[] enabled = new string[0];

        public static void Enable(params string[] featureNames)
        {
            enabled = featureNames ?? new string[0];
        }
    }

    public static class Clipboard
    {
        /// <summary>
        /// The text lives in a static field of this process rather than on the platform clipboard,
        /// so only this stub's GetTextAsync sees it.
        /// </summary>
        private static string text;

        public static Task SetTextAsync(string value)
        {
            text = value;
            return Task.CompletedTask;
        }

        public static Task<string> GetTextAsync()
        {
            return Task.FromResult(text);
        }
    }

    public class ShareTextRequest
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public string Uri { get; set; }
    }

    public class ShareFile
    {
        public ShareFile(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }
    }

    public class ShareFileRequest
    {
        public string Title { get; set; }
        public ShareFile File { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            // Only a null request is rejected here; Xamarin.Essentials also throws
            // ArgumentNullException when both Text and Uri are empty, which this stub records
            // without complaint.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            PhoneState.Record(PhoneState.Shared, request);
            return Task.CompletedTask;
        }

        public static Task RequestAsync(ShareFileRequest request)
        {
            if (request?.File == null || !System.IO.File.Exists(request.File.FullPath))
            {
                throw new FileNotFoundException("Nothing to share.", request?.File?.FullPath);
            }
            PhoneState.Record(PhoneState.Shared, request);
            return Task.CompletedTask;
        }
    }

    public static class Launcher
    {
        public static Task OpenAsync(string uri)
        {
            if (string.IsNullOrWhiteSpace(uri))
            {
                throw new ArgumentNullException(nameof(uri));
            }
            // Nothing is opened; the address is recorded as Uri.ToString returns it, which may
            // differ in form from the string passed in.
            PhoneState.Record(PhoneState.Launched, new Uri(uri).ToString());
            return Task.CompletedTask;
        }
    }

    public static class Vibration
    {
        public static void Vibrate(TimeSpan duration)
        {
            // The duration is recorded as given, with no vibration and none of the clamping to
            // zero through five seconds that Xamarin.Essentials applies.
            PhoneState.Record(PhoneState.Vibrations, duration);
        }
    }

    public struct DevicePlatform : IEquatable<DevicePlatform>
    {
        private readonly string name;

        private DevicePlatform(string name)
        {
            this.name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public bool Equals(DevicePlatform other) => string.Equals(name, other.name);
        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);
        public override int GetHashCode() => name == null ? 0 : name.GetHashCode();
        public override string ToString() => name ?? "";
        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);
        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public struct DeviceIdiom : IEquatable<DeviceIdiom>
    {
        private readonly string name;

        private DeviceIdiom(string name)
        {
            this.name = name;
        }

        public static DeviceIdiom Phone { get; } = new DeviceIdiom("Phone");

        public bool Equals(DeviceIdiom other) => string.Equals(name, other.name);
        public override bool Equals(object obj) => obj is DeviceIdiom other && Equals(other);
        public override int GetHashCode() => name == null ? 0 : name.GetHashCode();
        public override string ToString() => name ?? "";
        public static bool operator ==(DeviceIdiom left, DeviceIdiom right) => left.Equals(right);
        public static bool operator !=(DeviceIdiom left, DeviceIdiom right) => !left.Equals(right);
    }

    public static class DeviceInfo
    {
        public static string Model => PhoneState.Model;
        public static string Manufacturer => PhoneState.Manufacturer;
        public static string VersionString => PhoneState.VersionString;
        public static DevicePlatform Platform => PhoneState.Platform;
        public static DeviceIdiom Idiom => PhoneState.Idiom;
    }

    public struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density)
        {
            Width = width;
            Height = height;
            Density = density;
        }

        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
    }

    public static class DeviceDisplay
    {
        public static DisplayInfo MainDisplayInfo => PhoneState.Display;
    }

    public static class FileSystem
    {
        public static string CacheDirectory
        {
            get
            {
                // Each read creates the PhoneState folder if it is missing and returns it instead
                // of the app's platform cache path.
                Directory.CreateDirectory(PhoneState.CacheDirectory);
                return PhoneState.CacheDirectory;
            }
        }
    }

    public class FileResult
    {
        public FileResult(string fullPath)
        {
            FullPath = fullPath;
            FileName = Path.GetFileName(fullPath);
        }

        public string FullPath { get; }

        public string FileName { get; set; }

        public Task<Stream> OpenReadAsync()
        {
            return Task.FromResult<Stream>(File.OpenRead(FullPath));
        }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException() { }
        public FeatureNotSupportedException(string message) : base(message) { }
    }

    public class PermissionException : UnauthorizedAccessException
    {
        public PermissionException(string message) : base(message) { }
    }

    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Disabled,
        Granted,
        Restricted
    }

    public static class Permissions
    {
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new()
        {
            return new TPermission().CheckStatusAsync();
        }

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
        {
            return new TPermission().RequestAsync();
        }

        public abstract class BasePermission
        {
            private string Name => GetType().Name;

            public Task<PermissionStatus> CheckStatusAsync()
            {
                lock (PhoneState.Statuses)
                {
                    return Task.FromResult(PhoneState.Statuses.TryGetValue(Name, out var status) ? status : PermissionStatus.Unknown);
                }
            }

            /// <summary>
            /// Any status other than Granted, Denied included, goes back to PhoneState.Prompt,
            /// whose answer is stored under the permission class name and returned.
            /// </summary>
            public async Task<PermissionStatus> RequestAsync()
            {
                var current = await CheckStatusAsync();
                if (current == PermissionStatus.Granted)
                {
                    return current;
                }
                var answer = PhoneState.Prompt(Name);
                lock (PhoneState.Statuses)
                {
                    PhoneState.Statuses[Name] = answer;
                }
                return answer;
            }
        }

        public class Camera : BasePermission { }

        public class Phone : BasePermission { }

        public class StorageWrite : BasePermission { }
    }
}
