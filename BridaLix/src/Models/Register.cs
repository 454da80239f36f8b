/*
 * Carries registration and login data in one object: personal and address fields, several
 * identifiers (Facebook, OneSignal, device login code), tokens and activation codes, some of them
 * paired with a hash field.
 */
namespace BridaLix.Models
{
    public class Register
    {
        public string Nombre { get; set; }
        public string Apellidos { get; set; }
        public string Correo { get; set; }
        public string Calle { get; set; }
        public string NumeroCasa { get; set; }
        public string TelefonoFijo { get; set; }
        public string TelefonoMovil { get; set; }
        public string FacebookUserId { get; set; }
        /// <summary>
        /// Estado and UserType are integer codes whose values are not defined here.
        /// </summary>
        public int Estado { get; set; }
        public string Token { get; set; }

        public int UserType { get; set; }

        public string TokenBridalix{ get; set; }
        public string CodigoActivacion { get; set; }

        public string CodigoActivacionHash { get; set; }
        public string CodigoActivacionAnterior { get; set; }

        public string Cont { get; set; }
        public string Username { get; set; }
        public string Confirmar { get; set; }
        public string OneSignalId { get; set; } 
        public string TokenBridalixHash { get; set; }
        public string DeviceLoginCode { get; set; }
    }
}
