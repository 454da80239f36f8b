// Stands in for the app's backend: balances, charges and payments, contributions, receipts, rates and the community's income and expenses.
using System.Globalization;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http;

namespace ApiServer
{
    public static class Money
    {
        private static string Mes(int m) => Resident.Mx.DateTimeFormat.GetMonthName(m);

        // The app drops the first character of an amount before parsing it, so amounts carry one symbol.
        private static string Monto(double v) => "$" + Math.Abs(v).ToString("F2", CultureInfo.InvariantCulture);

        private static IEnumerable<JsonObject> Movs(Req r) => r.St.Where("Movimientos", m => m.L("FamiliaId") == r.FamiliaId).OrderBy(m => m.T("Fecha"));

        private static JsonObject Linea(JsonObject m) => new JsonObject
        {
            ["Descripcion"] = m.S("Descripcion"),
            ["Fecha"] = m.S("Fecha"),
            ["Monto"] = Monto(m.D("Monto")),
            ["Modifico"] = m.S("Modifico"),
            ["Tipo"] = m["Tipo"] == null ? (m.D("Monto") < 0 ? 1 : 2) : m.L("Tipo"),
            ["Activo"] = m["Activo"] == null || m.B("Activo")
        };

        private static bool Activo(JsonObject m) => m["Activo"] == null || m.B("Activo");

        private static JsonObject Aportacion(JsonObject m) => new JsonObject
        {
            ["Monto"] = Math.Abs(m.D("Monto")),
            ["Descripcion"] = m.S("Descripcion"),
            ["Principal"] = m["Principal"] == null || m.B("Principal"),
            ["Tipo"] = m.L("Tipo"),
            ["Modifico"] = m.S("Modifico"),
            ["ModifiedDate"] = m.S("Fecha"),
            ["Mes"] = m.T("Fecha").Month,
            ["MesNombre"] = Mes(m.T("Fecha").Month),
            ["Anio"] = m.T("Fecha").Year,
            ["Folio"] = m.S("Folio")
        };

        // Contribution-mode view: one entry per month with its charges and payments, split into main and additional.
        private static JsonObject Aportaciones(Req r, Func<JsonObject, bool> filtro, int anio)
        {
            var f = r.Familia;
            var movs = Movs(r).Where(Activo).ToList();
            Func<IEnumerable<JsonObject>, bool, double> total = (l, principal) => l.Where(m => (m["Principal"] == null || m.B("Principal")) == principal).Sum(m => m.D("Monto"));
            var meses = movs.Where(filtro).GroupBy(m => (m.T("Fecha").Year, m.T("Fecha").Month)).OrderByDescending(g => g.Key).Select(g =>
            {
                Func<bool, bool, JsonArray> lista = (cargo, principal) => g.Where(m => (m.D("Monto") < 0) == cargo && (m["Principal"] == null || m.B("Principal")) == principal).Select(m => (JsonNode)Aportacion(m)).ToJsonArray();
                return (JsonNode)new JsonObject
                {
                    ["Anio"] = g.Key.Year,
                    ["Mes"] = g.Key.Month,
                    ["MesNombre"] = Mes(g.Key.Month),
                    ["Total"] = total(g, true),
                    ["TotalAdicional"] = total(g, false),
                    ["Principal"] = true,
                    ["Color"] = total(g, true) < 0 ? "#D32F2F" : "#388E3C",
                    ["ListaAportacionesCargos"] = lista(true, true),
                    ["ListaAportacionesAbonos"] = lista(false, true),
                    ["ListaAportacionesCargosAdicionales"] = lista(true, false),
                    ["ListaAportacionesAbonosAdicionales"] = lista(false, false)
                };
            }).ToJsonArray();
            double t = total(movs, true), ta = total(movs, false);
            return new JsonObject
            {
                ["Direccion"] = f?.S("Direccion"),
                ["Familia"] = f?.S("Nombre"),
                ["Total"] = t,
                ["TotalAdicional"] = ta,
                ["Convenio"] = f.B("Convenio"),
                ["Activo"] = f == null || f["Habilitado"] == null || f.B("Habilitado"),
                ["NotaConvenio"] = f?.S("NotaConvenio"),
                ["MostrarNotaConvenio"] = f.B("Convenio"),
                ["AnioSeleccionado"] = anio,
                ["EstadoTotal"] = t < 0 ? "Adeudo" : t > 0 ? "Saldo a favor" : "Al corriente",
                ["ColorTotal"] = t < 0 ? "#D32F2F" : "#388E3C",
                ["EstadoTotalAdicional"] = ta < 0 ? "Adeudo adicional" : "Sin adeudo adicional",
                ["ColorTotalAdicional"] = ta < 0 ? "#F57C00" : "#388E3C",
                ["MostrarTotalAdicional"] = ta != 0,
                ["ListaCargosAbonos"] = meses,
                ["ListaAnios"] = movs.Select(m => m.T("Fecha").Year).Distinct().Select(y => (JsonNode)y).ToJsonArray()
            };
        }

        private static JsonObject Revision(JsonObject c) => c.Copy();

        public static void Map(Api api)
        {
            var st = api.St;

            api.Get("Pagos/Mes", r =>
            {
                var f = r.Familia;
                if (f == null)
                {
                    return Req.NoContent();
                }
                var movs = Movs(r).Where(Activo).ToList();
                double saldo = movs.Where(m => m["Principal"] == null || m.B("Principal")).Sum(m => m.D("Monto"));
                double adicional = movs.Where(m => m["Principal"] != null && !m.B("Principal")).Sum(m => m.D("Monto"));
                return Req.Ok(new JsonObject
                {
                    ["Saldo"] = Monto(saldo),
                    ["Familia"] = f.S("Nombre"),
                    ["Direccion"] = f.S("Direccion"),
                    ["Mes"] = Mes(DateTime.Now.Month) + " " + DateTime.Now.Year,
                    ["Convenio"] = f.B("Convenio") ? f.S("NotaConvenio") ?? "Convenio de pago vigente" : "",
                    ["EsSaldoAFavor"] = saldo > 0,
                    ["SaldoAdicional"] = Monto(adicional),
                    ["TipoSaldo"] = saldo == 0 ? 0 : saldo > 0 ? 1 : 2,
                    ["EstadoSaldoAdicional"] = adicional == 0 ? 0 : adicional > 0 ? 1 : 2
                });
            });
            api.Get("Pagos/CurrentMonth", r => Req.List(Movs(r).Where(m => Resident.InPeriod(m.T("Fecha"), 1)).Select(m => (JsonNode)Linea(m))));
            api.Get("Pagos/Meses_V2_0_8", r => Req.List(Movs(r).GroupBy(m => m.T("Fecha").Year * 100 + m.T("Fecha").Month).OrderByDescending(g => g.Key).Select(g =>
            {
                double s = g.Where(Activo).Sum(m => m.D("Monto"));
                return (JsonNode)new JsonObject { ["Id"] = g.Key, ["Mes"] = Mes(g.Key % 100) + " " + g.Key / 100, ["Saldo"] = Monto(s), ["Tipo"] = s == 0 ? 0 : s > 0 ? 1 : 2 };
            })));
            api.Get("Pagos/Mes/Detalles/{id}", r => Req.List(Movs(r).Where(m => m.T("Fecha").Year * 100 + m.T("Fecha").Month == r.Id("id")).Select(m => (JsonNode)Linea(m))));

            api.Get("V2/Aportaciones", r => r.Familia == null ? Req.NoContent() : Req.Ok(Aportaciones(r, m => m.T("Fecha").Year == DateTime.Now.Year, DateTime.Now.Year)));
            api.Get("V2/Aportaciones/Detalles", r => r.Familia == null ? Req.NoContent() : Req.Ok(Aportaciones(r, m => true, DateTime.Now.Year)));
            api.Get("V2/Aportaciones/Historial/{anio}", r => r.Familia == null ? Req.NoContent() : Req.Ok(Aportaciones(r, m => m.T("Fecha").Year == r.Id("anio"), (int)r.Id("anio"))));

            api.Get("V2/comprobantes-aportaciones", r => Req.List(st.Where("ComprobantesAportaciones", c => c.L("FamiliaId") == r.FamiliaId).OrderByDescending(c => c.T("AddedDate")).Select(c => (JsonNode)Revision(c)), false));
            api.Delete("V2/comprobantes-aportaciones/{folio}", r =>
            {
                var c = st.Where("ComprobantesAportaciones", x => x.L("FamiliaId") == r.FamiliaId && x.S("Folio") == r["folio"]).FirstOrDefault();
                if (c == null)
                {
                    return Req.NoContent();
                }
                if (c.B("Revisado"))
                {
                    return Req.Ok(new JsonObject { ["ErrorCode"] = 1, ["Message"] = "El comprobante ya fue revisado" });
                }
                st.Remove("ComprobantesAportaciones", c);
                return Req.Ok(new JsonObject { ["ErrorCode"] = 0, ["Message"] = "Comprobante eliminado" });
            });
            api.Get("V2/comprobantes-aportaciones/debit-list", r =>
            {
                var cfg = st.Obj("ConfigsGenerales");
                var pendientes = Movs(r).Where(m => Activo(m) && m.D("Monto") < 0).GroupBy(m => (m.T("Fecha").Year, m.T("Fecha").Month, m["Principal"] == null || m.B("Principal")))
                    .Select(g => (g, saldo: g.Sum(m => m.D("Monto")))).ToList();
                var abonado = Movs(r).Where(m => Activo(m) && m.D("Monto") > 0).Sum(m => m.D("Monto"));
                var lista = new JsonArray();
                foreach (var (g, saldo) in pendientes)
                {
                    double debe = -saldo;
                    double cubre = Math.Min(abonado, debe);
                    abonado -= cubre;
                    if (debe - cubre <= 0)
                    {
                        continue;
                    }
                    lista.Add(new JsonObject
                    {
                        ["Mes"] = g.Key.Month,
                        ["MesNombre"] = Mes(g.Key.Month),
                        ["Anio"] = g.Key.Year,
                        ["Cantidad"] = debe - cubre,
                        ["Principal"] = g.Key.Item3,
                        ["Descripcion"] = string.Join(", ", g.Select(m => m.S("Descripcion"))),
                        ["DeadlineDate"] = new DateTime(g.Key.Year, g.Key.Month, 1).AddMonths(1).AddDays(-1).ToString("s"),
                        ["EsCargo"] = true,
                        ["EsMensualidad"] = g.Key.Item3,
                        ["CargosAportacionId"] = g.First().L("Id"),
                        ["FamiliaId"] = r.FamiliaId,
                        ["Familia"] = r.Familia?.S("Nombre"),
                        ["Direccion"] = r.Familia?.S("Direccion"),
                        ["Select"] = true,
                        ["CanEdit"] = false
                    });
                }
                double cuota = cfg["CuotaMensual"] == null ? 0 : cfg.D("CuotaMensual");
                double anual = cfg["CuotaMensualAnualidad"] == null ? 0 : cfg.D("CuotaMensualAnualidad");
                return Req.Ok(new JsonObject
                {
                    ["AdvancedPaymentCofig"] = new JsonObject
                    {
                        ["DeadLineDate"] = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(1).AddDays(-1).ToString("s"),
                        ["CurrentDate"] = State.Now(),
                        ["AllowAdvancedPayments"] = cuota > 0,
                        ["AllowAnnualDiscount"] = anual > 0,
                        ["AllowAnnualAnyMounthPayment"] = false,
                        ["MaxMonthsToAllowAdvancedPay"] = cuota > 0 ? 12 : 0,
                        ["MonthDebit"] = cuota,
                        ["AnnualDebit"] = anual > 0 ? anual : cuota,
                        ["PaymentType"] = 0
                    },
                    ["ListaAportacionesMeses"] = lista
                });
            });
            Func<Req, IResult> imagen = r =>
            {
                string name = Account.Upload(r);
                return name == null ? Req.Code(400) : Req.Text(name);
            };
            api.Post("V2/comprobantes-aportaciones/image", imagen);
            api.Post("ComprobantesAportaciones/ImagenComprobante", imagen);
            api.Post("V2/comprobantes-aportaciones", r =>
            {
                var body = r.Body is JsonValue v && v.GetValueKind() == System.Text.Json.JsonValueKind.String ? JsonNode.Parse(v.GetValue<string>()) : r.Body;
                var items = (body as JsonArray)?.OfType<JsonObject>().ToList();
                if (items == null || items.Count == 0)
                {
                    return Req.Text("Error: sin conceptos", 400);
                }
                var f = r.Familia;
                var c = new JsonObject
                {
                    ["FamiliaId"] = r.FamiliaId,
                    ["Familia"] = f?.S("Nombre"),
                    ["Direccion"] = f?.S("Direccion"),
                    ["Total"] = items.Sum(i => i.D("Cantidad")),
                    ["Revisado"] = false,
                    ["Estado"] = 0,
                    ["Nota"] = items[0].S("Nota"),
                    ["Imagen"] = items[0].S("Imagen"),
                    ["Modifico"] = r.User.S("Usuario"),
                    ["CrearCargo"] = items.Any(i => i.B("CrearCargo")),
                    ["AddedDate"] = State.Now(),
                    ["RevisionItemComprobantes"] = items.Select(i => (JsonNode)new JsonObject
                    {
                        ["Descripcion"] = i.S("Descripcion"),
                        ["Cantidad"] = i.D("Cantidad"),
                        ["Principal"] = i.B("Principal"),
                        ["Mes"] = i.L("Mes"),
                        ["MesNombre"] = i.L("Mes") > 0 ? Mes((int)i.L("Mes")) : "",
                        ["Anio"] = i.L("Anio"),
                        ["Tipo"] = i.L("TipoCargo"),
                        ["AddedDate"] = State.Now()
                    }).ToJsonArray()
                };
                st.Add("ComprobantesAportaciones", c);
                c["Folio"] = "CA-" + c.L("Id").ToString("D5");
                return Req.Text("Correcto: " + c.S("Folio"));
            });

            // Payment receipts (classic mode).
            api.Get("comprobantePago/MesActual", r => Req.List(st.Where("Comprobantes", b => b.L("FamiliaId") == r.FamiliaId && Resident.InPeriod(b.T("Fecha"), 1)).OrderByDescending(b => b.T("Fecha"))));
            api.Get("comprobantePago/Incidencia/{id}", r => st.Find("Comprobantes", r.Id("id")) is JsonObject b && b.L("FamiliaId") == r.FamiliaId ? Req.Ok(b) : Req.NotFound());
            api.Post("comprobantePago/ImagenComprobante", r =>
            {
                string name = Account.Upload(r);
                return name == null ? Req.Code(400) : Req.Text(Account.FileUrl(r, name));
            });
            Func<Req, JsonNode, JsonObject> crearBill = (r, b) =>
            {
                var bill = new JsonObject().Set(b, "Descripcion", "Cantidad", "Nota", "RutaFoto", "Conceptos", "Principal", "CrearCargo");
                bill["FamiliaId"] = r.FamiliaId;
                bill["Estado"] = 0;
                bill["Fecha"] = State.Now();
                st.Add("Comprobantes", bill);
                bill["Folio"] = "CP-" + bill.L("Id").ToString("D5");
                return bill;
            };
            api.Post("comprobantePago/Crear", r => r.Body.D("Cantidad") <= 0 ? Req.Code(400) : Req.Ok(crearBill(r, r.Body)));
            api.Post("comprobantePago/CrearComprobantes", r =>
            {
                // One receipt for several concepts: every concept carries the first one's folio.
                var bills = r.Body.AsArray().OfType<JsonObject>().Select(b => crearBill(r, b)).ToList();
                bills.ForEach(b => b["Folio"] = bills[0].S("Folio"));
                return Req.Ok(bills.Select(b => (JsonNode)b).ToJsonArray());
            });

            api.Get("Tarifas", r => Req.List(st.All("Tarifas")));
            api.Get("cuentaPago", r => st.Root["CuentaPago"] is JsonObject c ? Req.Ok(c) : Req.NoContent());

            // The community's income and expenses.
            Func<string, long, IEnumerable<JsonObject>> mov = (tipo, periodo) => st.Where("IngresosEgresos", x => x.S("Tipo") == tipo && Resident.InPeriod(x.T("Fecha"), periodo));
            api.Get("ingresosEgresos/cantidades/{periodo}", r =>
            {
                if (!st.Obj("ConfigsGenerales").B("IngresosEgresosResidente"))
                {
                    return Req.Code(403);
                }
                long p = r.Id("periodo");
                Func<double, string> fmt = v => v.ToString("C2", Resident.Mx);
                double im = mov("Ingreso", 1).Sum(x => x.D("Cantidad")), em = mov("Egreso", 1).Sum(x => x.D("Cantidad"));
                double ip = mov("Ingreso", p).Sum(x => x.D("Cantidad")), ep = mov("Egreso", p).Sum(x => x.D("Cantidad"));
                return Req.Ok(new JsonObject { ["TotalMesIngresos"] = fmt(im), ["TotalMesEgresos"] = fmt(em), ["UtilidadMes"] = fmt(im - em), ["TotalIngresos"] = fmt(ip), ["TotalEgresos"] = fmt(ep), ["Utilidad"] = fmt(ip - ep) });
            });
            Func<string, Func<Req, IResult>> detalles = tipo => r => !st.Obj("ConfigsGenerales").B("IngresosEgresosResidente") ? Req.Code(403)
                : Req.Ok(mov(tipo, r.Id("periodo")).OrderByDescending(x => x.T("Fecha")).Select(x => (JsonNode)new JsonObject
                {
                    ["Descripcion"] = x.S("Descripcion"),
                    ["Cantidad"] = x.D("Cantidad").ToString("C2", Resident.Mx),
                    ["CantidadDouble"] = x.D("Cantidad"),
                    ["Fecha"] = x.S("Fecha"),
                    ["Categoria"] = x.S("Categoria"),
                    ["Imagen"] = x.S("Imagen"),
                    ["NumeroCheque"] = x.S("NumeroCheque"),
                    ["NumeroFactura"] = x.S("NumeroFactura")
                }).ToJsonArray());
            api.Get("ingresosEgresos/ingresos/{periodo}", detalles("Ingreso"));
            api.Get("ingresosEgresos/egresos/{periodo}", detalles("Egreso"));
            api.Get("IngresosEgresosAportaciones/Index", r =>
            {
                if (!st.Obj("ConfigsGenerales").B("IngresosEgresosResidente"))
                {
                    return Req.Code(403);
                }
                if (!st.All("IngresosEgresos").Any())
                {
                    return Req.NoContent();
                }
                Func<string, long, double> sum = (t, p) => mov(t, p).Sum(x => x.D("Cantidad"));
                Func<string, JsonArray> lista = t => mov(t, 3).OrderByDescending(x => x.T("Fecha")).Select(x =>
                {
                    var o = x.Without("Tipo");
                    o["Mes"] = x.T("Fecha").Month;
                    o["Anio"] = x.T("Fecha").Year;
                    return (JsonNode)o;
                }).ToJsonArray();
                return Req.Ok(new JsonObject
                {
                    ["IngresosTotales"] = sum("Ingreso", 3),
                    ["EgresosTotales"] = sum("Egreso", 3),
                    ["IngresosAnio"] = sum("Ingreso", 2),
                    ["EgresosAnio"] = sum("Egreso", 2),
                    ["IngresosMes"] = sum("Ingreso", 1),
                    ["EgresosMes"] = sum("Egreso", 1),
                    ["IngresosFiltro"] = sum("Ingreso", 3),
                    ["EgresosFiltro"] = sum("Egreso", 3),
                    ["ListaIngresos"] = lista("Ingreso"),
                    ["ListaEgresos"] = lista("Egreso")
                });
            });
        }
    }
}
