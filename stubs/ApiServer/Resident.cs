// Stands in for the app's backend: the resident's home, doors, invitations, events, areas, notices, incidents and settings.
using System.Globalization;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http;

namespace ApiServer
{
    public static class Resident
    {
        public static readonly CultureInfo Mx = new CultureInfo("es-MX");

        public static bool InPeriod(DateTime d, long periodo) => periodo switch
        {
            1 => d.Year == DateTime.Now.Year && d.Month == DateTime.Now.Month,
            2 => d.Year == DateTime.Now.Year,
            _ => true
        };

        public static double Saldo(State st, long familiaId) =>
            st.Where("Movimientos", m => m.L("FamiliaId") == familiaId && (m["Activo"] == null || m.B("Activo"))).Sum(m => m.D("Monto"));

        public static bool AlCorriente(State st, JsonObject f) => f != null && (Saldo(st, f.L("Id")) >= 0 || f.B("Convenio"));

        public static long AperturasRestantes(State st, JsonObject f)
        {
            if (f == null)
            {
                return 0;
            }
            long mes = f["AperturasMes"] == null ? 100 : f.L("AperturasMes");
            int usadas = st.Commands("Puerta").Count(c => c.L("FamiliaId") == f.L("Id") && InPeriod(c.T("Fecha"), 1));
            return Math.Max(0, mes - usadas);
        }

        public static JsonObject ConfigFamilia(Req r)
        {
            var f = r.Familia;
            var c = f?["ConfigFamilia"] as JsonObject;
            if (f != null && c == null)
            {
                c = new JsonObject { ["MensajesGuardia"] = true, ["CompartirVisitasPrincipal"] = true, ["CompartirVisitasAdicional"] = true, ["CompartirFavoritos"] = true, ["Visitas"] = true, ["TarjetasAcceso"] = true };
                f["ConfigFamilia"] = c;
            }
            var res = c == null ? new JsonObject() : c.Copy();
            res["Id"] = r.FamiliaId;
            res["FamiliaId"] = r.FamiliaId;
            res["ResidenteBridalixId"] = r.User.L("Id");
            res["IsMainAccount"] = r.User.B("IsMain");
            return res;
        }

        public static JsonObject Home(Req r)
        {
            var f = r.Familia;
            double saldo = Saldo(r.St, r.FamiliaId);
            return new JsonObject
            {
                ["Accesos"] = r.St.All("Accesos").Select(a => (JsonNode)a.Without("EnLinea")).ToJsonArray(),
                ["Accessibility"] = new JsonObject
                {
                    ["Aperturas"] = AperturasRestantes(r.St, f),
                    ["AperturasMes"] = f?["AperturasMes"] == null ? 100 : f.L("AperturasMes"),
                    ["PasswordTeclado"] = f?.S("PasswordTeclado"),
                    ["CodigoInterfon"] = f?.S("CodigoInterfon")
                },
                ["FamilyDebit"] = new JsonObject
                {
                    ["Saldo"] = saldo,
                    ["SaldoFormato"] = saldo.ToString("C2", Mx),
                    ["Estado"] = saldo >= 0,
                    ["EsSaldoAFavor"] = saldo > 0,
                    ["Convenio"] = f.B("Convenio"),
                    ["HasSanction"] = f.B("HasSanction"),
                    ["FechaCorte"] = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(1).AddDays(-1).ToString("s")
                },
                ["UserState"] = new JsonObject { ["deviceLoginCodeCorrecto"] = r.User.S("DeviceLoginCode") == r["code"], ["IsMainAccount"] = r.User.B("IsMain") },
                ["ConfigsGenerales"] = r.St.Obj("ConfigsGenerales").DeepClone(),
                ["ConfigFamilia"] = ConfigFamilia(r)
            };
        }

        public static JsonObject DeviceState(Req r, string code) => new JsonObject { ["deviceLoginCodeCorrecto"] = r.User.S("DeviceLoginCode") == code };

        // Pushes a notification into the state; familiaId 0 reaches every family, "para" names residents or guards.
        public static JsonObject Notify(State st, string para, long familiaId, int category, string title, string body, string author)
        {
            var p = st.Add("Notificaciones", new JsonObject
            {
                ["Para"] = para,
                ["FamiliaId"] = familiaId,
                ["Title"] = title,
                ["Subtitle"] = author,
                ["Body"] = body,
                ["Author"] = author,
                ["Category"] = category,
                ["When"] = State.Now()
            });
            p["NotifyId"] = p.L("Id");
            return p;
        }

        // Newest first; the row key stays on the server, as the phone's table numbers its own rows.
        public static IEnumerable<JsonObject> PostsFor(Req r, string para) =>
            r.St.Where("Notificaciones", p => (p.S("Para") ?? "residentes") == para && (p.L("FamiliaId") == 0 || p.L("FamiliaId") == r.FamiliaId))
                .OrderByDescending(p => p.T("When")).Select(p => p.Without("Id", "Para", "FamiliaId"));

        public static JsonObject VisitOut(Req r, JsonObject v)
        {
            var o = v.Copy();
            var f = r.St.Find("Familias", v.L("FamiliaId"));
            string baseUrl = $"{r.Http.Request.Scheme}://{r.Http.Request.Host}/";
            o["CodigoQR"] = baseUrl + "qr/V-" + v.S("Hash");
            o["RutaQr"] = baseUrl + "qr/V-" + v.S("Hash");
            o["Direccion"] = f?.S("Direccion");
            o["Calle"] = f?.S("Calle");
            o["ApellidosFamilia"] = f?.S("Nombre");
            o["FamiliaMorosa"] = !AlCorriente(r.St, f);
            o["TokenHash"] = baseUrl + "qr/V-" + v.S("Hash");
            // An invitation can be deleted while no one has entered with it and it has not expired.
            o["MostrarBorrar"] = !v.B("UsoEntrada") && v["FechaEntrada"] == null && v.T("FechaCaducidad") >= DateTime.Now;
            return o;
        }

        public static void Map(Api api)
        {
            var st = api.St;

            api.Get("v1/home/{code}", r => Req.Ok(Home(r)));
            api.Get("Home/{code}", r => Req.Ok(Home(r)));
            api.Get("home/Pin", r =>
            {
                var f = r.Familia;
                double saldo = Saldo(st, r.FamiliaId);
                return Req.Ok(new JsonObject
                {
                    ["AperturasMes"] = AperturasRestantes(st, f),
                    ["Saldo"] = saldo,
                    ["SaldoFormato"] = saldo.ToString("C2", Mx),
                    ["PasswordTeclado"] = f?.S("PasswordTeclado"),
                    ["Estado"] = saldo >= 0,
                    ["EsSaldoAFavor"] = saldo > 0,
                    ["Convenio"] = f.B("Convenio"),
                    ["CodigoInterfon"] = f.L("CodigoInterfon")
                });
            });
            api.Get("ConfigsGenerales", r => Req.Ok(st.Obj("ConfigsGenerales")));

            api.Post("PanelAccesos/Puerta", r =>
            {
                var a = st.All("Accesos").FirstOrDefault(x => x.S("Identificador") == r.Body.S("Identificador"));
                if (a == null)
                {
                    return Req.NotFound();
                }
                var f = r.Familia;
                bool permitido = st.Obj("ConfigsGenerales").B("HabilitarAperturasRemotas") && AlCorriente(st, f) && AperturasRestantes(st, f) > 0;
                bool enLinea = a["EnLinea"] == null || a.B("EnLinea");
                if (permitido && enLinea)
                {
                    st.Record("Puerta", new JsonObject { ["Identificador"] = a.S("Identificador"), ["Puerta"] = r.Body.S("Puerta"), ["Rfid"] = r.Body.S("Rfid"), ["FamiliaId"] = r.FamiliaId }, r.User);
                }
                return Req.Ok(new JsonObject { ["Identificador"] = a.S("Identificador"), ["Puerta"] = r.Body.S("Puerta"), ["ClienteWS"] = a.S("ClienteWS"), ["Bandera"] = !(permitido && enLinea), ["Aperturas"] = AperturasRestantes(st, f), ["AperturaRemota"] = permitido });
            });

            api.Get("v1/home/optional_access", r =>
            {
                string qr = "A-" + State.Sha256(Guid.NewGuid().ToString()).Substring(0, 24);
                st.Add("QrsAcceso", new JsonObject { ["Codigo"] = qr, ["FamiliaId"] = r.FamiliaId, ["Usuario"] = r.User.S("Usuario"), ["Fecha"] = State.Now() });
                return Req.Ok(new JsonObject { ["Error"] = false, ["Message"] = "", ["Data"] = $"{r.Http.Request.Scheme}://{r.Http.Request.Host}/qr/{qr}" });
            });

            // Invitations (scheduled visits) of the family.
            api.Get("VisitasProgramadas/{code}", r =>
            {
                var mias = st.Where("Visitas", v => v.L("FamiliaId") == r.FamiliaId);
                if (mias.Count() == 0)
                {
                    return Req.NoContent();
                }
                Func<IEnumerable<JsonObject>, JsonArray> arr = l => l.Select(v => (JsonNode)VisitOut(r, v)).ToJsonArray();
                return Req.Ok(new JsonObject
                {
                    ["Programadas"] = arr(mias.Where(v => v.L("EstadoCancelar") == 0 && v.T("FechaCaducidad") >= DateTime.Now).OrderBy(v => v.T("Fecha"))),
                    ["Favoritos"] = arr(mias.Where(v => v.B("Favorito"))),
                    ["Mes"] = arr(mias.Where(v => InPeriod(v.T("Fecha"), 1)).OrderByDescending(v => v.T("Fecha"))),
                    ["DeviceState"] = DeviceState(r, r["code"])
                });
            });

            Func<Req, long, IResult> crearVisita = (r, tipo) =>
            {
                var b = r.Body.AsObject();
                if (string.IsNullOrWhiteSpace(b.S("Name")) && (b.L("TipoVisita") != 4 || string.IsNullOrWhiteSpace(b.S("Empresa"))))
                {
                    return Req.Ok(new JsonObject { ["Error"] = new JsonObject { ["ErrorCode"] = 1, ["Message"] = "El nombre de la visita es obligatorio" } });
                }
                var v = b.Copy();
                v.Remove("Id");
                v.Remove("Error");
                // A reused pass sends only the file name of its stored photo; the pass keeps the photo's address.
                if (v.S("Foto") is string foto && st.Files.ContainsKey(foto))
                {
                    v["Foto"] = Account.FileUrl(r, foto);
                }
                var fecha = b.T("Fecha") == default ? DateTime.Now : b.T("Fecha");
                var caduca = b.T("FechaCaducidad") < fecha ? fecha.Date.AddDays(1).AddSeconds(-1) : b.T("FechaCaducidad");
                long dias = st.Obj("ConfigsGenerales").L("DiasMaximosPermitidoQRs");
                if (dias > 0 && caduca > fecha.Date.AddDays(dias + 1))
                {
                    return Req.Ok(new JsonObject { ["Error"] = new JsonObject { ["ErrorCode"] = 2, ["Message"] = $"La invitación no puede durar más de {dias} días" } });
                }
                if (tipo != 0)
                {
                    v["TipoVisita"] = tipo;
                }
                long usos = st.Obj("ConfigsGenerales").L("NumeroUsosQr");
                v["Fecha"] = fecha.ToString("s");
                v["FechaCaducidad"] = caduca.ToString("s");
                v["FamiliaId"] = r.FamiliaId;
                v["ResidenteId"] = r.User.L("Id");
                v["Hash"] = State.Sha256(Guid.NewGuid().ToString()).Substring(0, 32);
                v["NumeroUsosQR"] = usos == 0 ? 1 : usos;
                v["NumeroMaximoUsos"] = usos == 0 ? 1 : usos;
                v["EntradasRestantes"] = usos == 0 ? 1 : usos;
                v["SalidasRestantes"] = usos == 0 ? 1 : usos;
                v["UsoEntrada"] = false;
                v["UsoSalida"] = false;
                v["EstadoCancelar"] = 0;
                v["VisibleQR"] = true;
                v["VisibleLinkAcceso"] = st.Obj("ConfigsGenerales").B("LinkAcceso");
                st.Add("Visitas", v);
                return Req.Ok(VisitOut(r, v));
            };
            api.Post("visitasProgramadas/Crear", r => crearVisita(r, 0));
            api.Post("visitasProgramadas/empleado", r => crearVisita(r, 5));
            api.Post("visitasProgramadas/GuardarFoto", r =>
            {
                string name = Account.Upload(r);
                return name == null ? Req.Code(400) : Req.Text(Account.FileUrl(r, name));
            });

            Func<Req, JsonObject> miVisita = r => st.Find("Visitas", r.Body.L("Id")) is JsonObject v && v.L("FamiliaId") == r.FamiliaId ? v : null;
            api.Post("visitasProgramadas/Eliminar", r =>
            {
                var v = miVisita(r);
                if (v == null)
                {
                    return Req.NotFound();
                }
                st.Remove("Visitas", v);
                return Req.Ok(VisitOut(r, v));
            });
            api.Post("visitasProgramadas/MarcarFavorita", r =>
            {
                var v = miVisita(r);
                if (v == null)
                {
                    return Req.NotFound();
                }
                v["Favorito"] = !v.B("Favorito");
                return Req.Ok(VisitOut(r, v));
            });
            api.Post("visitasProgramadas/Cancelar", r =>
            {
                var v = miVisita(r);
                if (v == null)
                {
                    return Req.Ok(new JsonObject { ["Error"] = true, ["Message"] = "No se encontró la invitación" });
                }
                v["EstadoCancelar"] = 1;
                v["Cancelado"] = true;
                return Req.Ok(new JsonObject { ["Error"] = false, ["Message"] = "Invitación cancelada correctamente", ["Data"] = VisitOut(r, v) });
            });

            // Events, their guests and pre-registration requests.
            api.Get("Evento", r => Req.List(st.Where("Eventos", e => e.L("FamiliaId") == r.FamiliaId && (r.User.B("IsMain") || e.L("CreadorId") == r.User.L("Id") || st.Obj("ConfigsGenerales").B("VerEventosCuentasAdicionales")))
                .OrderByDescending(e => e.T("FechaInicio")).Select(e => { var o = e.Copy(); o["ShowCreador"] = !r.User.B("IsMain") || e.L("CreadorId") != r.User.L("Id"); return (JsonNode)o; })));
            Func<JsonObject, JsonObject> ok = o => { o["Error"] = new JsonObject { ["ErrorCode"] = 0, ["Message"] = "" }; return o; };
            Func<string, JsonObject> err = m => new JsonObject { ["Error"] = new JsonObject { ["ErrorCode"] = 1, ["Message"] = m } };
            // The app sends each date from a date picker and its time apart (Hora, HoraFin); the event keeps both joined.
            Action<JsonObject> conHora = b =>
            {
                b["FechaInicio"] = (b.T("FechaInicio").Date + (TimeSpan.TryParse(b.S("Hora"), out var h) ? h : TimeSpan.Zero)).ToString("s");
                b["FechaFin"] = (b.T("FechaFin").Date + (TimeSpan.TryParse(b.S("HoraFin"), out var hf) ? hf : TimeSpan.Zero)).ToString("s");
            };
            api.Post("Evento/NuevoEventoV_2_0_7", r =>
            {
                var b = r.Body;
                conHora(b.AsObject());
                if (string.IsNullOrWhiteSpace(b.S("Nombre")))
                {
                    return Req.Ok(err("El nombre del evento es obligatorio"));
                }
                if (b.T("FechaFin") < b.T("FechaInicio"))
                {
                    return Req.Ok(err("La fecha de fin debe ser posterior al inicio"));
                }
                var e = new JsonObject().Set(b, "Nombre", "Descripcion", "FechaInicio", "Hora", "FechaFin", "HoraFin");
                e["IdentificadorEvento"] = Guid.NewGuid().ToString("N").Substring(0, 12);
                e["Creador"] = (r.User.S("Name") + " " + r.User.S("LastName")).Trim();
                e["CreadorId"] = r.User.L("Id");
                e["FamiliaId"] = r.FamiliaId;
                e["Estado"] = 0;
                e["AddedDate"] = State.Now();
                st.Add("Eventos", e);
                return Req.Ok(ok(e.Copy()));
            });
            Func<Req, JsonObject> miEvento = r => st.Find("Eventos", r.Body.L("Id")) is JsonObject e && e.L("FamiliaId") == r.FamiliaId ? e : null;
            api.Post("Evento/EditarEvento", r =>
            {
                var e = miEvento(r);
                if (e == null)
                {
                    return Req.Ok(err("No se encontró el evento"));
                }
                conHora(r.Body.AsObject());
                if (r.Body.T("FechaFin") < r.Body.T("FechaInicio"))
                {
                    return Req.Ok(err("La fecha de fin debe ser posterior al inicio"));
                }
                e.Set(r.Body, "FechaInicio", "Hora", "FechaFin", "HoraFin");
                return Req.Ok(ok(e.Copy()));
            });
            api.Post("Evento/CancelarEvento", r =>
            {
                var e = miEvento(r);
                if (e == null)
                {
                    return Req.NotFound();
                }
                e["Estado"] = 2;
                foreach (var g in st.Where("Invitados", g => g.L("EventoId") == e.L("Id")))
                {
                    g["EstadoCancelar"] = 1;
                }
                return Req.Ok(ok(e.Copy()));
            });
            Func<Req, long, JsonObject> eventoDe = (r, id) => st.Find("Eventos", id) is JsonObject e && e.L("FamiliaId") == r.FamiliaId ? e : null;
            api.Get("Evento/Invitados/{id}", r => eventoDe(r, r.Id("id")) == null ? Req.NotFound() : Req.List(st.Where("Invitados", g => g.L("EventoId") == r.Id("id") && g.L("Estado") == 1)));
            api.Get("Evento/Preregistro/{id}", r => eventoDe(r, r.Id("id")) == null ? Req.NotFound() : Req.List(st.Where("Invitados", g => g.L("EventoId") == r.Id("id") && g.L("Estado") == 0)));
            Func<Req, JsonObject> miInvitado = r => st.Find("Invitados", r.Body.L("Id")) is JsonObject g && eventoDe(r, g.L("EventoId")) != null ? g : null;
            Func<string, Action<Req, JsonObject>, Func<Req, IResult>> guestAction = (msg, act) => r =>
            {
                var g = miInvitado(r);
                if (g == null)
                {
                    return Req.Ok(err(msg));
                }
                act(r, g);
                return Req.Ok(ok(g.Copy()));
            };
            Action<Req, JsonObject> enviarQr = (r, g) => st.Mail(g.S("CorreoElectronico"), "Invitación a " + st.Find("Eventos", g.L("EventoId")).S("Nombre"), $"{r.Http.Request.Scheme}://{r.Http.Request.Host}/qr/E-{g.S("Hash")}");
            api.Post("Evento/Solicitud", guestAction("No se encontró la solicitud", (r, g) =>
            {
                g["Estado"] = 1;
                g["Hash"] = State.Sha256(Guid.NewGuid().ToString()).Substring(0, 32);
                enviarQr(r, g);
            }));
            api.Post("Evento/RechazarSolicitud", guestAction("No se encontró la solicitud", (r, g) => g["Estado"] = 2));
            api.Post("Evento/ReenviarQr", guestAction("No se encontró el invitado", enviarQr));
            api.Post("Evento/CancelarQr", guestAction("No se encontró el invitado", (r, g) => g["EstadoCancelar"] = 1));

            // Shared areas and their reservations.
            api.Get("AreasCompartidas", r => Req.List(st.All("Areas").Select(a => (JsonNode)a.Without("Horario", "CostoHora")), false));
            api.Get("AreasCompartidas/{id}", r => st.Find("Areas", r.Id("id")) is JsonObject a ? Req.Ok(a.Without("Horario", "CostoHora")) : Req.NotFound());
            api.Get("AreasCompartidas/Horario/{id}", r => st.Find("Areas", r.Id("id")) is JsonObject a ? Req.Ok(a["Horario"] ?? new JsonArray()) : Req.NotFound());
            Func<Req, bool, JsonObject> verificar = (r, diaCompleto) =>
            {
                var a = st.Find("Areas", r.Body.L("AreaCompartidaId"));
                var ini = r.Body.T(diaCompleto ? "Fecha" : "FechaHoraInicio");
                var fin = r.Body.T("FechaHoraFin");
                if (diaCompleto)
                {
                    ini = ini.Date;
                    fin = ini.AddDays(1);
                }
                var res = new JsonObject { ["AreaCompartidaId"] = r.Body.L("AreaCompartidaId"), ["FechaHoraInicio"] = ini.ToString("s"), ["FechaHoraFin"] = fin.ToString("s") };
                if (fin <= ini)
                {
                    res["Estado"] = 4;
                    return res;
                }
                var horario = (a?["Horario"] as JsonArray)?.OfType<JsonObject>().FirstOrDefault(h => h.L("Dia") == (long)ini.DayOfWeek);
                bool abierto = a != null && a["Enabled"]?.GetValue<bool>() != false && (horario == null && a["Horario"] == null
                    || horario != null && (diaCompleto || TimeSpan.Parse(horario.S("HoraInicio")) <= ini.TimeOfDay && (fin.Date > ini.Date ? fin.TimeOfDay == TimeSpan.Zero : TimeSpan.Parse(horario.S("HoraFin")) >= fin.TimeOfDay)));
                if (!abierto)
                {
                    res["Estado"] = 1;
                    return res;
                }
                bool ocupado = st.Where("Reservaciones", x => x.L("AreaCompartidaId") == a.L("Id") && x.L("Estado") != 3).Any(x => x.T("FechaHoraInicio") < fin && x.T("FechaHoraFin") > ini);
                res["Estado"] = ocupado ? 2 : 3;
                res["CostoTotal"] = diaCompleto ? a.D("CostoDia") * Math.Round((fin - ini).TotalDays) : a.D("CostoHora") * (fin - ini).TotalHours;
                return res;
            };
            Func<Req, bool, IResult> reservar = (r, diaCompleto) =>
            {
                var res = verificar(r, diaCompleto);
                if (res.L("Estado") == 3)
                {
                    var a = st.Find("Areas", r.Body.L("AreaCompartidaId"));
                    var x = res.Copy();
                    x["Titulo"] = a.S("Titulo");
                    x["Imagen"] = a.S("Imagen");
                    x["Fecha"] = x.S("FechaHoraInicio");
                    x["HoraInicio"] = x.T("FechaHoraInicio").TimeOfDay.ToString();
                    x["HoraFin"] = x.T("FechaHoraFin").TimeOfDay.ToString();
                    x["FamiliaId"] = r.FamiliaId;
                    x["Solicitante"] = (r.User.S("Name") + " " + r.User.S("LastName")).Trim();
                    x["Estado"] = 1;
                    x["EstadoDescripcion"] = "En espera";
                    x["Tipo"] = a.L("Tipo");
                    st.Add("Reservaciones", x);
                    res["Id"] = x.L("Id");
                }
                return Req.Ok(res);
            };
            api.Post("AreasCompartidas/VerificarEstadoAreaCompartida", r => Req.Ok(verificar(r, false)));
            api.Post("AreasCompartidas/VerificarEstadoAreaCompartidaDiaCompleto", r => Req.Ok(verificar(r, true)));
            api.Post("AreasCompartidas/ReservarAreaCompartida", r => reservar(r, false));
            api.Post("AreasCompartidas/ReservarAreaCompartidaDiaCompleto", r => reservar(r, true));
            api.Post("AreasCompartidas/HorariosApartados", r =>
            {
                var dia = r.Body.T("Fecha").Date;
                return Req.Ok(st.Where("Reservaciones", x => x.L("AreaCompartidaId") == r.Body.L("Id") && x.L("Estado") != 3 && x.T("FechaHoraInicio") < dia.AddDays(1) && x.T("FechaHoraFin") > dia)
                    .Select(x => (JsonNode)x.Copy()).ToJsonArray());
            });
            api.Get("AreasCompartidas/ReservacionesFamilia", r => Req.Ok(st.Where("Reservaciones", x => x.L("FamiliaId") == r.FamiliaId).OrderByDescending(x => x.T("FechaHoraInicio")).Select(x => (JsonNode)x.Copy()).ToJsonArray()));
            api.Post("AreasCompartidas/Cancelar", r =>
            {
                var x = st.Find("Reservaciones", r.Body.L("Id"));
                if (x == null || x.L("FamiliaId") != r.FamiliaId)
                {
                    return Req.Ok(new JsonObject { ["Error"] = true, ["Message"] = "No se encontró la reservación" });
                }
                x["Estado"] = 3;
                x["EstadoDescripcion"] = "Cancelada";
                return Req.Ok(new JsonObject { ["Error"] = false, ["Message"] = "Reservación cancelada correctamente" });
            });

            // Notifications, notices and achievements.
            Func<Req, string, IResult> desde = (r, para) =>
            {
                DateTime.TryParse(r["fecha"], CultureInfo.InvariantCulture, DateTimeStyles.None, out var d);
                return Req.List(PostsFor(r, para).Where(p => p.T("When") >= d));
            };
            api.Get("V2/notificaciones/{fecha}", r => desde(r, "residentes"));
            api.Get("Notificaciones/seleccion/1/{fecha}", r =>
            {
                DateTime.TryParse(r["fecha"], CultureInfo.InvariantCulture, DateTimeStyles.None, out var d);
                return Req.List(PostsFor(r, "residentes").Where(p => p.T("When") >= d), false);
            });
            api.Get("Notificaciones/seleccion/{categoria}", r => Req.List(PostsFor(r, "residentes").Where(p => p.L("Category") == r.Id("categoria"))));
            api.Get("Notificaciones/avisos/{periodo}", r => Req.List(PostsFor(r, "residentes").Where(p => p.L("Category") == 1 && InPeriod(p.T("When"), r.Id("periodo")))));
            api.Get("Notificaciones/logros/{periodo}", r => Req.List(PostsFor(r, "residentes").Where(p => p.L("Category") == 2 && InPeriod(p.T("When"), r.Id("periodo")))));
            Func<Req, IResult> adjuntos = r => Req.Ok(st.Where("ArchivosAdjuntos", x => x.L("NotifyId") == r.Id("id")).Select(x => (JsonNode)x.Copy()).ToJsonArray());
            api.Get("V2/notificaciones/avisos-archivos-adjuntos/{id}", adjuntos);
            api.Get("V2/notificaciones/logros-archivos-adjuntos/{id}", adjuntos);
            api.Get("Notificaciones/NotificacionPrueba", r =>
            {
                if (string.IsNullOrEmpty(r.User.S("OneSignal")))
                {
                    return Req.Ok(new JsonObject { ["ErrorCode"] = 3, ["Message"] = "Notificaciones desactivadas" });
                }
                Notify(st, "residentes", r.FamiliaId, 1, "Notificación de prueba", "Las notificaciones funcionan correctamente", "Sistema");
                return Req.Ok(new JsonObject { ["ErrorCode"] = 1, ["Message"] = "Enviada" });
            });
            api.Get("NotificacionesGenerales", r => Req.List(st.All("NotificacionesGenerales").Select(n =>
            {
                var o = n.Without("FamiliasDesactivadas");
                o["Activo"] = !((n["FamiliasDesactivadas"] as JsonArray)?.Any(x => x.GetValue<long>() == r.FamiliaId) ?? false);
                return (JsonNode)o;
            })));
            api.Post("NotificacionesGenerales/Editar", r =>
            {
                foreach (var item in r.Body.AsArray().OfType<JsonObject>())
                {
                    var n = st.Find("NotificacionesGenerales", item.L("Id"));
                    if (n == null)
                    {
                        continue;
                    }
                    var off = n["FamiliasDesactivadas"] as JsonArray ?? new JsonArray();
                    var ids = off.Select(x => x.GetValue<long>()).Where(x => x != r.FamiliaId).ToList();
                    if (!item.B("Activo"))
                    {
                        ids.Add(r.FamiliaId);
                    }
                    n["FamiliasDesactivadas"] = new JsonArray(ids.Select(x => (JsonNode)x).ToArray());
                }
                return Req.Ok(r.Body);
            });

            // Family settings.
            api.Get("ConfigFamilia", r => r.Familia == null ? Req.NotFound() : Req.Ok(ConfigFamilia(r)));
            Func<Req, string[], IResult> guardarConfig = (r, props) =>
            {
                if (r.Familia == null)
                {
                    return Req.NotFound();
                }
                if (!r.User.B("IsMain"))
                {
                    return Req.Ok(new JsonObject { ["Mensaje"] = "Solo la cuenta principal puede hacer cambios", ["Estado"] = 2 });
                }
                var c = (JsonObject)r.Familia["ConfigFamilia"];
                bool tarjetas = c.B("TarjetasAcceso") != r.Body.B("TarjetasAcceso") && props.Contains("TarjetasAcceso");
                c.Set(r.Body, props.Where(p => p != "TarjetasAcceso").ToArray());
                if (tarjetas)
                {
                    c["ActualizarTarjetasAcceso"] = true;
                    st.Add("Solicitudes", new JsonObject { ["Tipo"] = "TarjetasAcceso", ["FamiliaId"] = r.FamiliaId, ["Valor"] = r.Body.B("TarjetasAcceso"), ["Fecha"] = State.Now() });
                    return Req.Ok(new JsonObject { ["Mensaje"] = "Solicitud registrada", ["Estado"] = 0 });
                }
                return Req.Ok(new JsonObject { ["Mensaje"] = "Configuraciones guardadas correctamente", ["Estado"] = 1 });
            };
            api.Post("ConfigFamilia/Editar_V2_3", r => { ConfigFamilia(r); return guardarConfig(r, new[] { "MensajesGuardia", "MensajesQr", "CompartirVisitasPrincipal", "CompartirVisitasAdicional", "CompartirFavoritos", "AvisoVisitaAtrasado", "TarjetasAcceso", "Visitas" }); });
            api.Post("ConfigFamilia/EditarRegistroGuardias", r => { ConfigFamilia(r); return guardarConfig(r, new[] { "Visitas" }); });

            // Panic button.
            api.Post("botonEmergencia/emitirAlerta", r =>
            {
                var f = r.Familia;
                var a = st.Add("Alertas", new JsonObject
                {
                    ["Menssage"] = r.Body.S("Menssage"),
                    ["Ubication"] = r.Body.S("Ubication"),
                    ["FamilyName"] = f?.S("Nombre"),
                    ["Address"] = f?.S("Direccion"),
                    ["ResidenteName"] = (r.User.S("Name") + " " + r.User.S("LastName")).Trim(),
                    ["Phone"] = r.User.S("Phono"),
                    ["Color"] = "#D32F2F",
                    ["AddedDate"] = State.Now(),
                    ["Expiration"] = DateTime.Now.AddHours(1).ToString("s"),
                    ["FamiliaId"] = r.FamiliaId
                });
                var p = Notify(st, "guardias", 0, 4, "Emergencia", $"{a.S("Menssage")} {a.S("Address")}", a.S("ResidenteName"));
                p["NotifyId"] = a.L("Id");
                return Req.Ok(a);
            });
            api.Get("botonEmergencia/Alerta/{id}", r => st.Find("Alertas", r.Id("id")) is JsonObject a ? Req.Ok(a) : Req.NoContent());

            // Incidents reported by the resident; their comments newest first, as both incident pages read them.
            Func<long, IEnumerable<JsonObject>> comentarios = id => st.Where("Comentarios", c => c.L("IncidenciasId") == id).OrderByDescending(c => c.T("AddedDate")).ThenByDescending(c => c.L("Id"));
            Func<Req, JsonObject, JsonObject> incOut = (r, i) =>
            {
                var o = i.Copy();
                o["IncidenciasComentarios"] = comentarios(i.L("Id")).Select(c => (JsonNode)c.Copy()).ToJsonArray();
                return o;
            };
            api.Get("incidencias/V2_0_8", r => Req.List(st.Where("Incidencias", i => i.L("FamiliaId") == r.FamiliaId && !i.B("Borrada")).OrderByDescending(i => i.T("ModifiedDate")).Select(i => (JsonNode)incOut(r, i))));
            Func<Req, long, JsonObject> incidencia = (r, id) => st.Find("Incidencias", id) is JsonObject i && (r.User.L("Rol") == 5 || i.L("FamiliaId") == r.FamiliaId) ? i : null;
            api.Get("Incidencias/Incidencia/{id}", r => incidencia(r, r.Id("id")) is JsonObject i ? Req.Ok(incOut(r, i)) : Req.NotFound());
            api.Get("Incidencias/IncidenciaV2_0_8/{id}", r => incidencia(r, r.Id("id")) is JsonObject i ? Req.Ok(incOut(r, i)) : Req.NotFound());
            api.Get("Incidencias/Comentarios/{id}", r => incidencia(r, r.Id("id")) == null ? Req.NotFound() : Req.List(comentarios(r.Id("id"))));
            api.Post("Incidencias/NuevoIncidente", r =>
            {
                var i = new JsonObject().Set(r.Body, "Titulo", "Tipo", "Descripcion");
                i["FamiliaId"] = r.FamiliaId;
                i["UsuarioId"] = r.User.L("Id");
                i["Atendida"] = 0;
                i["ModifiedDate"] = State.Now();
                st.Add("Incidencias", i);
                Notify(st, "guardias", 0, 7, "Nueva incidencia", i.S("Titulo"), r.Familia?.S("Direccion"))["NotifyId"] = i.L("Id");
                return Req.Ok(incOut(r, i));
            });
            api.Post("Incidencias/EditarIncidente", r =>
            {
                var i = incidencia(r, r.Body.L("Id"));
                if (i == null)
                {
                    return Req.NotFound();
                }
                i.Set(r.Body, "Titulo", "Tipo", "Descripcion");
                i["ModifiedDate"] = State.Now();
                return Req.Ok(incOut(r, i));
            });
            api.Post("Incidencias/CancelarIncidente", r =>
            {
                var i = incidencia(r, r.Body.L("Id"));
                if (i == null)
                {
                    return Req.NotFound();
                }
                if (i.L("Atendida") != 1 && i.L("Atendida") != 3)
                {
                    return Req.Code(400);
                }
                i["Atendida"] = 4;
                i["ModifiedDate"] = State.Now();
                return Req.Ok(incOut(r, i));
            });
            api.Post("Incidencias/BorrarIncidente", r =>
            {
                var i = incidencia(r, r.Body.L("Id"));
                if (i == null)
                {
                    return Req.NotFound();
                }
                if (i.L("Atendida") != 0)
                {
                    return Req.Code(400);
                }
                i["Borrada"] = true;
                return Req.Ok(incOut(r, i));
            });
            api.Post("Incidencias/EstadoV2_0_8", r =>
            {
                var i = incidencia(r, r.Body.L("Id"));
                if (i == null)
                {
                    return Req.NoContent();
                }
                i["Atendida"] = r.Body.L("Atendida");
                i["ModifiedDate"] = State.Now();
                foreach (var n in (r.Body["IncidenciasComentarios"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().Where(c => c.L("Id") == 0))
                {
                    var c = new JsonObject().Set(n, "Comentario", "TipoAutor");
                    c["IncidenciasId"] = i.L("Id");
                    c["AddedDate"] = State.Now();
                    c["Enabled"] = true;
                    st.Add("Comentarios", c);
                }
                Notify(st, "residentes", i.L("FamiliaId"), 7, "Incidencia actualizada", i.S("Titulo"), "Caseta");
                return Req.Ok(incOut(r, i));
            });
            api.Post("Incidencias/GuardarComentario", r =>
            {
                var i = incidencia(r, r.Body.L("IncidenciasId"));
                if (i == null)
                {
                    return Req.NoContent();
                }
                var c = new JsonObject().Set(r.Body, "Comentario", "IncidenciasId");
                c["TipoAutor"] = r.User.L("Rol") == 5 ? 3 : 2;
                c["AddedDate"] = State.Now();
                c["ModifiedDate"] = State.Now();
                c["Enabled"] = true;
                i["ModifiedDate"] = State.Now();
                return Req.Ok(st.Add("Comentarios", c));
            });
            api.Post("Incidencias/ImagenNuevoIncidente/{id}", r =>
            {
                var i = incidencia(r, r.Id("id"));
                string name = i == null ? null : Account.Upload(r);
                if (name == null)
                {
                    return Req.NotFound();
                }
                i["Imagen"] = Account.FileUrl(r, name);
                return Req.Text(i.S("Imagen"));
            });
            api.Post("Incidencias/ImagenNuevoComentario/{id}", r =>
            {
                var c = st.Find("Comentarios", r.Id("id")) ?? st.Where("Comentarios", x => x.L("IncidenciasId") == r.Id("id")).LastOrDefault();
                string name = c == null ? null : Account.Upload(r);
                if (name == null)
                {
                    return Req.NotFound();
                }
                c["Imagen"] = Account.FileUrl(r, name);
                return Req.Text(c.S("Imagen"));
            });

            // Surveys.
            Func<Req, JsonObject, JsonObject> encuesta = (r, q) =>
            {
                var o = q.Copy();
                var votos = st.Where("Votos", v => v.L("EncuestaId") == q.L("Id"));
                var preguntas = o["Preguntas"] as JsonArray ?? new JsonArray();
                foreach (var p in preguntas.OfType<JsonObject>())
                {
                    var delPregunta = votos.Where(v => v.L("PreguntaId") == p.L("Id"));
                    p["VotosTotales"] = delPregunta.Count();
                    foreach (var a in (p["Respuestas"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
                    {
                        a["Votos"] = delPregunta.Count(v => v.L("RespuestaId") == a.L("Id"));
                        a["Seleccion"] = delPregunta.Any(v => v.L("RespuestaId") == a.L("Id") && v.L("UsuarioId") == r.User.L("Id"));
                        a["TotalEntriesPorcent"] = delPregunta.Count() == 0 ? 0 : a.D("Votos") * 100 / delPregunta.Count();
                    }
                }
                var participantes = votos.Select(v => v.L("UsuarioId")).Distinct().ToList();
                bool realizo = participantes.Contains(r.User.L("Id"));
                bool finalizado = q.B("Finalizado") || q["FechaHoraFin"] != null && q.T("FechaHoraFin") < DateTime.Now;
                o["NumeroPreguntas"] = preguntas.Count;
                o["TotalUsuarios"] = participantes.Count;
                o["TotalFamilias"] = st.All("Familias").Count();
                o["RealizoEncuesta"] = realizo;
                o["Finalizado"] = finalizado;
                o["AllowAnwer"] = !realizo && !finalizado;
                o["Status"] = finalizado ? 2 : realizo ? 1 : 0;
                return o;
            };
            api.Get("Encuestas", r => Req.List(st.Where("Encuestas", q => q["Publicar"] == null || q.B("Publicar")).Select(q => (JsonNode)encuesta(r, q))));
            api.Get("Encuestas/detalle/{id}", r => st.Find("Encuestas", r.Id("id")) is JsonObject q ? Req.Ok(encuesta(r, q)) : Req.NoContent());
            api.Post("Encuestas/Guardar", r =>
            {
                var q = st.Find("Encuestas", r.Body.L("Id"));
                if (q == null || !encuesta(r, q).B("AllowAnwer"))
                {
                    return Req.Code(400);
                }
                foreach (var p in (r.Body["Preguntas"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
                {
                    foreach (var a in (p["Respuestas"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().Where(a => a.B("Seleccion")))
                    {
                        st.Add("Votos", new JsonObject { ["EncuestaId"] = q.L("Id"), ["PreguntaId"] = p.L("Id"), ["RespuestaId"] = a.L("Id"), ["UsuarioId"] = r.User.L("Id") });
                    }
                }
                return Req.Ok(encuesta(r, q));
            });

            api.Get("reglamento/Listado", r => Req.List(st.All("Reglamentos")));
            Func<bool> camaras = () => st.Obj("ConfigsGenerales").B("PermitirCamarasResidentes");
            api.Get("Camaras/Banderas", r => !camaras() && r.User.L("Rol") != 2 ? Req.Text("No tiene permiso de entrar aqui")
                : Req.Ok(st.All("Camaras").GroupBy(c => c.L("BanderaId")).Select(g => (JsonNode)g.First().Copy()).ToJsonArray()));
            api.Get("Camaras/{id}", r => !camaras() && r.User.L("Rol") != 2 ? Req.Text("No tiene permiso de entrar aqui")
                : Req.Ok(st.Where("Camaras", c => c.L("BanderaId") == r.Id("id")).Select(c => (JsonNode)c.Copy()).ToJsonArray()));
            api.Get("tarjetasRFID", r => Req.List(st.Where("Tarjetas", t => t.L("FamiliaId") == r.FamiliaId).Select(t => (JsonNode)new JsonObject { ["RFID"] = t.S("RFID"), ["State"] = t.L("State") })));
            api.Get("tarjetasRFID/Reporte", r =>
            {
                var fams = st.All("Familias").Select(f => (JsonNode)new JsonObject
                {
                    ["FamilyName"] = f.S("Nombre"),
                    ["Members"] = st.Where("Usuarios", u => u.L("FamiliaId") == f.L("Id")).Count(),
                    ["TarjetasCount"] = st.Where("Tarjetas", t => t.L("FamiliaId") == f.L("Id")).Count()
                }).ToJsonArray();
                return Req.Ok(new JsonObject { ["FamilyCount"] = fams.Count, ["FamilyInformation"] = fams });
            });
        }
    }
}
