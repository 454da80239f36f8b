// Stands in for the app's backend: sign-in tokens (JWT with the claims the app reads) and the salted hashes the app checks.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http;

namespace ApiServer
{
    public static class Auth
    {
        // The same salt and key values the app's code holds.
        public const string TokenSalt = "TOKEN_HASH_SALT_PLACEHOLDER";
        public const string RoleKey = "<ROLE_HASH_KEY>";
        public const string TokenKey = "TOKEN_HASH_KEY_PLACEHOLDER";
        public const string FacebookUserKey = "FACEBOOK_USER_HASH_KEY_PLACEHOLDER";
        public const string WebTokenLoginKey = "YOUR_TOKEN_LOGIN_KEY";
        public const string WebFacebookLoginKey = "YOUR_FACEBOOK_LOGIN_KEY";
        public const string MessagesSalt = "HASH_SALT_PLACEHOLDER";
        public const string PaymentsKey = "YOUR_TOKEN_HASH_KEY";
        public const string ActivationSalt = "YOUR_ACTIVATION_CODE_SALT";

        private static readonly byte[] Secret = RandomNumberGenerator.GetBytes(32);

        public static string RoleName(long rol) => rol switch
        {
            2 => "Admin",
            3 => "ResidenteBridalix",
            4 => "ResidenteBridalix",
            5 => "Guardia",
            6 => "Instalador",
            _ => "Ninguno"
        };

        // Issues a token for the user and keeps it, with its expiry, in the state's "Tokens".
        public static string Issue(State st, JsonObject user)
        {
            long minutos = st.Root["MinutosToken"] == null ? 720 : st.Root.L("MinutosToken");
            var exp = DateTimeOffset.UtcNow.AddMinutes(minutos);
            // Claim order matters: the app reads the fourth claim as the resident flag and the fifth as the role.
            var payload = new JsonObject
            {
                ["sub"] = user.L("Id").ToString(),
                ["unique_name"] = user.S("Usuario"),
                ["jti"] = Guid.NewGuid().ToString("N"),
                ["matricula"] = user.L("Rol") == 3 ? "Si" : "No",
                ["role"] = RoleName(user.L("Rol")),
                ["exp"] = exp.ToUnixTimeSeconds()
            };
            string head = B64(Encoding.UTF8.GetBytes("{\"alg\":\"HS256\",\"typ\":\"JWT\"}"));
            string body = B64(Encoding.UTF8.GetBytes(payload.ToJsonString()));
            string sig = B64(HMACSHA256.HashData(Secret, Encoding.UTF8.GetBytes(head + "." + body)));
            string token = head + "." + body + "." + sig;
            st.Add("Tokens", new JsonObject { ["Token"] = token, ["UsuarioId"] = user.L("Id"), ["Rol"] = user.L("Rol"), ["Expira"] = exp.LocalDateTime.ToString("s") });
            return token;
        }

        public static JsonObject TokenRecord(State st, string token) =>
            string.IsNullOrEmpty(token) ? null : st.All("Tokens").LastOrDefault(t => t.S("Token") == token);

        // The user behind a Bearer token that is known and not expired; null otherwise.
        public static JsonObject UserOf(State st, HttpContext c)
        {
            string h = c.Request.Headers.Authorization.ToString();
            string token = h.StartsWith("Bearer ") ? h.Substring(7).Trim() : c.Request.Query["token"].ToString();
            return UserOfToken(st, token);
        }

        public static JsonObject UserOfToken(State st, string token)
        {
            lock (st.Lock)
            {
                var t = TokenRecord(st, token);
                if (t == null || t.T("Expira") < DateTime.Now)
                {
                    return null;
                }
                return st.Find("Usuarios", t.L("UsuarioId"));
            }
        }

        public static JsonObject FindUser(State st, string usuario) =>
            st.All("Usuarios").FirstOrDefault(u => string.Equals(u.S("Usuario"), usuario?.Trim(), StringComparison.OrdinalIgnoreCase)
                || (!string.IsNullOrEmpty(u.S("Email")) && string.Equals(u.S("Email"), usuario?.Trim(), StringComparison.OrdinalIgnoreCase)));

        private static string B64(byte[] b) => Convert.ToBase64String(b).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    }
}
