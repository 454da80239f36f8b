/*
 * Supplies a per-device code. It reads a saved "DeviceCode" value and, when none exists, computes
 * a SHA-256 hash of the platform device id plus a salt and saves it for later instances.
 */
using BridaLix;
using System;
using Plugin.DeviceInfo;
using System.Threading.Tasks;
namespace BridaLix.Helpers
{
    public class DeviceCode
    {
        public string deviceCode { get; set; }
        private string salt = "DEVICE_CODE_SALT_PLACEHOLDER";
        public DeviceCode()
        {
            deviceCode = App.LocalStringStorage.GetLocalData("DeviceCode");

            if (deviceCode == null || deviceCode == "" || deviceCode == string.Empty)
            {
                // Generation runs on a background task, so right after construction deviceCode can
                // still be empty until the hash is assigned.
                Task.Run(() =>
                {
                    GenerarNuevoCode();
                });
            }

        }


        public async void GenerarNuevoCode()
        {
            string id = CrossDeviceInfo.Current.Id;
            string hash = GenerarHash.GenerarHashSha256(id + salt);
            deviceCode = hash;

            // The next DeviceCode instance finds this saved value and does not hash again.
            await App.LocalStringStorage.SaveLocalData("DeviceCode", hash);

        }

    }
}
