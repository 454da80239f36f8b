// Stand-in for Plugin.DeviceInfo (CrossDeviceInfo, IDeviceInfo): a device id kept in a file in the phone's data folder.
using System;
using System.IO;
using Plugin.DeviceInfo.Abstractions;

namespace Plugin.DeviceInfo.Abstractions
{
    public interface IDeviceInfo
    {
        string Id { get; }
    }
}

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        public static IDeviceInfo Current { get; } = new DeviceInfoImplementation();
    }

    public class DeviceInfoImplementation : IDeviceInfo
    {
        private readonly object gate = new object();

        /// <summary>The phone's data folder, where the id is stored.</summary>
        public string DataFolder { get; set; } = Path.Combine(Path.GetTempPath(), "phone", "data");

        public string Id
        {
            get
            {
                lock (gate)
                {
                    var file = Path.Combine(DataFolder, "device-id");
                    if (File.Exists(file))
                    {
                        var stored = File.ReadAllText(file).Trim();
                        if (stored.Length > 0)
                        {
                            return stored;
                        }
                    }
                    Directory.CreateDirectory(DataFolder);
                    // The id is a random 16-character hex string kept in a file in this stub,
                    // unlike the plugin, which reads the platform's own device identifier.
                    var id = Guid.NewGuid().ToString("N").Substring(0, 16);
                    File.WriteAllText(file, id);
                    return id;
                }
            }
        }
    }
}
