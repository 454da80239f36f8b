/*
 * Carries one flag that tells whether the device login code was correct.
 */
namespace BridaLix.Models
{
    public class DeviceStateModel
    {
        public bool deviceLoginCodeCorrecto { get; set; }
    }
}
