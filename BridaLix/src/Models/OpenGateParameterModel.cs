/*
 * Plain data carrier with three permission flags plus identifier, door, RFID and entry and exit
 * usage values, with no logic or validation.
 */
namespace BridaLix.Models
{
    public class OpenGateParameterModel
    {
        public bool AllowGuardRemoteOpen { get; set;}
        public bool OpenUserDebitVisit { get; set; }
        public bool FamilyEnabled { get; set; }

        public string Identificator { get; set; }
        public int Door { get; set; }
        public string RFID { get; set; }
        public bool UsoEntrada { get; set; }
        public bool UsoSalida { get; set; }
    }
}
