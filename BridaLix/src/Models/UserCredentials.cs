/*
 * SQLite table row holding a user name and password under an auto-increment key.
 */
using SQLite;

namespace BridaLix.Models
{
    public class UserCredentials
    {
        [PrimaryKey, AutoIncrement]
        public long Id { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
