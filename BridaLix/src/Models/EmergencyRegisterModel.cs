/*
 * Records an emergency: location text, message, family name, address, resident name, phone and a
 * color string. It also holds when the record was added and when it expires.
 */
using System;

namespace BridaLix.Models
{
    public class EmergencyRegisterModel
    {
        public string Ubication { get; set; }
        public string Menssage { get; set; }
        public string FamilyName { get; set; }
        public string Address { get; set; }
        public string ResidenteName { get; set; }
        public string Phone { get; set; }
        public string Color { get; set; }
        public DateTime Expiration { get; set; }
        public DateTime AddedDate { get; set; }
    }
}
