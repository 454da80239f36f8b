// Stands in for the app's backend: the guard booth (visit records, QR checks, gate commands, notices, rounds, alerts).
using System.Globalization;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http;

namespace ApiServer
{
    public static class Guard
    {
        private static JsonObject Visita(Req r, string hash) => Rfid(r.St.All("Visitas").FirstOrDefault(v => v.S("Hash") == hash));

        // An invitation's panel code: the booth's records of its uses carry it.
        private static JsonObject Rfid(JsonObject v)
        {
            if (v != null && v["RFID"] == null)
            {
                v["RFID"] = State.Sha256(Guid.NewGuid().ToString()).Substring(0, 8);
            }
            return v;
        }

        private static JsonObject Registro(Req r, JsonObject v)
        {
            var o = v.Copy();
            var f = r.St.Find("Familias", v.L("FamiliaId"));
            o["Direccion"] = f?.S("Direccion");
            o["Calle"] = f?.S("Calle");
            o["ApellidosFamilia"] = f?.S("Nombre");
            o["FamiliaMorosa"] = f != null && !Resident.AlCorriente(r.St, f);
            return o;
        }

        public static void Map(Api api)
        {
            var st = api.St;

            api.Get("RegistroVisita", r =>
            {
                var hoy = st.Where("Registros", x => x.T("Fecha").Date == DateTime.Today).OrderByDescending(x => x.T("Fecha")).Select(x => (JsonNode)Registro(r, x)).ToJsonArray();
                var qr = st.Where("Visitas", v => v.L("EstadoCancelar") == 0 && v.T("Fecha").Date <= DateTime.Today && v.T("FechaCaducidad") >= DateTime.Now).Select(v => (JsonNode)Resident.VisitOut(r, v)).ToJsonArray();
                var accesos = st.All("Accesos").Select(a => (JsonNode)a.Without("EnLinea")).ToJsonArray();
                if (hoy.Count == 0 && qr.Count == 0 && accesos.Count == 0)
                {
                    return Req.NoContent();
                }
                return Req.Ok(new JsonObject { ["GuardVisitRecord"] = hoy, ["VisitQR"] = qr, ["Access"] = accesos });
            });
            api.Get("RegistroVisita/Bitacora", r => Req.List(st.All("Registros").OrderByDescending(x => x.T("Fecha")).Select(x => (JsonNode)Registro(r, x))));
            api.Get("RegistroVisita/RegistrosResidente/{periodo}/{tipo}", r =>
            {
                if (Resident.ConfigFamilia(r)["Visitas"]?.GetValue<bool>() == false)
                {
                    return Req.NoContent();
                }
                return Req.List(st.Where("Registros", x => x.L("FamiliaId") == r.FamiliaId && Resident.InPeriod(x.T("Fecha"), r.Id("periodo")) && (r.Id("tipo") == 0 || x.L("TipoVisita") == r.Id("tipo")))
                    .OrderByDescending(x => x.T("Fecha")).Select(x => (JsonNode)Registro(r, x)));
            });
            api.Post("RegistroVisita/GuardarAppVersion", r =>
            {
                r.User["AppVersion"] = r.Http.Request.Headers["AppVersion"].ToString();
                return Req.Ok(new JsonObject { ["AppVersion"] = r.User.S("AppVersion") });
            });

            api.Post("RegistroVisita/RegistroV_2_0_7", r =>
            {
                var b = r.Body;
                JsonObject inv = b.L("VisitasProgramadasId") == 0 ? null : st.Find("Visitas", b.L("VisitasProgramadasId"));
                int es = (int)b.L("EntradaSalida");
                if (inv != null)
                {
                    if (inv.L("EstadoCancelar") != 0 || inv.T("FechaCaducidad") < DateTime.Now)
                    {
                        return Req.Ok(new JsonObject { ["Error"] = new JsonObject { ["ErrorCode"] = 1, ["Message"] = "La invitación ya no es válida" } });
                    }
                    string campo = es == 2 ? "SalidasRestantes" : "EntradasRestantes";
                    if (inv.L(campo) <= 0)
                    {
                        return Req.Ok(new JsonObject { ["Error"] = new JsonObject { ["ErrorCode"] = 1, ["Message"] = "La invitación ya fue utilizada" } });
                    }
                    inv[campo] = inv.L(campo) - 1;
                    inv[es == 2 ? "UsoSalida" : "UsoEntrada"] = inv.L(campo) == 0;
                    inv[es == 2 ? "FechaSalida" : "FechaEntrada"] = State.Now();
                }
                else if (b.L("FamiliaId") == 0 || st.Find("Familias", b.L("FamiliaId")) == null)
                {
                    return Req.Ok(new JsonObject { ["Error"] = new JsonObject { ["ErrorCode"] = 1, ["Message"] = "Por favor seleccione una familia" } });
                }
                var x = new JsonObject().Set(b, "Name", "Placas", "Description", "Empresa", "Vehiculo", "Color", "FamiliaId", "ResidenteId", "VisitasProgramadasId", "TipoRegistro", "TipoVisita", "TipoIdentificacion", "Identificacion", "EntradaSalida", "ImagenIdentificacion", "ImagenPlacas");
                if (inv != null)
                {
                    x["FamiliaId"] = inv.L("FamiliaId");
                    x["ResidenteId"] = inv.L("ResidenteId");
                }
                x["Fecha"] = State.Now();
                x[es == 2 ? "FechaSalida" : "FechaEntrada"] = State.Now();
                x["RFID"] = inv?.S("RFID") ?? State.Sha256(Guid.NewGuid().ToString()).Substring(0, 8);
                x["Guardia"] = r.User.S("Usuario");
                st.Add("Registros", x);
                var res = Registro(r, x);
                res["Error"] = new JsonObject { ["ErrorCode"] = 0, ["Message"] = "" };
                return Req.Ok(res);
            });
            api.Post("RegistroVisita/EditarESV_2_0_7", r =>
            {
                var x = st.Find("Registros", r.Body.L("Id"));
                if (x == null)
                {
                    return Req.Ok(new JsonObject { ["Error"] = new JsonObject { ["ErrorCode"] = 1, ["Message"] = "No se encontró el registro" } });
                }
                if (x.L("EntradaSalida") == 2)
                {
                    return Req.Ok(new JsonObject { ["Error"] = new JsonObject { ["ErrorCode"] = 1, ["Message"] = "Esta visita ya registró su salida" } });
                }
                x["EntradaSalida"] = r.Body.L("EntradaSalida");
                if (x.L("EntradaSalida") == 2)
                {
                    x["FechaSalida"] = State.Now();
                }
                var res = Registro(r, x);
                res["Error"] = new JsonObject { ["ErrorCode"] = 0, ["Message"] = "" };
                return Req.Ok(res);
            });
            Func<Req, IResult> foto = r =>
            {
                string name = Account.Upload(r);
                return name == null ? Req.Code(400) : Req.Text(name);
            };
            api.Post("RegistroVisita/RegistroFotoID", foto);
            api.Post("RegistroVisita/RegistroFotoPlaca", foto);

            api.Get("visitasProgramadas/DiaEnCurso", r => Req.List(st.Where("Visitas", v => v.L("EstadoCancelar") == 0 && v.T("Fecha").Date <= DateTime.Today && v.T("FechaCaducidad") >= DateTime.Now)
                .Select(v => (JsonNode)Resident.VisitOut(r, Rfid(v)))));
            api.Get("visitasProgramadas/hash/{hash}", r => Visita(r, r["hash"]) is JsonObject v ? Req.Ok(Resident.VisitOut(r, v)) : Req.NotFound());
            api.Get("visitasProgramadas/hashV3_0_0/{hash}", r =>
            {
                var v = Visita(r, r["hash"]);
                if (v == null)
                {
                    return Req.NotFound();
                }
                var f = st.Find("Familias", v.L("FamiliaId"));
                if (f != null && !Resident.AlCorriente(st, f) && !st.Obj("ConfigsGenerales").B("AbrirVisitasDeResidentesConAdeudo"))
                {
                    return Req.Ok(new JsonObject { ["Error"] = true, ["Message"] = "El residente tiene adeudo; la visita debe ser autorizada por administración" });
                }
                return Req.Ok(new JsonObject { ["Error"] = false, ["Message"] = "", ["Data"] = Resident.VisitOut(r, v) });
            });

            api.Get("NotificacionesGuardia/Residentes", r => Req.List(st.Where("Usuarios", u => u.L("Rol") == 3 || u.L("Rol") == 4).Select(u =>
            {
                var f = st.Find("Familias", u.L("FamiliaId"));
                bool visitas = (f?["ConfigFamilia"] as JsonObject)?["Visitas"]?.GetValue<bool>() != false;
                return (JsonNode)new JsonObject
                {
                    ["Id"] = u.L("Id"),
                    ["FamilyId"] = u.L("FamiliaId"),
                    ["Name"] = (u.S("Name") + " " + u.S("LastName")).Trim(),
                    ["Address"] = f?.S("Direccion"),
                    ["UserID"] = u.S("Usuario"),
                    ["Habilitado"] = Resident.AlCorriente(st, f),
                    ["IsNumberRegistered"] = !string.IsNullOrEmpty(u.S("Phono")),
                    ["FamiliaHabilitada"] = f == null || f["Habilitado"] == null || f.B("Habilitado"),
                    ["FamilyVisitEnabled"] = visitas,
                    ["ClienteId"] = st.Obj("Comunidad").L("ClienteId")
                };
            })));
            api.Post("NotificacionesGuardia/AvisoCaseta", r =>
            {
                var f = st.Find("Familias", r.Body.L("FamiliaId"));
                if (f == null)
                {
                    return Req.NotFound();
                }
                Resident.Notify(st, "residentes", f.L("Id"), 3, "Aviso de caseta", r.Body.S("Mensaje"), "Caseta");
                return Req.Ok(r.Body);
            });
            api.Get("RegistroVisita/AvisoBasura", r =>
            {
                Resident.Notify(st, "residentes", 0, 3, "Aviso de caseta", "¡La basura ha llegado!", "Caseta");
                return Req.Ok(new JsonObject { ["ErrorCode"] = 1, ["Message"] = "Mensaje enviado" });
            });
            api.Get("NotificacionesGuardia/AvisosGenerales/{code}", r =>
            {
                var list = st.All("AvisosGenerales").Select(a => (JsonNode)a.Copy()).ToJsonArray();
                if (list.Count == 0)
                {
                    return Req.NoContent();
                }
                return Req.Ok(new JsonObject { ["GeneralNotifications"] = list, ["DeviceState"] = Resident.DeviceState(r, r["code"]) });
            });
            api.Get("NotificacionesGuardia/EnviarAvisoGeneral/{id}", r =>
            {
                var a = st.Find("AvisosGenerales", r.Id("id"));
                if (a == null)
                {
                    return Req.Ok(new JsonObject { ["ErrorCode"] = 2, ["Message"] = "No se encontró el aviso" });
                }
                var n = st.All("NotificacionesGenerales").FirstOrDefault(x => x.S("Nombre") == a.S("Nombre"));
                var off = (n?["FamiliasDesactivadas"] as JsonArray)?.Select(x => x.GetValue<long>()).ToList() ?? new List<long>();
                foreach (var f in st.All("Familias").Where(f => !off.Contains(f.L("Id"))))
                {
                    Resident.Notify(st, "residentes", f.L("Id"), 3, a.S("Asunto") ?? a.S("Nombre"), a.S("Mensaje"), "Caseta");
                }
                return Req.Ok(new JsonObject { ["ErrorCode"] = 1, ["Message"] = "Mensaje enviado" });
            });
            api.Get("NotificacionesGuardia/{fecha}", r =>
            {
                DateTime.TryParse(r["fecha"], CultureInfo.InvariantCulture, DateTimeStyles.None, out var d);
                return Req.List(Resident.PostsFor(r, "guardias").Where(p => p.T("When") >= d));
            });

            api.Get("Guardia", r => Req.Ok(new JsonObject
            {
                ["Id"] = r.User.L("Id"),
                ["Nombre"] = r.User.S("Name"),
                ["Apellidos"] = r.User.S("LastName"),
                ["Telefono"] = r.User.S("Phono"),
                ["Turno"] = r.User.S("Turno"),
                ["Empresa"] = r.User.S("Empresa"),
                ["UserName"] = r.User.S("Usuario")
            }));

            api.Post("botonEmergencia/EmitirAlertaGuardia", r =>
            {
                var a = st.Add("Alertas", new JsonObject
                {
                    ["Menssage"] = r.Body.S("Menssage"),
                    ["Ubication"] = r.Body.S("Ubication"),
                    ["ResidenteName"] = (r.User.S("Name") + " " + r.User.S("LastName")).Trim(),
                    ["Phone"] = r.User.S("Phono"),
                    ["Color"] = "#D32F2F",
                    ["AddedDate"] = State.Now(),
                    ["Expiration"] = DateTime.Now.AddHours(1).ToString("s")
                });
                var p = Resident.Notify(st, "residentes", 0, 11, "Emergencia", a.S("Menssage"), "Caseta");
                p["NotifyId"] = a.L("Id");
                return Req.Ok(a);
            });

            Func<JsonObject, string, bool> enLinea = (a, _) => a["EnLinea"] == null || a.B("EnLinea");
            api.Post("PanelAccesos/AbrirPuerta", r =>
            {
                var a = st.All("Accesos").FirstOrDefault(x => x.S("Identificador") == r.Body.S("Identificador"));
                if (a == null)
                {
                    return Req.NotFound();
                }
                bool ok = enLinea(a, null);
                if (ok)
                {
                    var x = st.All("Registros").LastOrDefault(v => v.S("RFID") == r.Body.S("Rfid"));
                    st.Record("AbrirPuerta", new JsonObject { ["Identificador"] = a.S("Identificador"), ["Puerta"] = r.Body.S("Puerta"), ["Rfid"] = r.Body.S("Rfid"), ["FamiliaId"] = x?.L("FamiliaId") ?? 0 }, r.User);
                }
                return Req.Ok(new JsonObject { ["Identificador"] = a.S("Identificador"), ["Puerta"] = r.Body.S("Puerta"), ["Rfid"] = r.Body.S("Rfid"), ["Bandera"] = !ok, ["AperturaRemota"] = r.Body.B("AperturaRemota") });
            });
            api.Post("PanelAccesos/Monitoreo", r =>
            {
                var x = st.All("Registros").LastOrDefault(v => v.S("RFID") == r.Body.S("Rfid"));
                if (x == null)
                {
                    return Req.NotFound();
                }
                st.Record("Monitoreo", new JsonObject { ["Identificador"] = r.Body.S("Identificador"), ["Puerta"] = r.Body.S("Puerta"), ["Rfid"] = r.Body.S("Rfid"), ["FamiliaId"] = x.L("FamiliaId") }, r.User);
                var f = st.Find("Familias", x.L("FamiliaId"));
                if ((f?["ConfigFamilia"] as JsonObject)?["MensajesGuardia"]?.GetValue<bool>() != false)
                {
                    Resident.Notify(st, "residentes", x.L("FamiliaId"), 10, "Su visita ha llegado", $"{x.S("Name")} {(x.L("EntradaSalida") == 2 ? "salió" : "está en caseta")}", "Caseta");
                }
                return Req.Ok(r.Body);
            });

            // Patrol rounds.
            api.Get("Rondas", r => Req.List(st.Where("Rondas", x => x["Enabled"] == null || x.B("Enabled"))));
            api.Get("Rondas/Puntos/{id}", r => st.Find("Rondas", r.Id("id")) is JsonObject x ? Req.Ok(x) : Req.NoContent());
            api.Post("Rondas/GuardarHistorial", r =>
            {
                var ronda = st.Find("Rondas", r.Body.L("RondaId"));
                if (ronda == null)
                {
                    return Req.NotFound();
                }
                var h = new JsonObject().Set(r.Body, "DistanciaRecorrida", "FechaInicio", "FechaFin", "Puntos", "TotalPuntos", "Estado", "RondaId", "RondaHorarioId");
                h["Nombre"] = ronda.S("Nombre");
                h["NombreGuardia"] = (r.User.S("Name") + " " + r.User.S("LastName")).Trim();
                h["GuardiaId"] = r.User.L("Id");
                return Req.Ok(st.Add("HistorialRondas", h));
            });
            api.Post("Rondas/ImagenRecorrido/{id}", r =>
            {
                var h = st.Find("HistorialRondas", r.Id("id"));
                string name = h == null ? null : Account.Upload(r);
                if (name == null)
                {
                    return Req.NotFound();
                }
                h["ImagenRecorrido"] = Account.FileUrl(r, name);
                return Req.Text(h.S("ImagenRecorrido"));
            });
            api.Get("Rondas/Historial/{code}", r =>
            {
                var list = st.Where("HistorialRondas", h => h.L("GuardiaId") == r.User.L("Id")).OrderByDescending(h => h.T("FechaInicio")).Select(h => (JsonNode)h.Copy()).ToJsonArray();
                if (list.Count == 0)
                {
                    return Req.NoContent();
                }
                return Req.Ok(new JsonObject { ["rondaHistory"] = list, ["DeviceState"] = Resident.DeviceState(r, r["code"]) });
            });
        }
    }
}
