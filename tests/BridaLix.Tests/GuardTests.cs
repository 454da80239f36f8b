/*
 * Drives the app through the guard's booth tasks. Each test starts an app run on a JSON seed built
 * by Booth and signs in as the guard account. It then works the phone with taps, typing and
 * photos, and checks the screen text along with the server's stored records and commands. Guard
 * chains the seed, the start and the sign-in. Visits moves to the tab where the booth is picked,
 * Notice has the server post a notice to the guards group, and QrPicture renders text as a QR
 * image file that Phone.Photo feeds to the camera. The shared "Phone" collection means xUnit never
 * runs these tests in parallel with other tests of that collection.
 */
using System.Runtime.InteropServices;
using ApiServer;
using SkiaSharp;
using Xamarin.Forms;
using Xunit;

namespace BridaLix.Tests
{
    /// <summary>Guard side: the booth's jobs G1..G23, signed in as a guard at a seeded booth.</summary>
    [Collection("Phone")]
    public class GuardTests
    {
        /// <summary>A booth (doors E, S, P) and three homes: García al corriente, Torres owing, Luna with booth registration off.</summary>
        private static string Booth(string extra = "", bool manual = true) => @"{
            'Comunidad': { 'Nombre': 'Los Pinos', 'ClienteId': 1 },
            'ConfigsGenerales': { 'UtilizarQrGuardia': true, 'UsarRegistroManual': " + (manual ? "true" : "false") + @", 'AbrirVisitasDeResidentesConAdeudo': false,
                'ActivarBotonEmergenciaGuardia': true, 'PermitirNotificacionesCasetaSinRegistro': true },
            'Usuarios': [
                { 'Id': 1, 'Usuario': 'ana', 'Password': 'ana123', 'Rol': 3, 'FamiliaId': 1, 'IsMain': true, 'UserData': true, 'Name': 'Ana', 'LastName': 'García', 'Phono': '+525512345678' },
                { 'Id': 2, 'Usuario': 'jorge', 'Password': 'jorge123', 'Rol': 3, 'FamiliaId': 2, 'IsMain': true, 'UserData': true, 'Name': 'Jorge', 'LastName': 'Torres' },
                { 'Id': 3, 'Usuario': 'guardia', 'Password': 'guardia123', 'Rol': 5, 'Name': 'Pedro', 'LastName': 'Ramírez', 'Turno': 'Matutino', 'Empresa': 'Seguridad del Valle' },
                { 'Id': 4, 'Usuario': 'rita', 'Password': 'rita123', 'Rol': 3, 'FamiliaId': 3, 'IsMain': true, 'UserData': true, 'Name': 'Rita', 'LastName': 'Luna' } ],
            'Familias': [
                { 'Id': 1, 'Nombre': 'García', 'Direccion': 'Pinos 12', 'Habilitado': true, 'ConfigFamilia': { 'Visitas': true, 'MensajesGuardia': true } },
                { 'Id': 2, 'Nombre': 'Torres', 'Direccion': 'Encino 5', 'Habilitado': true },
                { 'Id': 3, 'Nombre': 'Luna', 'Direccion': 'Cedro 8', 'Habilitado': true, 'ConfigFamilia': { 'Visitas': false } } ],
            'Movimientos': [ { 'Id': 1, 'FamiliaId': 2, 'Descripcion': 'Cuota', 'Fecha': 'hoy-1', 'Monto': -850, 'Tipo': 1 } ],
            'Accesos': [ { 'Id': 1, 'ClienteId': 1, 'Nombre': 'Caseta norte', 'Identificador': 'PANEL-01', 'EnLinea': true,
                'ConfiguracionPuertas': [
                    { 'Nombre': 'E', 'Descripcion': 'Entrada vehicular', 'NumeroPuerta': 1, 'AperturaRemotaGuardia': 1, 'BotonGuardia': 1, 'Indice': 1 },
                    { 'Nombre': 'S', 'Descripcion': 'Salida vehicular', 'NumeroPuerta': 2, 'AperturaRemotaGuardia': 1, 'BotonGuardia': 1, 'Indice': 2 },
                    { 'Nombre': 'P', 'Descripcion': 'Peatonal', 'NumeroPuerta': 3, 'AperturaRemotaGuardia': 1, 'BotonGuardia': 1, 'Indice': 3 } ] } ]" + extra + @"
        }";

        /// <summary>Today at the booth: an invitation, a visitor inside, an announcement.</summary>
        private const string Today = @", 'Visitas': [ { 'Id': 1, 'Name': 'Carlos Méndez', 'Placas': 'QRS-100', 'TipoVisita': 1, 'Fecha': 'hoy', 'FechaCaducidad': 'hoy+1', 'FamiliaId': 1, 'ResidenteId': 1,
                'Hash': 'abc123hash', 'NumeroUsosQR': 1, 'NumeroMaximoUsos': 1, 'EntradasRestantes': 1, 'SalidasRestantes': 1, 'EstadoCancelar': 0 } ],
            'Registros': [ { 'Id': 1, 'Name': 'Lucía Vega', 'Placas': 'LUV-321', 'FamiliaId': 1, 'ResidenteId': 1, 'TipoRegistro': 1, 'TipoVisita': 0, 'EntradaSalida': 1,
                'Fecha': 'hoy', 'FechaEntrada': 'hoy', 'RFID': 'AB12CD34', 'Guardia': 'guardia' } ],
            'AvisosGenerales': [ { 'Id': 1, 'Nombre': 'Basura', 'Asunto': 'Camión de basura', 'Mensaje': 'El camión está aquí', 'ClienteId': 1, 'Activo': true } ]";

        /// <summary>
        /// Starts the app on the given seed, or on the booth plus today's invitation, visitor
        /// inside and announcement when none is given. It returns the run already signed in as the
        /// guard, role 5 in the seed, and the caller must dispose it.
        /// </summary>
        private static AppRun Guard(string seed = null)
        {
            var run = AppRun.Start(seed ?? Booth(Today));
            run.SignIn("guardia", "guardia123");
            return run;
        }

        /// <summary>The tab of today's visits, where the booth is chosen.</summary>
        private static string Visits(AppRun run)
        {
            // Taps the calendar icon, then waits until the booth's name shows, so the returned
            // screen text already holds that booth's list.
            run.Phone.Tap("icon:Calendar");
            return run.Phone.WaitFor("Caseta norte");
        }

        /// <summary>A notice the server sends to the booth after the guard signed in.</summary>
        private static void Notice(AppRun run, int category, string title, long notifyId)
        {
            // Pauses 1.1 s before the server posts the notice; tests that post two notices pay
            // this pause twice.
            Thread.Sleep(1100);
            // Inside the server callback, Resident.Notify stores a notice for the guards group
            // with family 0. Its NotifyId is then overwritten with notifyId, which G17 and G17b
            // use to point the notice at a seeded incident or alert id: 1 exists there, 9 does
            // not.
            run.Server(st => Resident.Notify(st, "guardias", 0, category, title, "Detalle de " + title, "Administración")["NotifyId"] = notifyId);
        }

        /// <summary>A QR picture of the text, as the visitor's phone would show it.</summary>
        private static string QrPicture(string text)
        {
            // ZXing renders the text as a 300×300 QR code with a margin of 2 into raw pixel bytes.
            var pixels = new ZXing.BarcodeWriterPixelData
            {
                Format = ZXing.BarcodeFormat.QR_CODE,
                Options = new ZXing.Common.EncodingOptions { Width = 300, Height = 300, Margin = 2 }
            }.Write(text);
            using var bitmap = new SKBitmap(pixels.Width, pixels.Height, SKColorType.Bgra8888, SKAlphaType.Premul);
            // Both buffers hold 4 bytes per pixel at the same width and height, so copying
            // Pixels.Length bytes fills the bitmap exactly.
            Marshal.Copy(pixels.Pixels, 0, bitmap.GetPixels(), pixels.Pixels.Length);
            // A fresh GUID in the name keeps pictures from different calls and tests apart; the
            // file is left in the temp folder.
            string path = Path.Combine(Path.GetTempPath(), "qr-" + Guid.NewGuid().ToString("N") + ".png");
            using (var file = File.Create(path))
            {
                bitmap.Encode(file, SKEncodedImageFormat.Png, 100);
            }
            // Returns the PNG's path, which tests hand to Phone.Photo as the camera picture.
            return path;
        }

        /// <summary>
        /// After sign-in, the seeded announcement shows on the guard home. The server's guard
        /// account (user 3) now holds app version 3.0.0 and a non-null registration value, and two
        /// pushes then update the badge or open the notification centre.
        /// </summary>
        [Fact]
        public void G1_OpenGuardHome()
        {
            using var run = Guard();
            var p = run.Phone;
            Assert.Contains("== Anuncios generles ==", p.WaitFor("Camión de basura"));
            Assert.Equal("3.0.0", run.Server(st => st.Find("Usuarios", 3).S("AppVersion")));
            Assert.NotNull(run.Server(st => st.Find("Usuarios", 3).S("OneSignal")));
            Notice(run, 1, "Cambio de turno", 0);
            // A push without additionalData only updates the badge: tab index 3 should read 1, for
            // the one notice posted just before.
            p.Push("{'title':'Aviso','body':'Cambio de turno','additionalData':{}}".Replace('\'', '"'));
            Assert.Equal("1", p.Ui.Invoke(() => ((NavigationPage)Application.Current.MainPage).RootPage.FindByName<UXDivers.Grial.TabControl>("TabMainSecurity").Tabs[3].BadgeText));
            // This push carries routing data for the notifications page and is passed with true,
            // and the notification centre then opens and lists the notice posted earlier.
            p.Push("{'title':'Aviso','body':'Otro','additionalData':{'PageType':'Main','Page':'Notifications','Category':'1','ContentType':'1','ContentId':'0'}}".Replace('\'', '"'), true);
            var screen = p.WaitFor("Centro de notificaciones");
            Assert.Contains("Cambio de turno", screen);
        }

        /// <summary>
        /// Today's tab lists the visitor already inside and offers the QR toolbar button. Typing a
        /// name that matches nobody hides that row, and clearing the search brings it back.
        /// </summary>
        [Fact]
        public void G2_TodaysVisitsAndBooth()
        {
            using var run = Guard();
            var screen = Visits(run);
            Assert.Contains("Lucía Vega", screen);
            Assert.Contains("[toolbar] QrNavIcon2", screen);
            run.Phone.Type("Buscar visita", "Ortega");
            Assert.DoesNotContain("Lucía Vega", run.Phone.Screen());
            run.Phone.Type("Buscar visita", "");
            Assert.Contains("Lucía Vega", run.Phone.Screen());
        }

        /// <summary>
        /// Registers a vehicle visitor by hand for home 1. The form first refuses an empty name and
        /// plate. With the package reason and the vehicle exit door chosen, the server stores a
        /// record with EntradaSalida 2 and TipoVisita 4.
        /// </summary>
        [Fact]
        public void G3_RegisterVehicleVisitorByHand()
        {
            using var run = Guard();
            Visits(run);
            var p = run.Phone;
            p.Tap("CarNavIcon2");
            p.Tap("Aceptar");
            Assert.Contains("los campos nombre y placas son obligatorios", p.Screen());
            p.Tap("Ok");
            p.Tap("Buscar vecino");
            p.Tap("Ana García");
            p.Type("Placas", "ABC-123");
            p.Type("Nombre de la visita", "Juan Pérez");
            p.Tap("Paquetería");
            p.Tap("Salida vehicular");
            Assert.Contains("- Paquetería (shown)", p.Screen());
            p.Tap("Aceptar");
            var screen = p.Screen();
            Assert.Contains("Aviso enviado al residente correctamente", screen);
            Assert.Contains("Apertura remota realizada correctamente", screen);
            var reg = run.Server(st => st.All("Registros").Last());
            Assert.Equal("Juan Pérez", reg.S("Name"));
            Assert.Equal(2, reg.L("EntradaSalida"));
            Assert.Equal(4, reg.L("TipoVisita"));
            // The door sent is the NumeroPuerta of the chosen exit door, 2 in the seed, as a
            // string.
            Assert.Equal("2", run.Server(st => st.Commands("AbrirPuerta").Last().S("Puerta")));

            // The phone remembers the plate: typed again in another form, it fills the visitor in.
            p.Tap("icon:Close");
            // In a fresh form, 'abc 123' finds the stored 'ABC-123', so neither lower case nor a
            // space in place of the dash blocks the match.
            p.Tap("CarNavIcon2");
            p.Type("Placas", "abc 123");
            Assert.Contains("[entry Nombre de la visita] Juan Pérez", p.Screen());
        }

        /// <summary>
        /// A walk-in visitor needs a name. Once it is given, the record is stored with TipoRegistro
        /// 4 and EntradaSalida 1, and the pedestrian door, NumeroPuerta 3, gets the AbrirPuerta
        /// command.
        /// </summary>
        [Fact]
        public void G5_RegisterWalkInVisitor()
        {
            using var run = Guard();
            Visits(run);
            var p = run.Phone;
            p.Tap("WalkNavIcon2");
            p.Tap("Buscar vecino");
            p.Tap("Ana García");
            p.Tap("Aceptar");
            Assert.Contains("Recuerde que el campo nombre es obligatorio", p.Screen());
            p.Tap("Ok");
            p.Type("Nombre de la visita*", "Rosa Ortiz");
            p.Tap("Aceptar");
            Assert.Contains("Apertura remota realizada correctamente", p.Screen());
            var reg = run.Server(st => st.All("Registros").Last());
            Assert.Equal("Rosa Ortiz", reg.S("Name"));
            Assert.Equal(4, reg.L("TipoRegistro"));
            Assert.Equal(1, reg.L("EntradaSalida"));
            Assert.Equal("3", run.Server(st => st.Commands("AbrirPuerta").Last().S("Puerta")));
        }

        /// <summary>
        /// Booth QR codes carry "V-" followed by the invitation's Hash, and an unknown hash is
        /// refused. The seeded hash shows its invitation, and verifying it spends its one entry
        /// (EntradasRestantes 1 → 0) and stores a record linked to invitation 1.
        /// </summary>
        [Fact]
        public void G6_ScanQrInvitation()
        {
            using var run = Guard();
            Visits(run);
            var p = run.Phone;
            p.Tap("QrNavIcon2");
            p.Photo(QrPicture("V-nohash"));
            Assert.Contains("Código QR desconocido", p.Screen());
            p.Tap("Ok");
            p.Tap("QrNavIcon2");
            p.Photo(QrPicture("V-abc123hash"));
            Assert.Contains("Carlos Méndez", p.Screen());
            p.Tap("Verificar");
            var report = p.Screen();
            Assert.True(report.Contains("Aviso enviado al residente correctamente"), report);
            var inv = run.Server(st => st.Find("Visitas", 1));
            Assert.Equal(0, inv.L("EntradasRestantes"));
            Assert.Equal(1, run.Server(st => st.All("Registros").Last().L("VisitasProgramadasId")));
        }

        /// <summary>
        /// Recording the exit of the visitor inside turns record 1's EntradaSalida from 1 to 2 and
        /// opens door 2. A second exit for the same record is refused with a message.
        /// </summary>
        [Fact]
        public void G9_RecordExit()
        {
            using var run = Guard();
            Visits(run);
            var p = run.Phone;
            p.Tap("Lucía Vega");
            p.Tap("Verificar salida");
            var report = p.Screen();
            Assert.True(report.Contains("Aviso enviado al residente correctamente"), report);
            Assert.Equal(2, run.Server(st => st.Find("Registros", 1).L("EntradaSalida")));
            Assert.Equal("2", run.Server(st => st.Commands("AbrirPuerta").Last().S("Puerta")));

            p.Tap("icon:Close");
            p.Tap("Lucía Vega");
            p.Tap("Verificar salida");
            Assert.Contains("Esta visita ya registro su salida", p.Screen());
        }

        /// <summary>
        /// Home 2 has an -850 movement dated yesterday, and AbrirVisitasDeResidentesConAdeudo is
        /// false. Registering its visitor therefore still notifies the resident and warns of the
        /// debt, but sends exactly one Monitoreo command and no AbrirPuerta.
        /// </summary>
        [Fact]
        public void G11_NoRemoteOpenWhenResidentOwes()
        {
            using var run = Guard();
            Visits(run);
            var p = run.Phone;
            p.Tap("CarNavIcon2");
            p.Tap("Buscar vecino");
            p.Tap("Jorge Torres");
            p.Type("Placas", "XYZ-9");
            p.Type("Nombre de la visita", "Mario");
            p.Tap("Aceptar");
            var screen = p.Screen();
            Assert.Contains("Aviso enviado al residente correctamente", screen);
            Assert.Contains("cuenta con adeudo", screen);
            Assert.Single(run.Server(st => st.Commands("Monitoreo").ToList()));
            Assert.Empty(run.Server(st => st.Commands("AbrirPuerta").ToList()));
        }

        [Fact]
        public void G13_VisitLog()
        {
            // Yesterday's visit is in the log only, not in today's list behind it.
            using var run = Guard(Booth(@", 'Registros': [ { 'Id': 1, 'Name': 'Lucía Vega', 'Placas': 'LUV-321', 'FamiliaId': 1, 'ResidenteId': 1, 'TipoRegistro': 1, 'TipoVisita': 0,
                'EntradaSalida': 2, 'Fecha': 'hoy-1T09:15', 'FechaEntrada': 'hoy-1T09:15', 'FechaSalida': 'hoy-1T18:40', 'Guardia': 'guardia' } ]"));
            Visits(run);
            var p = run.Phone;
            p.Tap("RecordIcon7");
            // Keeps only the screen line holding the visitor's name, or an empty string when none
            // matches, so both date checks read the same row.
            string visita = p.WaitFor("Lucía Vega").Split('\n').FirstOrDefault(l => l.Contains("Lucía Vega")) ?? "";
            var registro = run.Server(st => st.Find("Registros", 1).Copy());
            var es = new System.Globalization.CultureInfo("es-MX");
            // Dates use es-MX month abbreviations and the 12-hour 'hh', so the 18:40 exit shows as
            // 06:40. The expected text is built from the stored values, so it follows the server's
            // reading of the relative dates.
            Assert.Contains("Entrada: · " + registro.T("Fecha").ToString("dd MMM hh:mm", es), visita);
            Assert.Contains("Salida: · " + registro.T("FechaSalida").ToString("dd MMM hh:mm", es), visita);
        }

        /// <summary>
        /// From the bell tab, the guard answers two prompts to send a 'Personal' notice to home 1.
        /// The stored notice targets FamiliaId 1, and its body is the fixed text that belongs to
        /// the 'Paquete' choice.
        /// </summary>
        [Fact]
        public void G15_BoothNoticeToOneResident()
        {
            using var run = Guard();
            var p = run.Phone;
            p.Tap("icon:Bell");
            p.Tap("PlusIcon1x");
            p.Answer("Personal");
            p.Tap("Ana García");
            p.Answer("Paquete");
            Assert.Contains("Mensaje enviado correctamente", p.Screen());
            var post = run.Server(st => st.All("Notificaciones").Last());
            Assert.Equal(1, post.L("FamiliaId"));
            Assert.Equal("¡Llegó un paquete para usted!", post.S("Body"));
        }

        /// <summary>
        /// With UsarRegistroManual off, the vehicle form wants photos, and the first Aceptar
        /// complains about the missing one. An ID photo is taken, the plate tile is tapped by its
        /// screen number, a plate photo is taken and a plate value is picked. The record is saved
        /// with TipoRegistro 2 and an ID image.
        /// </summary>
        [Fact]
        public void G4_RegisterWithPhotos()
        {
            using var run = Guard(Booth(manual: false));
            Visits(run);
            var p = run.Phone;
            p.Tap("CarNavIcon2");
            p.Tap("Buscar vecino");
            p.Tap("Ana García");
            p.Tap("Aceptar");
            Assert.Contains("foto", p.Screen());
            p.Tap("Ok");
            p.Photo(QrPicture("ID"));
            // The ID tile shows only an icon: the screen numbers it.
            Assert.Contains("[tap] #5", p.Screen());
            p.Tap("#5");
            p.Photo(QrPicture("PLACA"));
            p.Tap("C-321");
            p.Tap("Aceptar");
            var report = p.Screen();
            Assert.True(report.Contains("Aviso enviado al residente correctamente"), report);
            var reg = run.Server(st => st.All("Registros").Last());
            Assert.Equal(2, reg.L("TipoRegistro"));
            Assert.NotNull(reg.S("ImagenIdentificacion"));
            // Two uploads reach the server: one for the ID photo and one for the plate photo.
            Assert.Equal(2, run.Server(st => st.Files.Count));
        }

        /// <summary>
        /// Opens the QR visit list through the main view model's command instead of a tap, then
        /// scans from that page; the seeded invitation here carries no plate.
        /// </summary>
        [Fact]
        public void G7_ScanOrRegisterOptions()
        {
            using var run = Guard(Booth(@", 'Visitas': [ { 'Id': 1, 'Name': 'Carlos Méndez', 'TipoVisita': 1, 'Fecha': 'hoy', 'FechaCaducidad': 'hoy+1', 'FamiliaId': 1, 'ResidenteId': 1,
                'Hash': 'abc123hash', 'NumeroUsosQR': 1, 'NumeroMaximoUsos': 1, 'EntradasRestantes': 1, 'SalidasRestantes': 1, 'EstadoCancelar': 0 } ]"));
            Visits(run);
            var p = run.Phone;
            // Runs on the UI thread through Ui.Invoke. The cast chain throws unless MainPage is a
            // NavigationPage whose root page is bound to a MainGuardPageViewModel.
            p.Ui.Invoke(() => ((MainGuardPageViewModel)((NavigationPage)Application.Current.MainPage).RootPage.BindingContext).NavigateToQrVisitListPageCommand.Execute(null));
            p.Tap("Escanear código QR");
            p.Photo(QrPicture("V-abc123hash"));
            var screen = p.Screen();
            Assert.True(screen.Contains("Carlos Méndez"), screen);
            p.Tap("Verificar");
            Assert.Contains("Aviso enviado al residente correctamente", p.Screen());
        }

        /// <summary>
        /// An employee pass is scheduled only for today's weekday, from 00:00 to 23:59, so it is
        /// valid whenever the test runs that day. Scanning and verifying it lowers
        /// EntradasRestantes from 50 to 49.
        /// </summary>
        [Fact]
        public void G8_EmployeeInvitation()
        {
            // The schedule's Dia takes the DayOfWeek number, so Sunday is 0 and Monday is 1.
            int dia = (int)DateTime.Now.DayOfWeek;
            using var run = Guard(Booth(@", 'Visitas': [ { 'Id': 1, 'Name': 'Marta Ruiz', 'TipoVisita': 5, 'Fecha': 'hoy-10', 'FechaCaducidad': 'hoy+30', 'FamiliaId': 1, 'ResidenteId': 1,
                'Hash': 'emp1', 'NumeroUsosQR': 0, 'NumeroMaximoUsos': 100, 'EntradasRestantes': 50, 'SalidasRestantes': 50, 'EstadoCancelar': 0,
                'HorarioVisita': [ { 'Dia': " + dia + @", 'Activo': true, 'HoraInicio': '00:00:00', 'HoraFin': '23:59:00' } ] } ]"));
            Visits(run);
            var p = run.Phone;
            p.Tap("QrNavIcon2");
            p.Photo(QrPicture("V-emp1"));
            var screen = p.Screen();
            Assert.True(screen.Contains("Marta Ruiz"), screen);
            p.Tap("Verificar");
            Assert.Contains("Aviso enviado al residente correctamente", p.Screen());
            Assert.Equal(49, run.Server(st => st.Find("Visitas", 1).L("EntradasRestantes")));
        }

        /// <summary>
        /// A supplier visit scheduled for today is opened from the scheduled tab, and verifying it
        /// stores a record with TipoRegistro 5.
        /// </summary>
        [Fact]
        public void G10_TodaysScheduledVisits()
        {
            using var run = Guard(Booth(@", 'Visitas': [ { 'Id': 1, 'Name': 'Gas del Norte', 'Empresa': 'Gas del Norte', 'Placas': 'GAS-1', 'TipoVisita': 4, 'Fecha': 'hoy', 'FechaCaducidad': 'hoy+1',
                'FamiliaId': 1, 'ResidenteId': 1, 'Hash': 'prov1', 'NumeroUsosQR': 1, 'NumeroMaximoUsos': 1, 'EntradasRestantes': 1, 'SalidasRestantes': 1, 'EstadoCancelar': 0 } ]"));
            Visits(run);
            var p = run.Phone;
            p.Tap("CalendarNavIcon3");
            p.Tap("Gas del Norte");
            var screen = p.Screen();
            Assert.True(screen.Contains("== Registro de visita programada =="), screen);
            p.Tap("Verificar");
            Assert.Contains("Aviso enviado al residente correctamente", p.Screen());
            Assert.Equal(5, run.Server(st => st.All("Registros").Last().L("TipoRegistro")));
        }

        /// <summary>
        /// Searching 'Cedro' must match only the home whose address contains it, even though
        /// another home lost its Direccion on the server. Choosing that home's resident shows that
        /// its booth registration is off.
        /// </summary>
        [Fact]
        public void G12_FindResident()
        {
            using var run = Guard(Booth());
            // A home with no address on file is matched by name only.
            run.Server(st => st.Find("Familias", 2).Remove("Direccion"));
            Visits(run);
            var p = run.Phone;
            p.Tap("CarNavIcon2");
            p.Tap("Buscar vecino");
            p.Type("Buscar residente o dirección", "Cedro");
            var screen = p.Screen();
            Assert.DoesNotContain("Ana García", screen);
            p.Tap("Rita Luna");
            Assert.Contains("desactivado el registro de visitas", p.Screen());
        }

        [Fact]
        public void G14_GeneralAnnouncement()
        {
            using var run = Guard(Booth(@", 'AvisosGenerales': [ { 'Id': 1, 'Nombre': 'Basura', 'Asunto': 'Camión de basura', 'Mensaje': 'El camión está aquí', 'ClienteId': 1, 'Activo': true } ]"));
            var p = run.Phone;
            p.WaitFor("Camión de basura");
            p.Tap("Enviar mensaje");
            Assert.Contains("Por favor seleccione un anuncio", p.Screen());
            p.Tap("Ok");
            p.Tap("Basura");
            p.Tap("Enviar mensaje");
            Assert.Contains("Mensaje enviado", p.Screen());
            // The expected 3 equals the seed's three homes, each with one resident account; only
            // stored notices whose body is the announcement's message are counted.
            Assert.Equal(3, run.Server(st => st.Where("Notificaciones", n => n.S("Body") == "El camión está aquí").Count()));
        }

        /// <summary>
        /// The open notice is compared with the last stored notice. Each screen line is trimmed
        /// first, so indentation does not hide an exact match for the author or the body.
        /// </summary>
        [Fact]
        public void G16_GuardNotifications()
        {
            using var run = Guard();
            Notice(run, 1, "Cambio de turno", 0);
            var p = run.Phone;
            p.Tap("icon:Bell");
            p.Tap("Cambio de turno");
            // The open notice shows its author and text each on a line (the list joins them on one).
            var lines = p.Screen().Split('\n').Select(l => l.Trim()).ToList();
            var aviso = run.Server(st => st.All("Notificaciones").Last().Copy());
            Assert.Contains(aviso.S("Author"), lines);
            Assert.Contains(aviso.S("Body"), lines);
        }

        /// <summary>
        /// A notice with NotifyId 1 opens incident 1. Choosing 'Finalizado', adding a comment and a
        /// camera picture, and saving moves Atendida from 0 to 2 and appends a comment with an
        /// image. The earlier comment stays without one.
        /// </summary>
        [Fact]
        public void G17_FollowUpIncident()
        {
            using var run = Guard(Booth(@", 'Incidencias': [ { 'Id': 1, 'Titulo': 'Lámpara fundida', 'Tipo': 1, 'Descripcion': 'No enciende', 'Atendida': 0, 'FamiliaId': 1, 'UsuarioId': 1, 'ModifiedDate': 'hoy-2' } ],
                'Comentarios': [ { 'Id': 1, 'IncidenciasId': 1, 'Comentario': 'Recibido', 'TipoAutor': 2, 'AddedDate': 'hoy-1', 'Enabled': true } ]"));
            Notice(run, 7, "Nueva incidencia", 1);
            var p = run.Phone;
            p.Tap("icon:Bell");
            p.Tap("Nueva incidencia");
            var screen = p.Screen();
            Assert.True(screen.Contains("No enciende"), screen);
            p.Type("Cambiar estado", "Finalizado");
            p.Type("Agregar comentario", "Se cambió el foco");
            p.Photo(QrPicture("foco"));
            p.Tap("icon:Camera");
            p.Tap("Guardar cambios");
            Assert.Contains("Estado actualizado correctamente", p.Screen());
            Assert.Equal(2, run.Server(st => st.Find("Incidencias", 1).L("Atendida")));
            var nuevo = run.Server(st => st.All("Comentarios").Last());
            Assert.Equal("Se cambió el foco", nuevo.S("Comentario"));
            Assert.NotNull(nuevo.S("Imagen"));
            Assert.Null(run.Server(st => st.Find("Comentarios", 1).S("Imagen")));
        }

        /// <summary>
        /// Of the two emergency notices, NotifyId 1 matches the seeded alert and shows its address.
        /// NotifyId 9 matches no alert and shows 'Información no encontrada'.
        /// </summary>
        [Fact]
        public void G17b_PanicAlertDetail()
        {
            using var run = Guard(Booth(@", 'Alertas': [ { 'Id': 1, 'Menssage': '¡Ayuda!', 'Ubication': '19.4, -99.1', 'FamilyName': 'García', 'Address': 'Pinos 12', 'ResidenteName': 'Ana García', 'Phone': '+525512345678', 'AddedDate': 'hoy' } ]"));
            Notice(run, 4, "Emergencia", 1);
            Notice(run, 4, "Emergencia vieja", 9);
            var p = run.Phone;
            p.Tap("icon:Bell");
            p.Tap("Emergencia");
            var screen = p.Screen();
            Assert.True(screen.Contains("Pinos 12"), screen);
            p.Back();
            p.Tap("Emergencia vieja");
            Assert.Contains("Información no encontrada", p.Screen());
        }

        /// <summary>
        /// Holding the SOS button for 4 seconds sends the guard's emergency. The stored alert
        /// carries the guard's seeded first and last name as ResidenteName.
        /// </summary>
        [Fact]
        public void G19_GuardEmergencyAlert()
        {
            using var run = Guard();
            var p = run.Phone;
            p.Tap("icon:User");
            p.Tap("EmergencyIcon");
            p.Hold("SOS", TimeSpan.FromSeconds(4));
            p.WaitFor("Mensaje Enviado");
            var alerta = run.Server(st => st.All("Alertas").Last());
            Assert.Equal("Pedro Ramírez", alerta.S("ResidenteName"));
        }

        /// <summary>
        /// The history of a past round shows its start time and distance in es-MX formatting, and
        /// the share of its checkpoints that were reached.
        /// </summary>
        [Fact]
        public void G21_PastRounds()
        {
            using var run = Guard(Booth(@", 'Rondas': [ { 'Id': 1, 'Nombre': 'Perímetro norte', 'Enabled': true, 'Latitud': '19.4326', 'Longitud': '-99.1332', 'Radio': '150', 'PinAreaRadio': 10, 'RondaPoints': [] } ],
                'HistorialRondas': [ { 'Id': 1, 'RondaId': 1, 'Nombre': 'Perímetro norte', 'NombreGuardia': 'Pedro Ramírez', 'GuardiaId': 3, 'DistanciaRecorrida': 420.5, 'Puntos': 2, 'TotalPuntos': 3,
                    'Estado': 1, 'FechaInicio': 'hoy-1T22:00', 'FechaFin': 'hoy-1T22:25' } ]"));
            var p = run.Phone;
            p.Tap("icon:MapPin");
            p.Tap("Perímetro norte");
            var screen = p.Screen();
            var ronda = run.Server(st => st.Find("HistorialRondas", 1).Copy());
            var es = new System.Globalization.CultureInfo("es-MX");
            Assert.Contains(ronda.T("FechaInicio").ToString(es), screen);
            // The distance 420.5 is printed with the culture's decimal separator and a trailing
            // 'm'.
            Assert.Contains(ronda.D("DistanciaRecorrida").ToString(es) + "m", screen);
            // Whole percent: 2 of 3 points is 66%.
            Assert.Contains(ronda.L("Puntos") * 100 / ronda.L("TotalPuntos") + "%", screen);
        }

        /// <summary>
        /// The profile shows the guard's seeded company and the app version. Signing out returns to
        /// the login screen, and the server's last activity entry mentions GuardProfileView.
        /// </summary>
        [Fact]
        public void G22_ProfileAndLogOut()
        {
            using var run = Guard();
            var p = run.Phone;
            p.Tap("icon:User");
            var screen = p.Screen();
            Assert.Contains("Seguridad del Valle", screen);
            Assert.Contains("3.0.0", screen);
            p.Tap("Cerrar sesión");
            Assert.Contains("Iniciar sesión", p.Screen());
            Assert.Contains("GuardProfileView", run.Server(st => st.All("Actividad").Last().ToJsonString()));
        }

        /// <summary>
        /// The garbage truck button stores a notice with FamiliaId 0 and the fixed truck text;
        /// Single also fails if two such notices exist.
        /// </summary>
        [Fact]
        public void G23_GarbageTruckNotice()
        {
            using var run = Guard();
            Visits(run);
            var p = run.Phone;
            p.Tap("TrashNavIcon2");
            p.Tap("Enviar mensaje");
            Assert.Contains("Mensaje enviado", p.Screen());
            Assert.Equal(0, run.Server(st => st.Where("Notificaciones", n => n.S("Body") == "¡La basura ha llegado!").Single().L("FamiliaId")));
        }

        /// <summary>
        /// Calling a resident from the manual vehicle form asks for the microphone permission, and
        /// its back arrow returns to that form.
        /// </summary>
        [Fact]
        public void G18_CallResident()
        {
            using var run = Guard(Booth());
            Visits(run);
            var p = run.Phone;
            p.Tap("CarNavIcon2");
            p.Tap("Buscar vecino");
            p.Tap("Ana García");
            p.Tap("Llamar");
            Assert.Contains("Microphone", p.PermissionPrompts);
            Assert.Contains("icon:ArrowLeft", p.Screen());
            p.Tap("icon:ArrowLeft");
            Assert.Contains("== Registro vehicular manual ==", p.Screen());
        }

        /// <summary>
        /// A round centred at 19.4326, -99.1332 with a 10 m pin radius and two ordered checkpoints;
        /// both G20 tests use it.
        /// </summary>
        private const string Ronda = @", 'Rondas': [ { 'Id': 1, 'Nombre': 'Perímetro norte', 'Enabled': true, 'Latitud': '19.432600', 'Longitud': '-99.133200', 'Radio': '150', 'PinAreaRadio': 10,
                'RondaPoints': [ { 'Id': 1, 'Punto': 'Portón norte', 'Latitud': '19.433000', 'Longitud': '-99.133000', 'Index': 1 },
                    { 'Id': 2, 'Punto': 'Alberca', 'Latitud': '19.432400', 'Longitud': '-99.133500', 'Index': 2 } ], 'RondaSchedules': [] } ]";

        /// <summary>
        /// The API is shut down after the new-round list opens and before a round is chosen, so
        /// starting it shows 'No hay conexión'. The page must give up within 10 seconds.
        /// </summary>
        [Fact]
        public void G20_RoundOffline()
        {
            using var run = Guard(Booth(Ronda));
            var p = run.Phone;
            p.SetPosition(19.434, -99.133);
            p.Tap("icon:MapPin");
            p.Tap("PlusIcon1x");
            // From here on, the app's requests cannot reach the server.
            run.Api.Dispose();
            var clock = System.Diagnostics.Stopwatch.StartNew();
            p.Tap("Perímetro norte");
            Assert.Contains("No hay conexión", p.Screen());
            // The page retries after a pause, so the phone settles in between.
            Assert.True(clock.Elapsed < TimeSpan.FromSeconds(10), clock.Elapsed.ToString());
        }

        [Fact]
        public void G20_PatrolRound()
        {
            // A phone whose culture writes decimals with a comma reads the round's coordinates the same.
            Environment.SetEnvironmentVariable("BRIDALIX_PHONE_LOCALE", "es-ES");
            // The start sits inside try so that the locale variable is cleared even if start-up
            // throws. Only the phone started here sees es-ES; later runs do not inherit it.
            AppRun started;
            try
            {
                started = Guard(Booth(Ronda));
            }
            finally
            {
                Environment.SetEnvironmentVariable("BRIDALIX_PHONE_LOCALE", null);
            }
            using var run = started;
            var p = run.Phone;
            // The start is 0.001° of latitude, about 110 m, north of checkpoint 1, far outside its
            // 10 m pin radius. The first check therefore reports that the phone is not in the
            // marked area.
            p.SetPosition(19.434, -99.133);
            p.Tap("icon:MapPin");
            p.Tap("PlusIcon1x");
            p.Tap("Perímetro norte");
            p.Tap("Checar punto");
            p.WaitFor("dentro del área marcada");
            p.Tap("Ok");
            // Standing on checkpoint 1 completes one of the two points, which is 50%.
            p.SetPosition(19.433, -99.133);
            var clock = System.Diagnostics.Stopwatch.StartNew();
            p.Tap("Checar punto");
            Assert.Contains("50%", p.WaitFor("50%"));
            // Checkpoint 2 completes the round, which is 100%.
            p.SetPosition(19.4324, -99.1335);
            p.Tap("Checar punto");
            string done = p.WaitFor("100%");
            // The round's time between the two checks is no more than the time that passed.
            var shown = System.Text.RegularExpressions.Regex.Match(done, @"\n(?:(\d+)min )?(\d+)s\n");
            Assert.True(shown.Success, done);
            // The shown time may not exceed the stopwatch started before the second check, plus 1
            // s for rounding.
            Assert.True((shown.Groups[1].Success ? int.Parse(shown.Groups[1].Value) * 60 : 0) + int.Parse(shown.Groups[2].Value) <= clock.Elapsed.TotalSeconds + 1, done);
            p.Tap("Terminar");
            Assert.Contains("== Seleccionar ronda ==", p.Screen());
            var h = run.Server(st => st.All("HistorialRondas").Last());
            // The stored history has both points reached, Estado 1 and a picture of the route.
            Assert.Equal(2, h.L("Puntos"));
            Assert.Equal(1, h.L("Estado"));
            Assert.NotNull(h.S("ImagenRecorrido"));
        }

        /// <summary>
        /// Three invitations fail for different reasons: EstadoCancelar is 1, FechaCaducidad has
        /// passed, or both uses are spent. Each scan shows its own message, and no record is stored
        /// for any of them.
        /// </summary>
        [Fact]
        public void QrInvitationsRefused()
        {
            using var run = Guard(Booth(@", 'Visitas': [
                { 'Id': 1, 'Name': 'Cancelada', 'TipoVisita': 1, 'Fecha': 'hoy', 'FechaCaducidad': 'hoy+1', 'FamiliaId': 1, 'Hash': 'c1', 'EntradasRestantes': 1, 'SalidasRestantes': 1, 'EstadoCancelar': 1 },
                { 'Id': 2, 'Name': 'Vencida', 'TipoVisita': 1, 'Fecha': 'hoy-3', 'FechaCaducidad': 'hoy-1', 'FamiliaId': 1, 'Hash': 'c2', 'EntradasRestantes': 1, 'SalidasRestantes': 1, 'EstadoCancelar': 0 },
                { 'Id': 3, 'Name': 'Usada', 'TipoVisita': 1, 'Fecha': 'hoy', 'FechaCaducidad': 'hoy+1', 'FamiliaId': 1, 'Hash': 'c3', 'EntradasRestantes': 0, 'SalidasRestantes': 0,
                    'UsoEntrada': true, 'UsoSalida': true, 'FechaEntrada': 'hoy', 'EstadoCancelar': 0 } ]"));
            Visits(run);
            var p = run.Phone;
            // Each pair links a seeded hash to the message text its scan must show.
            foreach (var (hash, text) in new[] { ("c1", "cancelada por el residente"), ("c2", "expiró"), ("c3", "ya fue utilizada") })
            {
                p.Tap("QrNavIcon2");
                p.Photo(QrPicture("V-" + hash));
                var screen = p.Screen();
                Assert.True(screen.Contains(text), screen);
                p.Tap("Ok");
            }
            Assert.Empty(run.Server(st => st.All("Registros").ToList()));
        }

        [Fact]
        public void GateRetryWhenPanelUnreachable()
        {
            // Replace flips the panel to offline in the seed text, so the first opening fails.
            using var run = Guard(Booth().Replace("'EnLinea': true", "'EnLinea': false"));
            Visits(run);
            var p = run.Phone;
            p.Tap("WalkNavIcon2");
            p.Tap("Buscar vecino");
            p.Tap("Ana García");
            p.Type("Nombre de la visita*", "Rosa Ortiz");
            p.Tap("Aceptar");
            Assert.Contains("No fue posible establecer comunicación con el panel", p.Screen());
            // Marking the panel online only on the server makes the retry the first attempt that
            // can succeed; Single then confirms that the failed attempt stored no command.
            run.Server(st => st.Find("Accesos", 1)["EnLinea"] = true);
            p.Tap("Volver a intentar");
            Assert.Contains("Apertura remota realizada correctamente", p.Screen());
            Assert.Single(run.Server(st => st.Commands("AbrirPuerta").ToList()));
        }
    }
}
