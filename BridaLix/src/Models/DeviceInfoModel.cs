/*
 * Describes a device by model, manufacturer, version, platform and type, all as strings.
 */
using System;

namespace BridaLix.Models
{
    public class DeviceInfoModel
    {
        public string Modelo { get; set; }
        public string Fabricante { get; set; }
        public string Version { get; set; }
        public string Plataforma { get; set; }
        public string Tipo { get; set; }
    }
}
