/*
 * Pairs who made a change with a description of the activity.
 */
namespace BridaLix.Models
{
    public class LogActivityModel
    {
        public string Modifico { get; set; }
        public string Actividad { get; set; }
    }
}
