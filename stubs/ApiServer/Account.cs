// Stands in for the app's backend: sign-in, tokens, devices, profiles and linked accounts.
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http;

namespace ApiServer
{
    public static class Account
    {
        public static JsonObject LoginOf(State st, JsonObject u, string token) => new JsonObject
        {
            ["Token"] = token,
            ["Usuario"] = u.S("Usuario"),
            ["UserType"] = u.L("Rol"),
            ["UserData"] = u.B("UserData"),
            ["Name"] = u.S("Name"),
            ["LastName"] = u.S("LastName"),
            ["Email"] = u.S("Email"),
            ["Phono"] = u.S("Phono")
        };

        public static JsonObject ProfileOf(JsonObject u, JsonObject current) => new JsonObject
        {
            ["Id"] = u.L("Id"),
            ["IdUser"] = u.L("Id").ToString(),
            ["UserName"] = u.S("Usuario"),
            ["Name"] = u.S("Name"),
            ["LastName"] = u.S("LastName"),
            ["Photo"] = u.S("Foto"),
            ["IsMain"] = u.B("IsMain"),
            ["Phone"] = u.S("Phono"),
            ["Email"] = u.S("Email"),
            ["CurrentAccount"] = u.L("Id") == current.L("Id"),
            ["Estado"] = u.B("Bloqueado") ? 1 : 0,
            ["ActivationCode"] = u.S("CodigoActivacion"),
            ["LoginType"] = 1,
            ["AllowEdit"] = current.B("IsMain") && u.L("Id") != current.L("Id")
        };

        // Accounts a user can switch between: the users sharing its "Agrupador", or the user alone.
        public static IEnumerable<JsonObject> Linked(State st, JsonObject u)
        {
            string g = u.S("Agrupador");
            return string.IsNullOrEmpty(g) ? new[] { u } : st.Where("Usuarios", x => x.S("Agrupador") == g);
        }

        public static string Upload(Req r)
        {
            var f = r.Http.Request.HasFormContentType ? r.Http.Request.Form.Files.FirstOrDefault() : null;
            if (f == null)
            {
                return null;
            }
            using var ms = new MemoryStream();
            f.CopyTo(ms);
            string ext = Path.GetExtension(f.FileName?.Trim('"') ?? "");
            string name = Guid.NewGuid().ToString("N") + (string.IsNullOrEmpty(ext) ? ".jpg" : ext);
            r.St.Files[name] = (ms.ToArray(), string.IsNullOrEmpty(f.ContentType) ? "image/jpeg" : f.ContentType);
            r.St.Add("Archivos", new JsonObject { ["Nombre"] = name, ["Original"] = f.FileName?.Trim('"'), ["Ruta"] = r.Http.Request.Path.Value, ["Usuario"] = r.User?.S("Usuario"), ["Fecha"] = State.Now() });
            return name;
        }

        public static string FileUrl(Req r, string name) => name == null ? null : $"{r.Http.Request.Scheme}://{r.Http.Request.Host}/api/archivos/{name}";

        public static void Map(Api api)
        {
            var st = api.St;

            api.Post("Account/Login_V2_0_5", r =>
            {
                var u = Auth.FindUser(st, r.Body.S("Usuario"));
                // An account awaiting approval is refused as a wrong password is.
                if (u == null || u.S("Password") != r.Body.S("Password") || u.B("Pendiente"))
                {
                    return Req.Code(401);
                }
                if (u.B("Bloqueado"))
                {
                    return Req.Text("Bloqueado");
                }
                string code = r.Body.S("DeviceLoginCode");
                if (!string.IsNullOrEmpty(u.S("DeviceLoginCode")) && u.S("DeviceLoginCode") != code)
                {
                    return Req.Text("Dispositivo ligado");
                }
                u["DeviceLoginCode"] = code;
                return Req.Ok(LoginOf(st, u, Auth.Issue(st, u)));
            }, true);

            api.Post("Account/RegisterDeviceLoginCode", r =>
            {
                r.User["DeviceLoginCode"] = r.Body.S("DeviceLoginCode");
                return Req.Ok(new JsonObject { ["DeviceLoginCode"] = r.User.S("DeviceLoginCode") });
            });

            api.Post("Account/ExpiracionToken", r =>
            {
                string token = r.Body.S("Token");
                var t = Auth.TokenRecord(st, token);
                if (t == null || r.Body.S("TokenHash") != State.Sha256(token + Auth.TokenSalt))
                {
                    return Req.Code(401);
                }
                var u = st.Find("Usuarios", t.L("UsuarioId"));
                if (u == null || u.B("Bloqueado"))
                {
                    return Req.Code(401);
                }
                string nuevo = Auth.Issue(st, u);
                return Req.Ok(new JsonObject { ["Token"] = nuevo, ["TokenHash"] = State.Sha256(nuevo + Auth.TokenSalt), ["RolCorrecto"] = true });
            }, true);

            api.Get("Account/VerificarRol", r =>
            {
                string token = r.Http.Request.Headers.Authorization.ToString().Substring(7).Trim();
                bool correcto = Auth.TokenRecord(st, token).L("Rol") == r.User.L("Rol");
                var res = new JsonObject { ["RolCorrecto"] = correcto };
                if (!correcto)
                {
                    string nuevo = Auth.Issue(st, r.User);
                    res["Token"] = nuevo;
                    res["TokenHash"] = State.Sha256(nuevo + Auth.RoleKey);
                }
                return Req.Ok(res);
            });

            api.Post("Account/LogActivity", r =>
            {
                st.Add("Actividad", new JsonObject { ["Modifico"] = r.Body.S("Modifico"), ["Actividad"] = r.Body.S("Actividad"), ["Usuario"] = r.User.S("Usuario"), ["Fecha"] = State.Now() });
                return Req.Ok(r.Body);
            });

            Func<Req, IResult> oneSignal = r =>
            {
                r.User["OneSignal"] = r.Body.S("OneSignal");
                return Req.Ok(r.Body);
            };
            api.Post("Account/RegisterOneSignal", oneSignal);
            api.Post("Account/RegisterGuardiaOneSignal", oneSignal);
            api.Post("Account/RemoveOneSignalOldAccount", r =>
            {
                foreach (var u in st.Where("Usuarios", x => x.S("OneSignal") == r.Body.S("OneSignal") && x.L("Id") != r.User.L("Id")))
                {
                    u.Remove("OneSignal");
                }
                return Req.Ok(r.Body);
            });

            api.Post("DispositivoInfo/Crear", r =>
            {
                var d = r.Body.AsObject().Copy();
                d["UsuarioId"] = r.User.L("Id");
                return Req.Ok(st.Add("Dispositivos", d));
            });

            api.Post("Account/CambiarContraseña", r =>
            {
                if (r.Body.S("CurrentPassWord") != r.User.S("Password"))
                {
                    return Req.Code(401);
                }
                if (string.IsNullOrEmpty(r.Body.S("NewPassWord")) || r.Body.S("NewPassWord") != r.Body.S("ConfirmPassWord"))
                {
                    return Req.Code(400);
                }
                r.User["Password"] = r.Body.S("NewPassWord");
                return Req.Ok(new JsonObject { ["Oparation"] = 1 });
            });

            api.Post("Account/RestablecerContraseña", r =>
            {
                var u = st.All("Usuarios").FirstOrDefault(x => string.Equals(x.S("Email"), r.Body.S("Email"), StringComparison.OrdinalIgnoreCase));
                if (u == null)
                {
                    return Req.NotFound();
                }
                string nueva = Guid.NewGuid().ToString("N").Substring(0, 8);
                u["Password"] = nueva;
                st.Mail(u.S("Email"), "Restablecer contraseña", "Su nueva contraseña es " + nueva);
                return Req.Ok(r.Body);
            }, true);

            api.Post("Account/DesligarDispositivo", r =>
            {
                var u = st.All("Usuarios").FirstOrDefault(x => string.Equals(x.S("Email"), r.Body.S("Email"), StringComparison.OrdinalIgnoreCase));
                if (u == null)
                {
                    return Req.NotFound();
                }
                u.Remove("DeviceLoginCode");
                st.Mail(u.S("Email"), "Dispositivo desligado", "Su cuenta ya no está ligada a ningún dispositivo");
                return Req.Ok(r.Body);
            }, true);

            api.Post("facebookLogin/tokenFacebook", r =>
            {
                string fid = r.Body.S("FacebookUserId");
                if (string.IsNullOrEmpty(fid) || r.Body.S("FacebookUserIdHash") != State.Sha256(fid + Auth.FacebookUserKey))
                {
                    return Req.Code(401);
                }
                var u = st.All("Usuarios").FirstOrDefault(x => x.S("FacebookUserId") == fid);
                if (u == null)
                {
                    return Req.Ok(new JsonObject { ["Estado"] = 2, ["FacebookUserId"] = fid });
                }
                if (u.B("Pendiente"))
                {
                    // Awaiting approval: the account's activation code goes back instead of a token.
                    return Req.Ok(new JsonObject { ["Estado"] = 3, ["FacebookUserId"] = fid, ["CodigoActivacion"] = u.S("CodigoActivacion"), ["CodigoActivacionHash"] = State.Sha256(u.S("CodigoActivacion") + Auth.ActivationSalt) });
                }
                if (!string.IsNullOrEmpty(u.S("DeviceLoginCode")) && u.S("DeviceLoginCode") != r.Body.S("DeviceLoginCode"))
                {
                    return Req.Text("Dispositivo ligado");
                }
                u["DeviceLoginCode"] = r.Body.S("DeviceLoginCode");
                string token = Auth.Issue(st, u);
                return Req.Ok(new JsonObject { ["Estado"] = 1, ["TokenBridalix"] = token, ["TokenBridalixHash"] = State.Sha256(token + Auth.TokenKey), ["UserType"] = u.L("Rol") });
            }, true);

            // Self-registration: the new account waits for the community to assign it a home; its activation code goes back.
            Func<Req, bool, IResult> registro = (r, facebook) =>
            {
                var b = r.Body;
                string usuario = facebook ? b.S("Correo") : b.S("Username");
                if (string.IsNullOrWhiteSpace(usuario) || string.IsNullOrWhiteSpace(b.S("Correo")) || !facebook && b.S("Cont") != b.S("Confirmar"))
                {
                    return Req.Code(400);
                }
                if (Auth.FindUser(st, usuario) != null || facebook && st.All("Usuarios").Any(x => x.S("FacebookUserId") == b.S("FacebookUserId")))
                {
                    return Req.Code(409);
                }
                string codigo = Guid.NewGuid().ToString("N").Substring(0, 6).ToUpperInvariant();
                var u = st.Add("Usuarios", new JsonObject
                {
                    ["Usuario"] = usuario,
                    ["Password"] = facebook ? null : b.S("Cont"),
                    ["FacebookUserId"] = facebook ? b.S("FacebookUserId") : null,
                    ["Rol"] = 3,
                    ["FamiliaId"] = 0,
                    ["IsMain"] = true,
                    ["UserData"] = true,
                    ["Name"] = b.S("Nombre"),
                    ["LastName"] = b.S("Apellidos"),
                    ["Email"] = b.S("Correo"),
                    ["Phono"] = b.S("TelefonoMovil"),
                    ["Domicilio"] = (b.S("Calle") + " " + b.S("NumeroCasa")).Trim(),
                    ["CodigoActivacion"] = codigo,
                    ["Pendiente"] = true
                });
                st.Mail(u.S("Email"), "Código de activación", codigo);
                var res = b.AsObject().Without("Cont", "Confirmar");
                res["Estado"] = 3;
                res["CodigoActivacion"] = codigo;
                res["CodigoActivacionHash"] = State.Sha256(codigo + Auth.ActivationSalt);
                return Req.Ok(res);
            };
            api.Post("Account/Registro", r => registro(r, false), true);
            api.Post("facebookLogin/Registro", r => registro(r, true), true);

            api.Get("ActivacionCuenta/{code}", r =>
            {
                var u = st.All("Usuarios").FirstOrDefault(x => x.S("CodigoActivacion") == r["code"]);
                if (u == null)
                {
                    return Req.NotFound();
                }
                return Req.Ok(ProfileOf(u, r.User));
            });

            api.Post("perfilUsuario/ActivarCuenta", r =>
            {
                // A family member who registered alone joins the caller's home with the code the registration gave.
                var u = st.All("Usuarios").FirstOrDefault(x => x.S("CodigoActivacion") == r.Body.S("ActivationCode") && (x.L("FamiliaId") == 0 || x.L("FamiliaId") == r.FamiliaId));
                if (u == null || r.FamiliaId == 0)
                {
                    return Req.Code(400);
                }
                if (u.L("FamiliaId") == 0)
                {
                    u["FamiliaId"] = r.FamiliaId;
                    u["Rol"] = 4;
                    u["IsMain"] = false;
                }
                u["Bloqueado"] = false;
                u["Pendiente"] = false;
                return Req.Ok(ProfileOf(u, r.User));
            });

            api.Get("perfilUsuario/3_0_0", r =>
            {
                var f = r.Familia;
                var miembros = st.Where("Usuarios", u => u.L("FamiliaId") == r.FamiliaId && r.FamiliaId != 0 && (u.L("Rol") == 3 || u.L("Rol") == 4));
                return Req.Ok(new JsonObject
                {
                    ["Address"] = f?.S("Direccion"),
                    ["Fraccionamiento"] = st.Obj("Comunidad").S("Nombre"),
                    ["FamilyName"] = f?.S("Nombre"),
                    ["FamilyId"] = r.FamiliaId,
                    ["ResidenteId"] = r.User.L("Id"),
                    ["AccountsNumber"] = f?["NumeroCuentas"] != null ? f.L("NumeroCuentas") : 5,
                    ["Habilitado"] = f == null || f["Habilitado"] == null || f.B("Habilitado"),
                    ["UserProfileList"] = miembros.Select(u => (JsonNode)ProfileOf(u, r.User)).ToJsonArray(),
                    ["Multicuentas"] = MultiAccounts(st, r.User),
                    ["ConfigGeneral"] = st.Obj("ConfigsGenerales").DeepClone()
                });
            });

            api.Post("perfilUsuario/EditarPerfilUsuario", r =>
            {
                var u = r.User;
                u.Set(r.Body, "Name", "LastName", "Email");
                if (r.Body["Phone"] != null)
                {
                    u["Phono"] = r.Body.S("Phone");
                }
                if (!string.IsNullOrEmpty(r.Body.S("Photo")) && u.S("Foto") == null)
                {
                    u["Foto"] = r.Body.S("Photo");
                }
                u["UserData"] = true;
                return Req.Ok(ProfileOf(u, u));
            });

            api.Post("perfilUsuario/CambiarFoto/{id}", r =>
            {
                var u = st.Find("Usuarios", r.Id("id"));
                if (u == null || (u.L("Id") != r.User.L("Id") && !r.User.B("IsMain")))
                {
                    return Req.NotFound();
                }
                string name = Upload(r);
                if (name == null)
                {
                    return Req.Code(400);
                }
                u["Foto"] = FileUrl(r, name);
                return Req.Text(u.S("Foto"));
            });

            Func<string, Action<JsonObject>, Func<Req, IResult>> memberAction = (kind, act) => r =>
            {
                var u = st.Find("Usuarios", r.Id("id"));
                if (u == null || u.L("FamiliaId") != r.FamiliaId || !r.User.B("IsMain"))
                {
                    return Req.NotFound();
                }
                act(u);
                st.Add("Actividad", new JsonObject { ["Actividad"] = kind + " " + u.S("Usuario"), ["Usuario"] = r.User.S("Usuario"), ["Fecha"] = State.Now() });
                return Req.Ok(ProfileOf(u, r.User));
            };
            api.Post("perfilUsuario/EliminarCuenta/{id}", memberAction("EliminarCuenta", u => st.Remove("Usuarios", u)));
            api.Post("perfilUsuario/BloquearCuenta/{id}", memberAction("BloquearCuenta", u => u["Bloqueado"] = !u.B("Bloqueado")));

            Func<Req, long, IResult> saveAditional = (r, id) =>
            {
                if (!r.User.B("IsMain"))
                {
                    return Req.Error("Solo la cuenta principal puede administrar cuentas adicionales");
                }
                var b = r.Body;
                if (Auth.FindUser(st, b.S("UserName")) is JsonObject otro && otro.L("Id") != id)
                {
                    return Req.Error("El nombre de usuario ya existe");
                }
                if (b.S("PassWord") != b.S("ConfirmPassword"))
                {
                    return Req.Error("Las contraseñas no coinciden");
                }
                // The app asks only for the password: a new member's user name is made here from the main account's.
                string nombre = string.IsNullOrEmpty(b.S("UserName")) && id == 0 ? r.User.S("Usuario") + "." + (st.Where("Usuarios", x => x.L("FamiliaId") == r.FamiliaId).Count() + 1) : b.S("UserName");
                var u = id == 0 ? st.Add("Usuarios", new JsonObject { ["Rol"] = 4, ["FamiliaId"] = r.FamiliaId, ["UserData"] = true, ["IsMain"] = false }) : st.Find("Usuarios", id);
                if (u == null || u.L("FamiliaId") != r.FamiliaId)
                {
                    return Req.NotFound();
                }
                u["Usuario"] = string.IsNullOrEmpty(nombre) ? u.S("Usuario") : nombre;
                u["Password"] = b.S("PassWord");
                u.Set(b, "Name", "LastName", "Email", "Phono");
                u["Bloqueado"] = false;
                u.Remove("DeviceLoginCode");
                var res = b.AsObject().Without("ConfirmPassword");
                res["UserName"] = u.S("Usuario");
                res["ResidentId"] = u.L("Id");
                res["OperationState"] = 1;
                return Req.Ok(res);
            };
            api.Post("Residentes/CreateAditionalAccount", r => saveAditional(r, 0));
            api.Post("Residentes/ReStartAccount", r => saveAditional(r, r.Body.L("ResidentId")));

            api.Get("perfilUsuario/MultiAccount", r => Req.List(MultiAccounts(st, r.User)));

            api.Post("perfilUsuario/MultiAccount", r =>
            {
                int quitadas = 0;
                foreach (var item in r.Body.AsArray().OfType<JsonObject>().Where(i => i.L("State") == 2))
                {
                    var u = Linked(st, r.User).FirstOrDefault(x => x.L("Id") == item.L("ResidenteId"));
                    if (u != null && u.L("Id") != r.User.L("Id"))
                    {
                        u.Remove("Agrupador");
                        quitadas++;
                    }
                }
                // A modified item renames that home for the linked accounts.
                foreach (var item in r.Body.AsArray().OfType<JsonObject>().Where(i => i.L("State") == 1 && !string.IsNullOrWhiteSpace(i.S("Direccion"))))
                {
                    var u = Linked(st, r.User).FirstOrDefault(x => x.L("Id") == item.L("ResidenteId"));
                    if (u != null)
                    {
                        u["Alias"] = item.S("Direccion");
                        quitadas++;
                    }
                }
                return Req.Ok(new JsonObject { ["Error"] = false, ["Message"] = quitadas == 0 ? "Sin cambios" : "Cuentas actualizadas correctamente" });
            });

            api.Post("Account/LigarCuenta", r =>
            {
                var u = Auth.FindUser(st, r.Body.S("Usuario"));
                if (u == null || u.S("Password") != r.Body.S("Password"))
                {
                    return Req.Ok(new JsonObject { ["Error"] = true, ["Message"] = "Usuario o contraseña incorrecta." });
                }
                if (!string.IsNullOrEmpty(u.S("DeviceLoginCode")) && u.S("DeviceLoginCode") != r.Body.S("DeviceLoginCode"))
                {
                    return Req.Ok(new JsonObject { ["Error"] = true, ["Message"] = "Dispositivo ligado" });
                }
                if (u.L("Id") == r.User.L("Id") || (u.S("Agrupador") != null && u.S("Agrupador") == r.User.S("Agrupador")))
                {
                    return Req.Ok(new JsonObject { ["Error"] = true, ["Message"] = "La cuenta ya está agregada" });
                }
                string g = r.User.S("Agrupador") ?? Guid.NewGuid().ToString("N");
                r.User["Agrupador"] = g;
                u["Agrupador"] = g;
                return Req.Ok(new JsonObject { ["Error"] = false, ["Message"] = "Cuenta agregada correctamente" });
            });

            api.Post("Account/CambiarCuenta", r =>
            {
                var u = Linked(st, r.User).FirstOrDefault(x => x.S("Usuario") == r.Body.S("Usuario"));
                if (u == null)
                {
                    return Req.Ok(new JsonObject { ["Error"] = true, ["Message"] = "La cuenta no está ligada a este usuario" });
                }
                u["DeviceLoginCode"] = r.Body.S("DeviceLoginCode");
                return Req.Ok(new JsonObject { ["Error"] = false, ["Message"] = "", ["Data"] = LoginOf(st, u, Auth.Issue(st, u)) });
            });
        }

        private static JsonArray MultiAccounts(State st, JsonObject user) => Linked(st, user).Select(u =>
        {
            var f = st.Find("Familias", u.L("FamiliaId"));
            return (JsonNode)new JsonObject
            {
                ["Id"] = u.L("Id"),
                ["ResidenteId"] = u.L("Id"),
                ["Usuario"] = u.S("Usuario"),
                ["IdentityUserId"] = u.S("Usuario"),
                ["Agrupador"] = u.S("Agrupador"),
                ["Fraccionamiento"] = st.Obj("Comunidad").S("Nombre"),
                ["Direccion"] = u.S("Alias") ?? f?.S("Direccion") ?? u.S("Usuario"),
                ["CuentaActual"] = u.L("Id") == user.L("Id"),
                ["Enabled"] = true,
                ["State"] = 0
            };
        }).ToJsonArray();
    }
}
