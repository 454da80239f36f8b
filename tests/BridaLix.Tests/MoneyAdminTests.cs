using System.Text.Json.Nodes;
using SkiaSharp;
using Xunit;

namespace BridaLix.Tests
{
    /// <summary>
    /// The money (M) and admin (A) jobs, run from the app's start against the backend stand-in.
    /// </summary>
    [Collection("Phone")]
    public class MoneyAdminTests
    {
        // One home with a resident and a supervisor; configs = extra community settings, extra = extra collections.
        private static string Seed(string configs = "", string extra = "") => @"{
            'Comunidad': { 'Nombre': 'Los Pinos', 'ClienteId': 1 },
            'ConfigsGenerales': { 'IngresosEgresosResidente': true, 'TomarEnCuentaCargosAnteriores': true" + configs + @" },
            'Usuarios': [ { 'Id': 1, 'Usuario': 'residente', 'Password': 'clave123', 'Rol': 3, 'FamiliaId': 1, 'IsMain': true, 'UserData': true, 'Name': 'Ana' },
                { 'Id': 4, 'Usuario': 'supervisor', 'Password': 'super123', 'Rol': 2, 'Name': 'Marta' } ],
            'Familias': [ { 'Id': 1, 'Nombre': 'García', 'Direccion': 'Pinos 12', 'Habilitado': true, 'PasswordTeclado': '4821' } ]" + extra + "}";

        /// <summary>
        /// Four movements for home 1. November's 850 charge is cancelled out by an 850 payment on
        /// the same date, while December's 850 charge and the non-principal 150 extra card stay
        /// unpaid, so the open debt is 850 + 150 = 1,000. The tests treat 'hoy-40' as 40 days back,
        /// which always falls in an earlier month than 'hoy'.
        /// </summary>
        private const string Movimientos = @",
            'Movimientos': [
                { 'Id': 1, 'FamiliaId': 1, 'Descripcion': 'Cuota de noviembre', 'Fecha': 'hoy-40', 'Monto': -850, 'Tipo': 1 },
                { 'Id': 2, 'FamiliaId': 1, 'Descripcion': 'Pago en banco', 'Fecha': 'hoy-40', 'Monto': 850, 'Tipo': 2 },
                { 'Id': 3, 'FamiliaId': 1, 'Descripcion': 'Cuota de diciembre', 'Fecha': 'hoy', 'Monto': -850, 'Tipo': 1 },
                { 'Id': 4, 'FamiliaId': 1, 'Descripcion': 'Tarjeta extra', 'Fecha': 'hoy', 'Monto': -150, 'Tipo': 1, 'Principal': false } ]";

        /// <summary>
        /// Writes a 900 by 600 solid light-blue JPEG at quality 80 to a uniquely named temp file
        /// and returns its path, so the photo picker gets a real image file to hand to the app.
        /// </summary>
        private static string Jpeg()
        {
            string path = Path.Combine(Path.GetTempPath(), "money-" + Guid.NewGuid().ToString("N") + ".jpg");
            using var bmp = new SKBitmap(900, 600);
            using (var canvas = new SKCanvas(bmp))
            {
                canvas.Clear(SKColors.LightBlue);
            }
            using var data = bmp.Encode(SKEncodedImageFormat.Jpeg, 80);
            File.WriteAllBytes(path, data.ToArray());
            return path;
        }

        /// <summary>
        /// Starts a run with the given seed fragments, signs the resident in (accepting the terms
        /// on a first login) and opens menuItem from the Opciones menu. The caller owns the
        /// returned run and must dispose it.
        /// </summary>
        private static AppRun Resident(string configs, string extra, string menuItem)
        {
            var run = AppRun.Start(Seed(configs, extra));
            run.SignIn("residente", "clave123");
            run.Phone.Tap("Opciones");
            run.Phone.Tap(menuItem);
            return run;
        }

        [Fact]
        public void M1_Balance()
        {
            // The regular balance page lists the two unpaid amounts, 850 and 150, along with the
            // home's address from the Familias seed.
            using var run = Resident("", Movimientos, "Pagos");
            string screen = run.Phone.Screen();
            Assert.Contains("== Pagos ==", screen);
            Assert.Contains("Adeudo total", screen);
            Assert.Contains("850.00", screen);
            Assert.Contains("150.00", screen);
            Assert.Contains("Pinos 12", screen);
        }

        [Fact]
        public void M2_CurrentMonthLines()
        {
            using var run = Resident("", Movimientos, "Pagos");
            // Details cover only the current month: December's charge dated 'hoy' appears, and
            // November's charge from 40 days back does not.
            string screen = Tap(run, "Ver detalles");
            Assert.Contains("Cuota de diciembre", screen);
            Assert.DoesNotContain("Cuota de noviembre", screen);
        }

        [Fact]
        public void M3_HistoryByMonth()
        {
            using var run = Resident("", Movimientos, "Pagos");
            // History lists month labels in the format Mes produces, so the current month is on
            // the list. Opening the label for 40 days back shows November's charge and its
            // payment, without December's charge.
            string mes = Mes(DateTime.Now);
            string screen = Tap(run, "Ver historial");
            Assert.Contains(mes, screen);
            screen = Tap(run, Mes(DateTime.Now.AddDays(-40)));
            Assert.Contains("Cuota de noviembre", screen);
            Assert.Contains("Pago en banco", screen);
            Assert.DoesNotContain("Cuota de diciembre", screen);
        }

        /// <summary>
        /// Turns on contribution mode with a monthly fee of 850 and allows basic-mode receipts. It
        /// is spliced into ConfigsGenerales, hence the leading comma.
        /// </summary>
        private const string Aportacion = ", 'ActivarModoAportacion': true, 'PermitirModoBasicoComprobantes': true, 'CuotaMensual': 850";

        /// <summary>
        /// Two contribution receipts for home 1. CA-00001 is unreviewed (Estado 0) and carries one
        /// October item of 850. CA-00002 is reviewed and rejected (Estado 2) with a rejection note.
        /// The two therefore belong on different tabs.
        /// </summary>
        private const string Pendiente = @",
            'ComprobantesAportaciones': [ { 'Id': 1, 'FamiliaId': 1, 'Folio': 'CA-00001', 'Total': 850, 'Revisado': false, 'Estado': 0, 'Nota': 'Transferencia', 'AddedDate': 'hoy-1',
                    'RevisionItemComprobantes': [ { 'Descripcion': 'Cuota de octubre', 'Cantidad': 850, 'Principal': true, 'Mes': 10, 'Anio': 2026 } ] },
                { 'Id': 2, 'FamiliaId': 1, 'Folio': 'CA-00002', 'Total': 500, 'Revisado': true, 'Estado': 2, 'Nota': 'Efectivo', 'NotaRechazo': 'Imagen ilegible', 'AddedDate': 'hoy-20' } ]";

        [Fact]
        public void M5_ContributionBalance()
        {
            // In contribution mode the same two debts are shown signed and with a currency sign,
            // as -$850.00 and -$150.00.
            using var run = Resident(Aportacion, Movimientos, "Pagos");
            string screen = run.Phone.Screen();
            Assert.Contains("Adeudo", screen);
            Assert.Contains("-$850.00", screen);
            Assert.Contains("-$150.00", screen);
        }

        [Fact]
        public void M6_ContributionDetailsByMonth()
        {
            using var run = Resident(Aportacion, Movimientos, "Pagos");
            // Each unpaid movement becomes one detail line in the form "description · signed
            // amount".
            string screen = Tap(run, "Detalles");
            Assert.Contains("== Detalles ==", screen);
            Assert.Contains("Cuota de diciembre · -$850.00", screen);
            Assert.Contains("Tarjeta extra · -$150.00", screen);
        }

        [Fact]
        public void M7_HistoryByYear()
        {
            // Moving the November entries 400 days back puts them in an earlier calendar year,
            // because 400 days is longer than any year. The yearly history then shows only
            // December until that year is picked, and cancelling the Periodo picker keeps the
            // current year.
            string extra = Movimientos.Replace("'hoy-40'", "'hoy-400'");
            using var run = Resident(Aportacion, extra, "Pagos");
            string screen = Tap(run, "Historial");
            Assert.Contains("Cuota de diciembre", screen);
            Assert.DoesNotContain("Cuota de noviembre", screen);
            run.Phone.Tap("Periodo");
            run.Phone.Answer("Cancelar");
            Assert.Contains("Cuota de diciembre", run.Phone.Screen());
            run.Phone.Tap("Periodo");
            run.Phone.Answer(DateTime.Now.AddDays(-400).Year.ToString());
            screen = run.Phone.Screen();
            Assert.Contains("Cuota de noviembre", screen);
            Assert.DoesNotContain("Cuota de diciembre", screen);
        }

        [Fact]
        public void M8_ContributionReceipts()
        {
            // The pending tab shows CA-00001's October item and its delete action, but not
            // CA-00002's rejection note. The reviewed tab shows CA-00002 as rejected, together
            // with its note.
            using var run = Resident(Aportacion, Movimientos + Pendiente, "Comprobantes");
            string screen = run.Phone.Screen();
            Assert.Contains("Cuota de octubre · $850.00", screen);
            Assert.Contains("Por Revisar · Eliminar", screen);
            Assert.DoesNotContain("Imagen ilegible", screen);
            screen = Tap(run, "Revisados");
            Assert.Contains("Rechazado · Nota de Rechazo · Imagen ilegible", screen);
        }

        [Fact]
        public void M9_DeletePendingReceipt()
        {
            using var run = Resident(Aportacion, Movimientos + Pendiente, "Comprobantes");
            // Cancelling first proves that a declined confirmation leaves both receipts on the
            // server.
            run.Phone.Tap("Eliminar");
            run.Phone.Answer("Cancelar");
            Assert.Equal(2, run.Server(st => st.All("ComprobantesAportaciones").Count()));
            run.Phone.Tap("Eliminar");
            // The confirmed delete removes only the pending CA-00001. The pending tab becomes
            // empty, and the reviewed CA-00002 is the only receipt left on the server.
            run.Phone.Answer("Si, eliminar comprobante");
            Assert.Contains("Comprobante eliminado", run.Phone.Screen());
            run.Phone.Tap("Ok");
            Assert.Contains("No hay comprobantes", run.Phone.Screen());
            Assert.Equal(new[] { "CA-00002" }, run.Server(st => st.All("ComprobantesAportaciones").Select(c => (string)c["Folio"]).ToArray()));
        }

        [Fact]
        public void M10_PickMonthsWithAnnualDiscount()
        {
            // Adds an annual monthly rate of 800 beside the regular 850. After Siguiente, the
            // discount notice reports that this lower rate was applied.
            using var run = Resident(Aportacion + ", 'CuotaMensualAnualidad': 800", Movimientos, "Comprobantes");
            run.Phone.Tap("Example Item");
            string screen = run.Phone.Screen();
            Assert.Contains("Cuota de diciembre · $850.00", screen);
            // The Calendar action after TrendingUp is refused with a message that only one year
            // can be paid ahead, and Ok dismisses the message before moving on.
            run.Phone.Tap("icon:TrendingUp");
            run.Phone.Tap("icon:Calendar");
            Assert.Contains("Solo se puede anticipar un año", run.Phone.Screen());
            run.Phone.Tap("Ok");
            run.Phone.Tap("Siguiente");
            screen = run.Phone.Screen();
            Assert.Contains("Se aplico un descuento", screen);
            run.Phone.Tap("Ok");
            // December's charge at the annual rate (800) + 11 months at 800 + the extra card (150).
            Assert.Contains("$9,750.00", run.Phone.Screen());
            // Back and Siguiente again: the discount is not taken twice.
            run.Phone.Back();
            run.Phone.Tap("Siguiente");
            run.Phone.Tap("Ok");
            Assert.Contains("$9,750.00", run.Phone.Screen());
        }

        [Fact]
        public void M11_SendReceiptPhoto()
        {
            using var run = Resident(Aportacion, Movimientos, "Comprobantes");
            run.Phone.Tap("Example Item");
            run.Phone.Tap("Siguiente");
            // The page title is stripped before the check, so this shows that the send button is
            // absent until a photo is chosen.
            Assert.DoesNotContain("Enviar Comprobante", run.Phone.Screen().Replace("== Enviar Comprobante ==", ""));
            run.Phone.Photo(Jpeg());
            run.Phone.Tap("Galería");
            run.Phone.Tap("Enviar Comprobante");
            Assert.Contains("Comprobante enviado correctamente", run.Phone.Screen());
            // The sent receipt totals 1,000 (December's 850 plus the extra card's 150) in two
            // items. Its Imagen must name a file the server actually received.
            var c = run.Server(st => st.All("ComprobantesAportaciones").Single());
            Assert.Equal(1000, (double)c["Total"]);
            Assert.Equal(2, c["RevisionItemComprobantes"].AsArray().Count);
            Assert.True(run.Server(st => st.Files.ContainsKey((string)c["Imagen"])));
            run.Phone.Tap("Ok");
            // WaitFor is used because the receipts list appears only after the sending pages
            // close. The extra card's 150 line must be on that list.
            string screen = run.Phone.WaitFor("Por Revisar ·");
            Assert.Contains("== Comprobantes ==", screen);
            Assert.Contains("Tarjeta extra · $150.00", screen);
            // A second receipt in the same run closes only its own pages.
            run.Phone.Tap("Example Item");
            // The second selection asks a question that is answered Si. After sending, the app
            // must return to Comprobantes rather than close too many pages, and the server must
            // then hold two receipts.
            run.Phone.Answer("Si");
            run.Phone.Tap("icon:Calendar");
            run.Phone.Tap("Siguiente");
            run.Phone.Photo(Jpeg());
            run.Phone.Tap("Galería");
            run.Phone.Tap("Enviar Comprobante");
            run.Phone.Tap("Ok");
            Assert.Contains("== Comprobantes ==", run.Phone.WaitFor("Por Revisar ·"));
            Assert.Equal(2, run.Server(st => st.All("ComprobantesAportaciones").Count()));
        }

        [Fact]
        public void M13_PaymentReceipts()
        {
            string bills = Movimientos + @", 'Comprobantes': [ { 'Id': 1, 'FamiliaId': 1, 'Descripcion': 'Pago de cuota', 'Cantidad': 850, 'Nota': 'Transferencia', 'Estado': 2,
                'NotaRechazo': 'Monto distinto', 'Folio': 'CP-00001', 'Principal': true, 'Fecha': 'hoy' } ]";
            // The receipt seeded with Estado 2 shows as Rechazado with its rejection note.
            // Aprobado must be absent here, so that its later appearance can only come from the
            // reload.
            using var run = Resident("", bills, "Comprobantes");
            Assert.Contains("Pago de cuota · Rechazado", run.Phone.Screen());
            string screen = Tap(run, "Pago de cuota");
            Assert.Contains("== Pago de cuota ==", screen);
            Assert.Contains("850.00", screen);
            Assert.Contains("Monto distinto", screen);
            Assert.DoesNotContain("Aprobado", screen);
            // The administration approves it; the push that tells so reloads the open receipt.
            run.Server(st => st.Find("Comprobantes", 1)["Estado"] = 1);
            // The push names NotificationBillsPage under category 8. WaitFor is used because the
            // updated state, Estado 1, shows only once the open receipt reloads.
            run.Phone.Push("{'title':'Comprobante','body':'Su comprobante fue aprobado','additionalData':{'PageType':'NoMain','Page':'NotificationBillsPage','Category':'8','ContentType':'','ContentId':'','Date':''}}".Replace('\'', '"'));
            Assert.Contains("Aprobado", run.Phone.WaitFor("Aprobado"));
        }

        [Fact]
        public void M14_SendPaymentReceipt()
        {
            using var run = Resident("", Movimientos, "Comprobantes");
            // With a photo picked and only an amount typed, sending is refused until a description
            // is filled in.
            run.Phone.Tap("PlusIcon1x");
            run.Phone.Photo(Jpeg());
            run.Phone.Tap("icon:Image");
            run.Phone.Type("Cantidad", "850");
            run.Phone.Tap("Terminar y enviar");
            Assert.Contains("Por favor llene los campos de descripción y cantidad", run.Phone.Screen());
            run.Phone.Tap("Ok");
            run.Phone.Type("Descripción", "Cuota de diciembre");
            run.Phone.Tap("Terminar y enviar");
            Assert.Contains("Comprobante enviado", run.Phone.Screen());
            // The stored bill keeps the typed description and the amount 850, and its photo path
            // ends in .jpg.
            var bill = run.Server(st => st.All("Comprobantes").Single());
            Assert.Equal("Cuota de diciembre", (string)bill["Descripcion"]);
            Assert.Equal(850, (double)bill["Cantidad"]);
            Assert.EndsWith(".jpg", (string)bill["RutaFoto"]);
            Assert.Contains("Cuota de diciembre", run.Phone.WaitFor("== Comprobantes =="));
        }

        [Fact]
        public void M17_FeeSchedule()
        {
            // A fee renders as "- title · $ price", and its subtitle appears on its own "· " line.
            using var run = Resident("", ", 'Tarifas': [ { 'Id': 1, 'Titulo': 'Cuota de mantenimiento', 'Subtitulo': 'Mensual', 'Precio': 850 } ]", "Tarifas");
            string screen = run.Phone.Screen();
            Assert.Contains("- Cuota de mantenimiento · $ 850", screen);
            Assert.Contains("· Mensual", screen);
        }

        [Fact]
        public void M18_DepositAccountCopy()
        {
            // Tapping the CLABE must copy that exact number to the clipboard and show a 'copiado'
            // notice.
            using var run = Resident("", ", 'CuentaPago': { 'Banco': 'Banco del Centro', 'Cuenta': '0123456789', 'CLABE': '012180001234567891', 'Tarjeta': '4152313600000000', 'Titular': 'Pinos A.C.' }", "Cuentas de depósito");
            Assert.Contains("Banco del Centro", run.Phone.Screen());
            run.Phone.Tap("012180001234567891");
            Assert.Contains("copiado", run.Phone.Screen());
            Assert.Equal("012180001234567891", Xamarin.Essentials.Clipboard.GetTextAsync().Result);
        }

        [Fact]
        public void M4_HomeDebtOpensPayments()
        {
            // Without contribution mode, the home page shows the whole open debt, -$1,000.00 (850
            // + 150), and Saldo opens the regular Pagos page.
            using var run = AppRun.Start(Seed("", Movimientos));
            run.SignIn("residente", "clave123");
            string screen = run.Phone.WaitFor("Pago pendiente");
            Assert.Contains("-$1,000.00", screen);
            Assert.Contains("Adeudo total", Tap(run, "Saldo"));
            run.Phone.Back();
            // Contribution mode is switched on at the server. Going back to Inicio picks up the
            // change, so Saldo now opens the contribution page with its Historial.
            run.Server(st => st.Obj("ConfigsGenerales")["ActivarModoAportacion"] = true);
            run.Phone.Tap("Opciones");
            run.Phone.Tap("Inicio");
            Assert.Contains("Historial", Tap(run, "Saldo"));
        }

        [Fact]
        public void M12_FreeFormReceiptBasicMode()
        {
            // With basic modes put first, Example Item leads straight to a free-form receipt. The
            // description "Pag" is three characters and is refused with a four-character message;
            // "Pago de cuota" is accepted and stored as the single item of a 500 receipt.
            using var run = Resident(Aportacion + ", 'PonerModosBasicosPrimero': true", Movimientos, "Comprobantes");
            run.Phone.Tap("Example Item");
            run.Phone.Photo(Jpeg());
            run.Phone.Tap("Galería");
            run.Phone.Type("txtDescripcion", "Pag");
            run.Phone.Type("txtTotal", "500");
            run.Phone.Tap("Enviar Comprobante");
            Assert.Contains("cuatro caracteres", run.Phone.Screen());
            run.Phone.Tap("Ok");
            run.Phone.Type("txtDescripcion", "Pago de cuota");
            run.Phone.Tap("Enviar Comprobante");
            Assert.Contains("Comprobante enviado correctamente", run.Phone.Screen());
            var c = run.Server(st => st.All("ComprobantesAportaciones").Single());
            Assert.Equal(500, (double)c["Total"]);
            Assert.Equal("Pago de cuota", (string)c["RevisionItemComprobantes"][0]["Descripcion"]);
            Assert.True(run.Server(st => st.Files.ContainsKey((string)c["Imagen"])));
        }

        [Fact]
        public void M15_ReceiptsGroupedByFolio()
        {
            // Ids 1 and 2 share folio CP-00001, so with referenced receipts switched on they
            // collapse into one "2 Conceptos" entry. The fine has its own folio and stays a
            // separate entry, which the grouped view does not show.
            string bills = @", 'Comprobantes': [
                { 'Id': 1, 'FamiliaId': 1, 'Descripcion': 'Cuota de mantenimiento', 'Cantidad': 850, 'Estado': 0, 'Folio': 'CP-00001', 'Principal': true, 'Fecha': 'hoy' },
                { 'Id': 2, 'FamiliaId': 1, 'Descripcion': 'Tarjeta de acceso', 'Cantidad': 150, 'Estado': 0, 'Folio': 'CP-00001', 'Principal': false, 'Fecha': 'hoy' },
                { 'Id': 3, 'FamiliaId': 1, 'Descripcion': 'Multa', 'Cantidad': 300, 'Estado': 1, 'Folio': 'CP-00003', 'Principal': false, 'Fecha': 'hoy' } ]";
            using var run = Resident(", 'HabilitarComprobantesReferenciados': true", bills, "Comprobantes");
            string screen = run.Phone.Screen();
            Assert.Contains("2 Conceptos", screen);
            Assert.Contains("Multa", screen);
            run.Phone.Tap("2 Conceptos");
            screen = run.Phone.Screen();
            Assert.Contains("Cuota de mantenimiento · $850.00", screen);
            Assert.Contains("Tarjeta de acceso · $150.00", screen);
            Assert.DoesNotContain("Multa", screen);
        }

        [Fact]
        public void M16_OneReceiptForSeveralFees()
        {
            string tarifas = @", 'Tarifas': [ { 'Id': 1, 'Titulo': 'Cuota de mantenimiento', 'Precio': 850, 'Principal': true },
                { 'Id': 2, 'Titulo': 'Tarjeta de acceso', 'Precio': 150, 'CrearCargo': true } ]";
            // Sending with no concept is refused. After both fees are added, one bill per fee is
            // stored at its price in order (850, then 150), all sharing one folio and one photo
            // path, and the list groups them again as "2 Conceptos".
            using var run = Resident(", 'HabilitarComprobantesReferenciados': true", tarifas, "Comprobantes");
            run.Phone.Tap("PlusIcon1x");
            run.Phone.Photo(Jpeg());
            run.Phone.Tap("Galeria");
            run.Phone.Tap("Terminar y enviar");
            Assert.Contains("Por favor agrege un concepto", run.Phone.Screen());
            run.Phone.Tap("Ok");
            foreach (var tarifa in new[] { "Cuota de mantenimiento", "Tarjeta de acceso" })
            {
                run.Phone.Tap("Agregar");
                run.Phone.Type("Concepto", tarifa);
                run.Phone.Tap("Aceptar");
            }
            run.Phone.Tap("Terminar y enviar");
            Assert.Contains("Comprobante enviado", run.Phone.Screen());
            var bills = run.Server(st => st.All("Comprobantes").ToList());
            Assert.Equal(new[] { 850.0, 150.0 }, bills.Select(b => (double)b["Cantidad"]));
            Assert.Single(bills.Select(b => (string)b["Folio"]).Distinct());
            Assert.Single(bills.Select(b => (string)b["RutaFoto"]).Distinct());
            Assert.Contains("2 Conceptos", run.Phone.WaitFor("== Comprobantes =="));
        }

        /// <summary>
        /// Income of 42,500 and an expense of 8,000 are dated today, while the 21,000 security
        /// expense sits 400 days back, outside the current period. For the current period, profit
        /// is 42,500 − 8,000 = 34,500. From the start, expenses are 8,000 + 21,000 = 29,000 and
        /// profit is 42,500 − 29,000 = 13,500.
        /// </summary>
        private const string IngresosEgresos = @", 'IngresosEgresos': [
                { 'Id': 1, 'Tipo': 'Ingreso', 'Descripcion': 'Cuotas de diciembre', 'Cantidad': 42500, 'Fecha': 'hoy', 'Categoria': 'Cuotas' },
                { 'Id': 2, 'Tipo': 'Egreso', 'Descripcion': 'Jardinería', 'Cantidad': 8000, 'Fecha': 'hoy', 'Categoria': 'Mantenimiento', 'NumeroFactura': 'F-221', 'Imagen': 'factura.jpg' },
                { 'Id': 3, 'Tipo': 'Egreso', 'Descripcion': 'Vigilancia', 'Cantidad': 21000, 'Fecha': 'hoy-400', 'Categoria': 'Seguridad' } ]";

        [Fact]
        public void M20_IncomeExpenseTotalsByPeriod()
        {
            // The page opens on the current period. A cancelled picker leaves that period in
            // place, and "Desde el inicio" widens it to include the old 21,000 expense.
            using var run = Resident("", IngresosEgresos, "Ingresos y egresos");
            string screen = run.Phone.Screen();
            Assert.Contains("- Egresos · $8,000.00", screen);
            Assert.Contains("- Utilidad · $34,500.00", screen);
            run.Phone.Tap("Periodo");
            run.Phone.Answer("Cancelar");
            Assert.Contains("- Egresos · $8,000.00", run.Phone.Screen());
            run.Phone.Tap("Periodo");
            run.Phone.Answer("Desde el inicio");
            screen = run.Phone.Screen();
            Assert.Contains("- Egresos · $29,000.00", screen);
            Assert.Contains("- Utilidad · $13,500.00", screen);
        }

        [Fact]
        public void M21_IncomeExpenseItems()
        {
            // The expense list follows the current period, so only Jardinería appears. Its detail
            // page shows the invoice number and the category.
            using var run = Resident("", IngresosEgresos, "Ingresos y egresos");
            run.Phone.Tap("Ingresos");
            Assert.Contains("Cuotas de diciembre", run.Phone.Screen());
            run.Phone.Tap("Egresos");
            string screen = run.Phone.Screen();
            Assert.Contains("Jardinería", screen);
            Assert.DoesNotContain("Vigilancia", screen);
            screen = Tap(run, "Jardinería");
            Assert.Contains("F-221", screen);
            Assert.Contains("Mantenimiento", screen);
        }

        [Fact]
        public void M22_ContributionIncomeExpenseTotals()
        {
            using var run = Resident(Aportacion, IngresosEgresos, "Ingresos y egresos");
            string screen = run.Phone.Screen();
            // Contribution mode shows a monthly row and a total row on one screen, using the same
            // figures worked out beside IngresosEgresos.
            Assert.Contains("- Mensual · Ingresos · $42,500.00 · Egresos · $8,000.00 · Utilidad · $34,500.00", screen);
            Assert.Contains("- Total · Ingresos · $42,500.00 · Egresos · $29,000.00 · Utilidad · $13,500.00", screen);
        }

        [Fact]
        public void M23_ContributionIncomeExpenseLists()
        {
            using var run = Resident(Aportacion, IngresosEgresos, "Ingresos y egresos");
            run.Phone.Tap("Ver Detalles");
            Assert.Contains("Cuotas de diciembre", run.Phone.Screen());
            run.Phone.Tap("Egresos");
            string screen = run.Phone.Screen();
            // Here the old expense is listed, placed after the newer one. Tapping Jardinería opens
            // a modal PreviewPage whose Imagen is the seed's file name.
            Assert.True(screen.IndexOf("Jardinería") < screen.IndexOf("Vigilancia"), screen);
            run.Phone.Tap("Jardinería");
            Assert.Equal("factura.jpg", run.Phone.Ui.Invoke(() => ((PreviewPage)Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.Last()).Imagen));
        }

        [Fact]
        public void M24_PushAndNotificationOpenReceipts()
        {
            string extra = @",
                'Comprobantes': [ { 'Id': 1, 'FamiliaId': 1, 'Descripcion': 'Pago de cuota', 'Cantidad': 850, 'Estado': 1, 'Folio': 'CP-00001', 'Fecha': 'hoy' } ]";
            using var run = AppRun.Start(Seed("", extra));
            run.SignIn("residente", "clave123");
            // The resident has one approved receipt (Estado 1). Opening the push must land on
            // Comprobantes and show that receipt as Aprobado.
            run.Phone.Push("{'title':'Comprobante','body':'Su comprobante fue revisado','additionalData':{'PageType':'NoMain','Page':'NotificationBillsPage','Category':'8','ContentType':'','ContentId':'','Date':''}}".Replace('\'', '"'), true);
            string screen = run.Phone.WaitFor("Pago de cuota · Aprobado");
            Assert.Contains("== Comprobantes ==", screen);
            run.Phone.Back();
            // The administration approves a receipt: category 8 in the notification center.
            run.Server(st => ApiServer.Resident.Notify(st, "residentes", 1, 8, "Comprobante aprobado", "Su comprobante fue aprobado", "Administración"));
            run.Phone.Tap("Notificaciones");
            // Tapping the new notice in the notification center opens the same receipts page.
            run.Phone.Tap("Comprobante aprobado");
            Assert.Contains("Pago de cuota · Aprobado", run.Phone.WaitFor("== Comprobantes =="));
        }

        [Fact]
        public void A1_AdminPanelSignedIn()
        {
            // The supervisor skips the resident screens and lands on the web panel's ResidenteGate
            // page, after a first load of Account/Login.
            using var run = AppRun.Start(Seed());
            string screen = run.SignIn("supervisor", "super123");
            Assert.Contains("[web] " + run.Api.BaseUrl + "ResidenteGate", screen);
            var web = run.Phone.WebViews.Single();
            Assert.Equal(run.Api.BaseUrl + "Account/Login", web.Addresses[0]);
            string login = web.Scripts.Single(s => s.StartsWith("login('"));
            // The login script has the form login('token~...'). Substring(7) drops the seven
            // characters of login(', and the text before the first ~ is the token. That token must
            // exist on the server with Rol 2, the supervisor's role.
            string token = login.Substring(7).Split('~')[0];
            Assert.True(run.Server(st => st.All("Tokens").Any(t => (string)t["Token"] == token && (long)t["Rol"] == 2)), login);
            // The script must end with 3, then the device code the app holds, then 2.
            Assert.EndsWith("~3~" + run.Phone.Ui.Invoke(() => App.DeviceLoginCode.deviceCode) + "~2')", login);
            Assert.Contains("Los Pinos — supervisor", web.Html);
        }

        /// <summary>
        /// Visit 7 for home 1 expires one day ahead. The panel links its QR by the visitor's name,
        /// and the shared QR must carry the visit's Hash.
        /// </summary>
        private const string QrVisita = @", 'Visitas': [ { 'Id': 7, 'Name': 'Carlos Méndez', 'Fecha': 'hoy', 'FechaCaducidad': 'hoy+1', 'FamiliaId': 1, 'ResidenteId': 1,
                'Hash': '0f1e2d3c4b5a69788796a5b4c3d2e1f0' } ]";

        [Fact]
        public void A2_AdminPanelBackForwardRefresh()
        {
            using var run = AppRun.Start(Seed("", QrVisita));
            // Back is disabled on the first page. After the QR page opens, the button shows
            // without "(off)".
            Assert.Contains("[button] icon:ArrowLeft (off)", run.SignIn("supervisor", "super123"));
            var web = run.Phone.WebViews.Single();
            run.Phone.Tap("QR Carlos Méndez");
            string screen = run.Phone.Screen();
            Assert.Contains("[web] " + run.Api.BaseUrl + "VisitasProgramadas/CodigoQR?id=7", screen);
            // Appending a newline lets the match require the end of the button line, even when
            // that line is the last one on the screen.
            Assert.Contains("[button] icon:ArrowLeft\n", screen + "\n");
            run.Phone.Tap("icon:ArrowLeft");
            Assert.Contains("[web] " + run.Api.BaseUrl + "ResidenteGate", run.Phone.Screen());
            run.Phone.Tap("icon:ArrowRight");
            Assert.Contains("[web] " + run.Api.BaseUrl + "VisitasProgramadas/CodigoQR?id=7", run.Phone.Screen());
            int loads = web.Addresses.Count;
            // Refresh must add exactly one load, and that load must be the same QR address.
            run.Phone.Tap("icon:RefreshCcw");
            Assert.Equal(loads + 1, web.Addresses.Count);
            Assert.EndsWith("CodigoQR?id=7", web.Addresses.Last());
            // The refresh reloads the page without a new history entry: back returns to the page before it.
            run.Phone.Tap("icon:ArrowLeft");
            Assert.Contains("[web] " + run.Api.BaseUrl + "ResidenteGate", run.Phone.Screen());
        }

        [Fact]
        public void A4_AdminSwitchesToResidentAccount()
        {
            // Both users get the same Agrupador, so the supervisor's account list offers the
            // resident's home. Picking that home lands on the resident home page with its
            // -$1,000.00 debt and user type 3, which matches the resident's Rol.
            using var run = AppRun.Start(Seed("", Movimientos).Replace("'Name': 'Ana' }", "'Name': 'Ana', 'Agrupador': 'g1' }").Replace("'Name': 'Marta' }", "'Name': 'Marta', 'Agrupador': 'g1' }"));
            run.SignIn("supervisor", "super123");
            run.Phone.Tap("icon:AccountCircle");
            string screen = run.Phone.Screen();
            Assert.Contains("Mis cuentas", screen);
            Assert.Contains("Pinos 12", screen);
            run.Phone.Answer("Pinos 12");
            screen = run.Phone.WaitFor("Pago pendiente");
            Assert.Contains("-$1,000.00", screen);
            Assert.Equal(3, run.Phone.Ui.Invoke(() => App.LoginUserStatus.UserType));
        }

        [Fact]
        public void A5_AdminRegistersForPush()
        {
            using var run = AppRun.Start(Seed());
            run.SignIn("supervisor", "super123");
            // Signing in must give the device a push id, and the server must store that id in the
            // supervisor's OneSignal field.
            string player = OneSignalSDK.Xamarin.OneSignal.Default.DeviceState.userId;
            Assert.False(string.IsNullOrEmpty(player));
            Assert.Equal(player, run.Server(st => (string)st.All("Usuarios").Single(u => (string)u["Usuario"] == "supervisor")["OneSignal"]));
        }

        [Fact]
        public void M19_PayOnlineAndSaveSlip()
        {
            using var run = Resident("", Movimientos, "Pagos automáticos");
            string screen = run.Phone.WaitFor("Generar ficha");
            Assert.Contains(run.Api.BaseUrl + "PagosAutomaticos/PagosOpenpay?token=", screen);
            Assert.Contains("Pinos 12", screen);
            // The page's form asks for a store slip (method 1).
            run.Phone.Type("1 tienda, 3 banco", "1");
            run.Phone.Tap("Generar ficha");
            run.Phone.WaitFor("[toolbar] DownloadIcon2x");
            // Storage is denied and every permission prompt is answered no, so the first download
            // only records a Storage prompt. Once Storage is granted, the second tap saves a PNG
            // under Pictures/Bridalix.
            run.Phone.SetPermission("Storage", false);
            run.Phone.PermissionAnswer = _ => false;
            run.Phone.Tap("DownloadIcon2x");
            Assert.Contains(run.Phone.PermissionPrompts, p => p.Contains("Storage"));
            run.Phone.SetPermission("Storage", true);
            run.Phone.Tap("DownloadIcon2x");
            Assert.Contains("El recibo para pago se ha descargado correctamente", run.Phone.Screen());
            string slip = Directory.GetFiles(Path.Combine(run.Phone.PicturesFolder, "Bridalix"), "Recibo para pago*.png").Single();
            using var bitmap = SKBitmap.Decode(slip);
            // The saved slip must contain a bar code that decodes to the expected reference text.
            Assert.Equal("BRX0000010000100000", AppRun.ReadCode(bitmap));
        }

        [Fact]
        public void EmptyAndOfflineStates()
        {
            // The extra fragment is empty, so every money page must show its empty message. One
            // Back after each subpage returns to the page before, and the second Back after the
            // history leaves Pagos.
            using var run = Resident("", "", "Pagos");
            Assert.Contains("No hay detalles", Tap(run, "Ver detalles"));
            run.Phone.Back();
            Assert.Contains("No hay pagos", Tap(run, "Ver historial"));
            run.Phone.Back();
            run.Phone.Back();
            Assert.Contains("No hay tarifas", Tap(run, "Tarifas"));
            run.Phone.Back();
            Assert.Contains("No hay cuenta de banco", Tap(run, "Cuentas de depósito"));
            run.Phone.Back();
            Assert.Contains("No hay comprobantes", Tap(run, "Comprobantes"));
            run.Phone.Back();
            // With the server gone, the income/expense page offers a retry that reloads the period
            // once the server is back.
            int port = run.Api.Port;
            // The tokens are copied before the server stops, so the restarted server accepts the
            // app's existing session. The restart reuses the same port, because the app was
            // started with that address.
            var tokens = run.Server(st => st.Col("Tokens").ToJsonString());
            run.Api.Dispose();
            Assert.Contains("Volver a intentar", Tap(run, "Ingresos y egresos"));
            var seed = (JsonObject)JsonNode.Parse(Seed("", IngresosEgresos).Replace('\'', '"'));
            seed["Tokens"] = JsonNode.Parse(tokens);
            // The new server also carries the income/expense data, so a working retry shows the
            // 8,000 expense.
            using var api = ApiServer.Host.Start(seed, port);
            Assert.Contains("- Egresos · $8,000.00", Tap(run, "Volver a intentar"));
        }

        [Fact]
        public void A3_ShareQrFromPanel()
        {
            // Share is disabled before a QR page is open. Sharing from the QR page hands over an
            // image file whose code reads "V-" followed by the seed's Hash.
            using var run = AppRun.Start(Seed("", QrVisita));
            string screen = run.SignIn("supervisor", "super123");
            Assert.Contains("[button] icon:Share2 (off)", screen);
            run.Phone.Tap("QR Carlos Méndez");
            run.Phone.Tap("icon:Share2");
            var shared = (Xamarin.Essentials.ShareFileRequest)Xamarin.Essentials.PhoneState.Shared.Last();
            using var bitmap = SKBitmap.Decode(shared.File.FullPath);
            Assert.Equal("V-0f1e2d3c4b5a69788796a5b4c3d2e1f0", AppRun.ReadCode(bitmap));
            // The invitation is gone: the page has no QR to share.
            run.Server(st => st.Remove("Visitas", st.Find("Visitas", 7)));
            run.Phone.Tap("icon:RefreshCcw");
            run.Phone.Tap("icon:Share2");
            Assert.Contains("BridaLix no puede obtener la invitación", run.Phone.Screen());
            run.Phone.Tap("OK");
            Assert.Contains("[button] icon:Share2\n", run.Phone.WaitFor("[button] icon:Share2\n", TimeSpan.FromSeconds(5)));
        }

        /// <summary>
        /// Taps target and returns the screen text read right after the tap. Tests use
        /// Phone.WaitFor instead wherever a page appears later.
        /// </summary>
        private static string Tap(AppRun run, string target)
        {
            run.Phone.Tap(target);
            return run.Phone.Screen();
        }

        /// <summary>
        /// Formats a date as the full month name and four-digit year in Mexican Spanish, matching
        /// the history's month labels.
        /// </summary>
        private static string Mes(DateTime d) => d.ToString("MMMM yyyy", new System.Globalization.CultureInfo("es-MX"));
    }
}
