/*
 * Describes one resident: resident, family, user and client ids, enablement flags for the
 * resident, the family and family visits, and a registered-number flag.
 */
namespace BridaLix.Models
{
    public class ResidentModel
    {
        public long Id { get; set; }
        public long FamilyId { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string UserID { get; set; }
        public bool Habilitado { get; set; }
        public bool IsNumberRegistered { get; set; }
        public bool FamiliaHabilitada { get; set; }
        public bool FamilyVisitEnabled { get; set; }
        public long ClienteId { get; set; }
    }
}
