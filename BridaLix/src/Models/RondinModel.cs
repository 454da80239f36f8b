/*
 * Bundles a round history list with a DeviceStateModel value.
 */
using System.Collections.Generic;

namespace BridaLix.Models
{
    public class RondinModel
    {
        public List<RondaHistorialModel> rondaHistory { get; set; }
        public DeviceStateModel DeviceState { get; set; }
    }
}
