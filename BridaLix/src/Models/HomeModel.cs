/*
 * Groups the access list, accessibility data, family debit, user state, general settings and
 * family settings in one object.
 */
using System.Collections.Generic;

namespace BridaLix.Models
{
    public class HomeModel
    {
        public List<AccesosModel> Accesos { get; set; }
        public AccessibilityModel Accessibility { get; set; }
        public FamilyDebitModel FamilyDebit { get; set; }
        public UserStateModel UserState { get; set; }
        public ConfigsGeneralesModel ConfigsGenerales { get; set; }
        public ConfiguracionFamiliaModel ConfigFamilia { get; set; }
    }
}
