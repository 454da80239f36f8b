/*
 * Groups four on/off flags for camera, location, local storage and notifications.
 */
namespace BridaLix.Models
{
    public class Permissions
    {
        public bool Camara { get; set; }
        public bool Location { get; set; }
        public bool LocalStorage { get; set; }
        public bool Notifications { get; set; }
    }
}
