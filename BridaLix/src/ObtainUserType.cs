/*
 * Turns a JWT string into a numeric role code by reading two claims at fixed positions, returning
 * 0 whenever parsing fails or the role is not recognized.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.IdentityModel.Tokens.Jwt;
using Newtonsoft.Json;

namespace BridaLix
{
    public class ObtainUserType
    {
        public static int ObtainRole(string tokenBridalix)
        {
            try
            {
                var role = 0;
                var stream = tokenBridalix;
                var handler = new JwtSecurityTokenHandler();
                var jsonToken = handler.ReadToken(stream);
                var tokenS = jsonToken as JwtSecurityToken;

                // Claims are taken by position, not by type; Claim.ToString gives "type: value",
                // so each value is the text after the first colon.
                var claims = tokenS.Claims.ToList();
                var matricula = claims[3].ToString();
                var rols = claims[4].ToString();

                // From the last "role" occurrence, e.g. "role: Guardia" gives "Guardia".
                var idx_rol = rols.LastIndexOf("role");
                var role_text = rols.Substring(idx_rol).Split(':')[1].Trim();

                var is_res = matricula.Split(':')[1].Trim();

                switch (role_text)
                {
                    case "Admin":
                    case "AdminBridalix":
                    case "Consulta":
                        role = 2;
                        break;
                    case "ResidenteBridalix":
                        // Residents split on the other claim: "Si" gives 3, "No" gives 4, anything
                        // else 0.
                        role = is_res == "Si" ? 3 : (is_res == "No" ? 4 : 0);
                        break;
                    case "Guardia":
                        role = 5;
                        break;
                    case "Instalador":
                        role = 6;
                        break;
                    default:
                        break;
                }
                return role;
            }
            catch
            {
                // An unreadable or non-JWT token, fewer than five claims, or a missing "role" or
                // colon all end here.
                return 0;
            }
        }
    }
}
