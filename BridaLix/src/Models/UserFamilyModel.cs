/*
 * Profile of one user of a family account: id, user name, names, photo, phone, email, address,
 * Fraccionamiento, a Change flag and an integer login type.
 */
namespace BridaLix.Models
{
    public class UserFamilyModel
    {
        public long idUser { get; set; }
        public string UserName { get; set; }
        public string Name { get; set; }
        public string LastName { get; set; }
        public string Photo { get; set; }
        public string Phono { get; set; }
        public string Email { get; set; }
        public string Address { get; set; }
        public string Fraccionamiento { get; set; }
        public bool Change { get; set; }
        public int LoginType { get; set; }
    }
}
