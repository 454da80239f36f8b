// Stand-in for the device behind Xamarin.Essentials: what the phone stand-in sets and reads (model, folders, shares, launches, vibrations, prompt answers).
using System;
using System.Collections.Generic;
using System.IO;

namespace Xamarin.Essentials
{
    public static class PhoneState
    {
        public static string Model { get; set; } = "Phone";
        public static string Manufacturer { get; set; } = "Generic";
        public static string VersionString { get; set; } = "11";
        public static DevicePlatform Platform { get; set; } = DevicePlatform.Android;
        public static DeviceIdiom Idiom { get; set; } = DeviceIdiom.Phone;
        public static DisplayInfo Display { get; set; } = new DisplayInfo(1080, 2340, 2.75);

        public static string CacheDirectory { get; set; } = Path.Combine(Path.GetTempPath(), "phone", "cache");

        /// <summary>The user's answer when the app asks for a permission (by permission type name).</summary>
        public static Func<string, PermissionStatus> Prompt { get; set; } = name => PermissionStatus.Granted;

        /// <summary>Everything handed to the share sheet: ShareTextRequest or ShareFileRequest.</summary>
        public static List<object> Shared { get; } = new List<object>();

        /// <summary>Addresses handed to the launcher.</summary>
        public static List<string> Launched { get; } = new List<string>();

        public static List<TimeSpan> Vibrations { get; } = new List<TimeSpan>();

        /// <summary>A fresh install: nothing granted, shared, launched or copied yet.</summary>
        public static void Reset()
        {
            lock (Statuses)
            {
                Statuses.Clear();
            }
            lock (Shared)
            {
                Shared.Clear();
            }
            lock (Launched)
            {
                Launched.Clear();
            }
            lock (Vibrations)
            {
                Vibrations.Clear();
            }
            Clipboard.SetTextAsync(null);
        }

        internal static readonly Dictionary<string, PermissionStatus> Statuses = new Dictionary<string, PermissionStatus>();

        internal static void Record<T>(List<T> list, T item)
        {
            lock (list)
            {
                list.Add(item);
            }
        }
    }
}
