// Stands in for the app's backend: the web side (admin pages at the root, the PHP-style door call, stored uploads).
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ApiServer
{
    public static class Web
    {
        private static string E(string s) => WebUtility.HtmlEncode(s ?? "");

        private static IResult Page(string title, string body, int code = 200) =>
            Results.Content($"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>{E(title)}</title></head><body><h1>{E(title)}</h1>{body}</body></html>", "text/html; charset=utf-8", Encoding.UTF8, code);

        private static string Table(IEnumerable<JsonObject> rows, params string[] cols) =>
            "<table border=\"1\"><tr>" + string.Concat(cols.Select(c => $"<th>{E(c)}</th>")) + "</tr>"
            + string.Concat(rows.Select(r => "<tr>" + string.Concat(cols.Select(c => $"<td>{E(r.S(c))}</td>")) + "</tr>")) + "</table>";

        // Signs in from the login page's "datos": user~password~1, token~hash~3 or facebookId~md5~2, then device code and origin.
        private static JsonObject WebLogin(State st, string datos)
        {
            var p = (datos ?? "").Split('~');
            if (p.Length < 3)
            {
                return null;
            }
            switch (p[2])
            {
                case "1":
                    var u = Auth.FindUser(st, p[0]);
                    return u != null && u.S("Password") == p[1] && !u.B("Bloqueado") ? u : null;
                case "3":
                    return State.Sha256(p[0] + Auth.WebTokenLoginKey) == p[1] ? Auth.UserOfToken(st, p[0]) : null;
                case "2":
                    return State.Md5(p[0] + Auth.WebFacebookLoginKey) == p[1] ? st.All("Usuarios").FirstOrDefault(x => x.S("FacebookUserId") == p[0]) : null;
            }
            return null;
        }

        private static JsonObject Session(State st, HttpContext c) => Auth.UserOfToken(st, c.Request.Cookies["sesion"]);

        private static JsonObject TokenUser(State st, HttpContext c, string salt)
        {
            string token = c.Request.Query["token"];
            return token != null && State.Sha256(token + salt) == c.Request.Query["tokenHash"] ? Auth.UserOfToken(st, token) : null;
        }

        public static void Map(WebApplication app, Api api)
        {
            var st = api.St;

            app.MapGet("/", (HttpContext c) => Results.Redirect(Session(st, c) == null ? "/Account/Login" : "/ResidenteGate"));
            app.MapGet("/Account/Login", () => Page("Iniciar sesión",
                "<form id=\"f\" method=\"post\" action=\"/Account/Login\"><input name=\"Usuario\" placeholder=\"Usuario\"><input name=\"Password\" type=\"password\" placeholder=\"Contraseña\">"
                + "<input type=\"hidden\" name=\"datos\" id=\"datos\"><input type=\"hidden\" name=\"OneSignal\" id=\"onesignal\"><button>Entrar</button></form>"
                + "<script>function login(d){document.getElementById('datos').value=d;document.getElementById('f').submit();}"
                + "function setOnesignalId(i){document.getElementById('onesignal').value=i;}</script>"));
            app.MapPost("/Account/Login", async (HttpContext c) =>
            {
                var form = await c.Request.ReadFormAsync();
                lock (st.Lock)
                {
                    string datos = form["datos"];
                    var u = WebLogin(st, string.IsNullOrEmpty(datos) ? form["Usuario"] + "~" + form["Password"] + "~1" : datos);
                    if (u == null)
                    {
                        return Page("Iniciar sesión", "<p>Usuario o contraseña incorrecta.</p><a href=\"/Account/Login\">Volver</a>", 401);
                    }
                    if (!string.IsNullOrEmpty(form["OneSignal"]))
                    {
                        u["OneSignal"] = form["OneSignal"].ToString();
                    }
                    c.Response.Cookies.Append("sesion", Auth.Issue(st, u));
                    st.Add("Actividad", new JsonObject { ["Actividad"] = "Inicio de sesión web", ["Usuario"] = u.S("Usuario"), ["Fecha"] = State.Now() });
                    return Results.Redirect("/ResidenteGate");
                }
            });
            app.MapGet("/Account/LogOff", (HttpContext c) =>
            {
                c.Response.Cookies.Delete("sesion");
                return Results.Redirect("/Account/Login");
            });
            app.MapGet("/ResidenteGate", (HttpContext c) =>
            {
                lock (st.Lock)
                {
                    var u = Session(st, c);
                    if (u == null)
                    {
                        return Results.Redirect("/Account/Login?ReturnUrl=%2FResidenteGate");
                    }
                    string body = $"<p>{E(st.Obj("Comunidad").S("Nombre"))} — {E(u.S("Usuario"))}</p>"
                        + "<h2>Aperturas</h2>" + Table(st.All("Comandos").TakeLast(20).Reverse(), "Fecha", "Tipo", "Identificador", "Puerta", "Usuario")
                        + "<h2>Registros de caseta</h2>" + Table(st.All("Registros").TakeLast(20).Reverse(), "Fecha", "Name", "Placas", "FamiliaId", "EntradaSalida")
                        + "<h2>Invitaciones</h2>" + Table(st.All("Visitas").TakeLast(20).Reverse(), "Fecha", "Name", "FamiliaId", "FechaCaducidad")
                        + "<h2>Alertas</h2>" + Table(st.All("Alertas"), "AddedDate", "Menssage", "Address", "ResidenteName")
                        + "<h2>Familias</h2>" + Table(st.All("Familias").Select(f => { var o = f.Copy(); o["Saldo"] = Resident.Saldo(st, f.L("Id")); return o; }), "Id", "Nombre", "Direccion", "Saldo")
                        + "<p><a href=\"/Account/LogOff\">Cerrar sesión</a></p><script>function cerrarSesion(){location.href='/Account/LogOff';}</script>";
                    return Page("Administración", body);
                }
            });

            Func<string, Func<HttpContext, IResult>> mensajes = salt => c =>
            {
                lock (st.Lock)
                {
                    var u = TokenUser(st, c, salt);
                    if (u == null)
                    {
                        return Page("Mensajes", "<p>Sesión no válida</p>", 401);
                    }
                    var posts = st.Where("Notificaciones", p => (p.S("Para") ?? "residentes") == (u.L("Rol") == 5 ? "guardias" : "residentes") && (p.L("FamiliaId") == 0 || p.L("FamiliaId") == u.L("FamiliaId")));
                    return Page("Mensajes", Table(posts.OrderByDescending(p => p.T("When")), "When", "Title", "Body", "Author"));
                }
            };
            app.MapGet("/MensajesFracxam/Mensajes", mensajes(Auth.MessagesSalt));
            app.MapGet("/MensajesPelletix/Mensajes", mensajes(Auth.TokenSalt));
            app.MapGet("/PagosAutomaticos/PagosOpenpay", (HttpContext c) =>
            {
                lock (st.Lock)
                {
                    var u = TokenUser(st, c, Auth.PaymentsKey);
                    if (u == null)
                    {
                        return Page("Pagos automáticos", "<p>Sesión no válida</p>", 401);
                    }
                    var f = st.Find("Familias", u.L("FamiliaId"));
                    return Page("Pagos automáticos", $"<p>{E(f?.S("Nombre"))} — {E(f?.S("Direccion"))}</p><p>Saldo: {Resident.Saldo(st, u.L("FamiliaId")).ToString("C2", Resident.Mx)}</p>"
                        + Table(st.Where("Movimientos", m => m.L("FamiliaId") == u.L("FamiliaId")), "Fecha", "Descripcion", "Monto"));
                }
            });
            app.MapGet("/Evento/Preregistro", (HttpContext c) =>
            {
                lock (st.Lock)
                {
                    var e = st.All("Eventos").FirstOrDefault(x => x.S("IdentificadorEvento") == c.Request.Query["idEvento"]);
                    if (e == null || e.L("Estado") == 2)
                    {
                        return Page("Evento", "<p>El evento no existe o fue cancelado</p>", 404);
                    }
                    return Page(e.S("Nombre"), $"<p>{E(e.S("Descripcion"))}</p><p>{E(e.S("FechaInicio"))}</p>"
                        + $"<form method=\"post\"><input type=\"hidden\" name=\"idEvento\" value=\"{E(e.S("IdentificadorEvento"))}\"><input name=\"NombreVisita\" placeholder=\"Nombre\">"
                        + "<input name=\"CorreoElectronico\" placeholder=\"Correo\"><input name=\"Placas\" placeholder=\"Placas\"><input name=\"Vehiculo\" placeholder=\"Vehículo\"><button>Registrarme</button></form>");
                }
            });
            app.MapPost("/Evento/Preregistro", async (HttpContext c) =>
            {
                var form = await c.Request.ReadFormAsync();
                lock (st.Lock)
                {
                    var e = st.All("Eventos").FirstOrDefault(x => x.S("IdentificadorEvento") == form["idEvento"]);
                    if (e == null || e.L("Estado") == 2 || string.IsNullOrWhiteSpace(form["NombreVisita"]))
                    {
                        return Page("Evento", "<p>No fue posible registrarse</p>", 400);
                    }
                    st.Add("Invitados", new JsonObject
                    {
                        ["EventoId"] = e.L("Id"),
                        ["NombreVisita"] = form["NombreVisita"].ToString(),
                        ["CorreoElectronico"] = form["CorreoElectronico"].ToString(),
                        ["Placas"] = form["Placas"].ToString(),
                        ["Vehiculo"] = form["Vehiculo"].ToString(),
                        ["AddedDate"] = State.Now(),
                        ["ModifiedDate"] = State.Now(),
                        ["Estado"] = 0,
                        ["EstadoCancelar"] = 0,
                        ["IsOnDate"] = true
                    });
                    var n = Resident.Notify(st, "residentes", e.L("FamiliaId"), 12, "Nueva solicitud para " + e.S("Nombre"), form["NombreVisita"].ToString() + " solicita registro", "Eventos");
                    n["Id2"] = e.L("Id");
                    return Page(e.S("Nombre"), "<p>Solicitud enviada. El anfitrión recibirá su registro.</p>");
                }
            });
            app.MapGet("/qr/{code}", (string code) =>
            {
                lock (st.Lock)
                {
                    var v = st.All("Visitas").FirstOrDefault(x => "V-" + x.S("Hash") == code);
                    if (v == null && st.All("QrsAcceso").Any(x => x.S("Codigo") == code))
                    {
                        return Page("Acceso", $"<pre id=\"codigo\">{E(code)}</pre>");
                    }
                    return v == null ? Page("Código", "<p>Código desconocido</p>", 404)
                        : Page("Invitación", $"<p>{E(v.S("Name"))}</p><p>Válida hasta {E(v.S("FechaCaducidad"))}</p><pre id=\"codigo\">{E(code)}</pre>");
                }
            });

            app.MapGet("/api/archivos/{name}", (string name) =>
            {
                lock (st.Lock)
                {
                    return st.Files.TryGetValue(name, out var f) ? Results.File(f.Data, f.Type) : Results.StatusCode(404);
                }
            });

            // The door call the app posts as a form: clienteId, IdAcceso, puerta and token.
            app.MapPost("/php/abrirPuerta.php", async (HttpContext c) =>
            {
                var form = await c.Request.ReadFormAsync();
                lock (st.Lock)
                {
                    var u = Auth.UserOfToken(st, form["token"]);
                    if (u == null)
                    {
                        return Req.Ok(new JsonObject { ["Error"] = true, ["Message"] = "Token no válido" }, 401);
                    }
                    long.TryParse(form["IdAcceso"], out var idAcceso);
                    var a = st.Find("Accesos", idAcceso);
                    if (a == null || a.S("ClienteId") != form["clienteId"].ToString())
                    {
                        return Req.Ok(new JsonObject { ["Error"] = true, ["Message"] = "Acceso no encontrado" }, 404);
                    }
                    var f = st.Find("Familias", u.L("FamiliaId"));
                    if (!Resident.AlCorriente(st, f) || Resident.AperturasRestantes(st, f) <= 0 || !st.Obj("ConfigsGenerales").B("ActivarAperturaPorLlamada"))
                    {
                        return Req.Ok(new JsonObject { ["Error"] = true, ["Message"] = "Apertura no permitida" }, 403);
                    }
                    st.Record("Llamada", new JsonObject { ["Identificador"] = a.S("Identificador"), ["Puerta"] = form["puerta"].ToString(), ["FamiliaId"] = u.L("FamiliaId") }, u);
                    st.Record("Puerta", new JsonObject { ["Identificador"] = a.S("Identificador"), ["Puerta"] = form["puerta"].ToString(), ["FamiliaId"] = u.L("FamiliaId"), ["Via"] = "Llamada" }, u);
                    return Req.Ok(new JsonObject { ["Error"] = false, ["Message"] = "Puerta abierta", ["Data"] = Resident.AperturasRestantes(st, f) });
                }
            });
        }
    }
}
