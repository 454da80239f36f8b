using System;
using System.Security.Cryptography;
using System.Text;

namespace BridaLix
{
    public static class GenerarHash
    {
        /// <summary>
        /// SHA-256 of the UTF-8 text as uppercase hex with no dashes, the format the server's
        /// TokenHash uses. "Error" never matches a real 64-character hash.
        /// </summary>
        public static string GenerarHashSha256(string cadena)
        {
            try
            {
                using (SHA256 sha256 = SHA256.Create())
                {
                    byte[] hashBytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(cadena));
                    return BitConverter.ToString(hashBytes).Replace("-", "");
                }
            }
            catch
            {
                return "Error";
            }
        }
    }
}
