/*
 * Carries one flag for whether the device login code was correct, in the same shape as
 * DeviceStateModel.
 */
namespace BridaLix.Models
{
    public class EstadoCuentaUsuarioModel
    {
        public bool deviceLoginCodeCorrecto { get; set; }
    }
}
