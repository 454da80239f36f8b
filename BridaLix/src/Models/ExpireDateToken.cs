/*
 * Carries only the expiration date of a token.
 */
using System;

namespace BridaLix.Models
{
    public class ExpireDateToken
    {
        public DateTime FechaExpiracion { get; set; }
    }
}
