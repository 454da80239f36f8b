/*
 * Links a user id and alias to a client id, under its own Id.
 */
namespace BridaLix.Models
{
    public class UserCall
    {
        public long Id { get; set; }
        public string UserId { get; set; }
        public string Alias { get; set; }
        public long ClienteId { get; set; }
    }
}
