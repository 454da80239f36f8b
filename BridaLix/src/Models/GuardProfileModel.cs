/*
 * Describes a guard: id, first name, last names, phone, shift, company and user name.
 */
namespace BridaLix.Models
{
    public class GuardProfileModel
    {
        public long Id { get; set; }
        public string Nombre { get; set; }
        public string Apellidos { get; set; }
        public string Telefono { get; set; }
        public string Turno { get; set; }
        public string Empresa { get; set; }
        public string UserName { get; set; }
    }
}
