/*
 * Describes a family: address, Fraccionamiento, name, family and resident ids, account count and
 * an enabled flag. It also holds its user profiles, its Multicuentas list and the general
 * configuration.
 */
using System.Collections.Generic;

namespace BridaLix.Models
{
    public class FamilyModel
    {
        public string Address { get; set; }
        public string Fraccionamiento { get; set; }
        public string FamilyName { get; set; }
        public long FamilyId { get; set; }
        public long ResidenteId { get; set; }
        public int AccountsNumber { get; set; }
        public bool Habilitado { get; set; }
        public List<UserProfileModel> UserProfileList { get; set; }
        public List<MulticuentasModel> Multicuentas { get; set; }
        public ConfigsGeneralesModel ConfigGeneral { get; set; }
    }
}
