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

        // A QR or bar code as an 8-bit grayscale PNG (zlib-compressed rows, CRC-32 per chunk).
        private static byte[] CodePng(string text, ZXing.BarcodeFormat format, int width, int height)
        {
            var m = new ZXing.MultiFormatWriter().encode(text, format, width, height);
            var raw = new MemoryStream();
            using (var z = new System.IO.Compression.ZLibStream(raw, System.IO.Compression.CompressionLevel.Optimal, true))
            {
                for (int y = 0; y < m.Height; y++)
                {
                    z.WriteByte(0);
                    for (int x = 0; x < m.Width; x++)
                    {
                        z.WriteByte(m[x, y] ? (byte)0 : (byte)255);
                    }
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Action<string, byte[]> chunk = (type, data) =>
            {
                var td = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
                uint crc = 0xFFFFFFFF;
                foreach (var b in td)
                {
                    crc ^= b;
                    for (int k = 0; k < 8; k++)
                    {
                        crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                    }
                }
                png.Write(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(data.Length)));
                png.Write(td);
                png.Write(BitConverter.GetBytes(IPAddress.HostToNetworkOrder((int)~crc)));
            };
            chunk("IHDR", BitConverter.GetBytes(IPAddress.HostToNetworkOrder(m.Width)).Concat(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(m.Height))).Concat(new byte[] { 8, 0, 0, 0, 0 }).ToArray());
            chunk("IDAT", raw.ToArray());
            chunk("IEND", new byte[0]);
            return png.ToArray();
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
                        + string.Concat(st.All("Visitas").TakeLast(20).Reverse().Select(v => $"<a href=\"/VisitasProgramadas/CodigoQR?id={v.L("Id")}\">QR {E(v.S("Name"))}</a> "))
                        + "<h2>Alertas</h2>" + Table(st.All("Alertas"), "AddedDate", "Menssage", "Address", "ResidenteName")
                        + "<h2>Familias</h2>" + Table(st.All("Familias").Select(f => { var o = f.Copy(); o["Saldo"] = Resident.Saldo(st, f.L("Id")); return o; }), "Id", "Nombre", "Direccion", "Saldo")
                        + "<p><a href=\"/Account/LogOff\">Cerrar sesión</a></p><script>function cerrarSesion(){location.href='/Account/LogOff';}</script>";
                    return Page("Administración", body);
                }
            });

            Func<string, string, Func<HttpContext, IResult>> mensajes = (salt, campo) => c =>
            {
                lock (st.Lock)
                {
                    var u = TokenUser(st, c, salt);
                    if (u == null)
                    {
                        return Page("Mensajes", "<p>Sesión no válida</p>", 401);
                    }
                    var posts = st.Where("Notificaciones", p => (p.S("Para") ?? "residentes") == (u.L("Rol") == 5 ? "guardias" : "residentes") && (p.L("FamiliaId") == 0 || p.L("FamiliaId") == u.L("FamiliaId")));
                    return Page("Mensajes", $"<input type=\"hidden\" id=\"{campo}\" value=\"{E(u.S("Usuario"))}\">" + Table(posts.OrderByDescending(p => p.T("When")), "When", "Title", "Body", "Author"));
                }
            };
            app.MapGet("/MensajesFracxam/Mensajes", mensajes(Auth.MessagesSalt, "tokenFracxam"));
            app.MapGet("/MensajesPelletix/Mensajes", mensajes(Auth.TokenSalt, "tokenPelletix"));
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
                    double saldo = Resident.Saldo(st, u.L("FamiliaId"));
                    // Method 1 (store) or 3 (bank) shows a payment slip: a bar code of the home and the amount owed.
                    string metodo = c.Request.Query["metodo"], ficha = "";
                    if ((metodo == "1" || metodo == "3") && saldo < 0)
                    {
                        string referencia = $"BRX{u.L("FamiliaId"):D6}{(long)Math.Round(-saldo * 100):D10}";
                        ficha = $"<p>Referencia {referencia}</p><img id=\"{(metodo == "1" ? "pagoTiendaOpenPay" : "pagoBancoOpenPay")}\" src=\"data:image/png;base64,{Convert.ToBase64String(CodePng(referencia, ZXing.BarcodeFormat.CODE_128, 400, 120))}\">";
                    }
                    return Page("Pagos automáticos", $"<input type=\"hidden\" id=\"token\" value=\"{E(c.Request.Query["token"])}\"><p>{E(f?.S("Nombre"))} — {E(f?.S("Direccion"))}</p><p>Saldo: {saldo.ToString("C2", Resident.Mx)}</p>"
                        + Table(st.Where("Movimientos", m => m.L("FamiliaId") == u.L("FamiliaId")), "Fecha", "Descripcion", "Monto")
                        + $"<form id=\"pago\" method=\"get\"><input type=\"hidden\" name=\"token\" value=\"{E(c.Request.Query["token"])}\"><input type=\"hidden\" name=\"tokenHash\" value=\"{E(c.Request.Query["tokenHash"])}\">"
                        + $"<input id=\"selectorMetodo\" name=\"metodo\" value=\"{E(metodo)}\" placeholder=\"1 tienda, 3 banco\"><button>Generar ficha</button></form>" + ficha);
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
            app.MapGet("/VisitasProgramadas/CodigoQR", (HttpContext c) =>
            {
                lock (st.Lock)
                {
                    var u = Session(st, c);
                    if (u == null)
                    {
                        return Results.Redirect("/Account/Login");
                    }
                    long.TryParse(c.Request.Query["id"], out var id);
                    var v = st.Find("Visitas", id);
                    return v == null ? Page("Invitación", "<p>Invitación no encontrada</p>", 404)
                        : Page("Invitación", $"<p>{E(v.S("Name"))}</p><img id=\"codigoQR\" src=\"data:image/png;base64,{Convert.ToBase64String(CodePng("V-" + v.S("Hash"), ZXing.BarcodeFormat.QR_CODE, 240, 240))}\">");
                }
            });
            app.MapGet("/qr/{code}", (string code) =>
            {
                lock (st.Lock)
                {
                    // An invitation's, an event guest's or an access code's address is its QR picture, the code the booth's scanner reads.
                    var known = st.All("Visitas").Any(x => "V-" + x.S("Hash") == code) || st.All("Invitados").Any(x => "E-" + x.S("Hash") == code)
                        || st.All("QrsAcceso").Any(x => x.S("Codigo") == code);
                    return !known ? Page("Código", "<p>Código desconocido</p>", 404) : Results.File(CodePng(code, ZXing.BarcodeFormat.QR_CODE, 240, 240), "image/png");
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
