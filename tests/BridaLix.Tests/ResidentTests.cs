/*
 * Covers the resident side from the app's start. Each test starts on a JSON seed from Seed and
 * signs in as home 1's main account. It then drives the phone with taps, typing and prompt
 * answers, and checks screen text against the server's records, commands, mails and files. Seed
 * appends its config fragment inside ConfigsGenerales and its extra collections after Accesos, and
 * uses Panel unless another access list is passed. Several tests flip single settings with
 * String.Replace on the seed text, so each replaced fragment must match that text exactly, or
 * nothing changes. Others change server state between steps through Server callbacks.
 */
using Xunit;
using ApiServer;

namespace BridaLix.Tests
{
    /// <summary>
    /// Resident jobs R1..R22: the resident's home, gates, invitations and events, run from the app's start
    /// against the backend stand-in.
    /// </summary>
    public class ResidentTests
    {
        /// <summary>
        /// Panel 1 has four doors. Only the three with AperturaRemota true become buttons; R1
        /// checks that the fourth door's description never shows.
        /// </summary>
        private const string Panel = @"{ 'Id': 1, 'ClienteId': 1, 'Nombre': 'Caseta principal', 'Identificador': 'PANEL-01', 'ClienteWS': 'ws-01', 'EnLinea': true,
                'ConfiguracionPuertas': [ { 'Nombre': 'E', 'Descripcion': 'Entrada vehicular', 'NumeroPuerta': 1, 'AperturaRemota': true, 'Indice': 1 },
                    { 'Nombre': 'S', 'Descripcion': 'Salida vehicular', 'NumeroPuerta': 2, 'AperturaRemota': true, 'Indice': 2 },
                    { 'Nombre': 'P', 'Descripcion': 'Peatonal', 'NumeroPuerta': 3, 'AperturaRemota': true, 'Indice': 3 },
                    { 'Nombre': 'D', 'Descripcion': 'Sin uso', 'NumeroPuerta': 4, 'AperturaRemota': false, 'Indice': 4 } ] }";

        // A resident (role 3, main account) of home 1 with its access panels; config and extra are JSON fragments.
        private static string Seed(string config = "", string extra = "", string accesos = Panel) => @"{
            'ConfigsGenerales': { 'HabilitarAperturasRemotas': true, 'MostrarDescripcionBotonesApertura': true, 'UtilizarTecladoParaAcceso': true,
                'HabilitarInterfon': true, 'LinkAcceso': true, 'NumeroUsosQr': 1, 'DiasMaximosPermitidoQRs': 30, 'HabilitarEventos': true" + config + @" },
            'Usuarios': [ { 'Id': 1, 'Usuario': 'ana', 'Password': 'clave123', 'Rol': 3, 'FamiliaId': 1, 'IsMain': true, 'UserData': true, 'Name': 'Ana', 'LastName': 'García' } ],
            'Familias': [ { 'Id': 1, 'Nombre': 'García', 'Direccion': 'Pinos 12', 'Habilitado': true, 'PasswordTeclado': '4821', 'CodigoInterfon': '012', 'AperturasMes': 20,
                'ConfigFamilia': { 'Visitas': true } } ],
            'Accesos': [ " + accesos + " ]" + extra + " }";

        /// <summary>
        /// The balance is -850 + 1000 = 150, shown as '$150.00' in the resident's favour and 'Al
        /// corriente'. Home also shows the family's keypad PIN and intercom code. Of the two
        /// category-1 notices, only the later one (08:00 rather than 07:00) appears, next to the
        /// category-2 notice.
        /// </summary>
        [Fact]
        public void R1_HomeDashboard()
        {
            using var run = AppRun.Start(Seed(extra: @",
                'Movimientos': [ { 'FamiliaId': 1, 'Descripcion': 'Cuota', 'Fecha': 'hoy-3', 'Monto': -850 }, { 'FamiliaId': 1, 'Descripcion': 'Pago', 'Fecha': 'hoy-1', 'Monto': 1000 } ],
                'Notificaciones': [ { 'Id': 1, 'NotifyId': 1, 'Category': 1, 'Title': 'Alberca cerrada', 'Body': 'Mantenimiento', 'Author': 'Admin', 'When': 'hoy+1T08:00' },
                    { 'Id': 2, 'NotifyId': 2, 'Category': 2, 'Title': 'Jardines renovados', 'Body': 'Listos', 'Author': 'Admin', 'When': 'hoy+1T09:00' },
                    { 'Id': 3, 'NotifyId': 3, 'Category': 1, 'Title': 'Aviso antiguo', 'Body': 'Viejo', 'Author': 'Admin', 'When': 'hoy+1T07:00' } ]"));
            string s = run.SignIn("ana", "clave123");
            Assert.Contains("== Inicio ==", s);
            Assert.Contains("$150.00", s);
            Assert.Contains("150.00 Saldo a favor", s);
            Assert.Contains("Al corriente", s);
            Assert.Contains("Caseta principal", s);
            Assert.Contains("Entrada vehicular", s);
            Assert.DoesNotContain("Sin uso", s);
            Assert.Contains("4821", s);
            Assert.Contains("012", s);
            // The notices the app stored on arrival: Home shows the two latest by category.
            Assert.Contains("Logros\nJardines renovados\nAvisos\nAlberca cerrada", s);
            Assert.DoesNotContain("Aviso antiguo", s);
        }

        [Fact]
        public void R2_OpenGate()
        {
            // Panel 1's pedestrian door loses remote opening, a second panel is added, and
            // AperturasMes drops from 20 to 1, so only one more opening is allowed this month.
            using var run = AppRun.Start(Seed(accesos: Panel.Replace("'NumeroPuerta': 3, 'AperturaRemota': true", "'NumeroPuerta': 3, 'AperturaRemota': false") + @",
                { 'Id': 2, 'ClienteId': 1, 'Nombre': 'Caseta norte', 'Identificador': 'PANEL-02', 'ClienteWS': 'ws-02',
                    'ConfiguracionPuertas': [ { 'Nombre': 'P', 'Descripcion': 'Peatonal norte', 'NumeroPuerta': 1, 'AperturaRemota': true },
                        { 'Nombre': 'D', 'NumeroPuerta': 2 }, { 'Nombre': 'D', 'NumeroPuerta': 3 }, { 'Nombre': 'D', 'NumeroPuerta': 4 } ] }").Replace("'AperturasMes': 20", "'AperturasMes': 1"));
            run.SignIn("ana", "clave123");
            run.Phone.Tap("Entrada");
            // Each stored Puerta command is reduced to 'Identificador/Puerta', for example
            // PANEL-01/1.
            var opened = run.Server(st => st.Commands("Puerta").Select(c => c.S("Identificador") + "/" + c.S("Puerta")).ToList());
            Assert.Equal(new[] { "PANEL-01/1" }, opened);
            // After the opening the pager moves on to the second panel.
            run.Phone.Tap("icon:ChevronRight");
            string s = run.Phone.Screen();
            Assert.Contains("Caseta norte", s);
            Assert.Contains("Peatonal norte", s);
            // The last opening of the month: another door is refused on the phone.
            run.Phone.Tap("Peatonal");
            s = run.Phone.Screen();
            Assert.Contains("Se alcanzó el límite de aperturas", s);
            Assert.Equal(1, run.Server(st => st.Commands("Puerta").Count()));
        }

        /// <summary>
        /// With the API disposed, opening a door shows the connection error. After Ok, the overlay
        /// text is gone and the door buttons remain.
        /// </summary>
        [Fact]
        public void R2_OpenGateOffline()
        {
            using var run = AppRun.Start(Seed());
            run.SignIn("ana", "clave123");
            run.Api.Dispose();
            run.Phone.Tap("Entrada");
            Assert.Contains("Por favor verifique su conexión a Internet", run.Phone.Screen());
            run.Phone.Tap("Ok");
            // The opening overlay is gone and the doors take a tap again.
            string s = run.Phone.Screen();
            Assert.DoesNotContain("Con apertura remota", s);
            Assert.Contains("Entrada", s);
        }

        /// <summary>
        /// The panel is offline, with opening by call and new QRs on. Tapping the pedestrian door
        /// stores one Llamada command for PANEL-01 door 3 and asks whether the gate opened. Closing
        /// that prompt shows a QR popup whose picture decodes to the code stored in QrsAcceso.
        /// </summary>
        [Fact]
        public void R3_FallbackCallAndQr()
        {
            using var run = AppRun.Start(Seed(", 'ActivarAperturaPorLlamada': true, 'QrsNuevos': true").Replace("'EnLinea': true", "'EnLinea': false"));
            run.SignIn("ana", "clave123");
            run.Phone.Tap("Peatonal");
            string s = run.Phone.Screen();
            Assert.Contains("¿La apertura se realizo correctamente?", s);
            Assert.Equal("PANEL-01/3", run.Server(st => st.Commands("Llamada").Select(c => c.S("Identificador") + "/" + c.S("Puerta")).Single()));
            run.Phone.Tap("icon:Close");
            s = run.Phone.Screen();
            Assert.Contains("Presenta el código en el lector del modulo de visita", s);
            // The popup's picture is the QR of the access code the server gave.
            var imagen = run.Phone.Ui.Invoke(() => (FFImageLoading.Forms.CachedImage)Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Last().FindByName("Imagen"));
            using var png = SkiaSharp.SKBitmap.Decode(new System.Net.Http.HttpClient().GetByteArrayAsync(((Xamarin.Forms.UriImageSource)imagen.Source).Uri).Result);
            Assert.Equal(run.Server(st => st.All("QrsAcceso").Single().S("Codigo")), AppRun.ReadCode(png));
        }

        /// <summary>
        /// Opening by call is on at sign-in, but the server turns it off before the tap. The phone
        /// then reports the disconnected panel, and the server holds no command of any kind.
        /// </summary>
        [Fact]
        public void R3_CallRefused_ShowsPanelMessage()
        {
            using var run = AppRun.Start(Seed(", 'ActivarAperturaPorLlamada': true, 'QrsNuevos': false").Replace("'EnLinea': true", "'EnLinea': false"));
            run.SignIn("ana", "clave123");
            run.Server(st => st.Obj("ConfigsGenerales")["ActivarAperturaPorLlamada"] = false);
            run.Phone.Tap("Entrada");
            string s = run.Phone.Screen();
            Assert.Contains("El panel de acceso no está conectado", s);
            Assert.Empty(run.Server(st => st.All("Comandos").ToList()));
        }

        /// <summary>
        /// Turning off booth registration and confirming clears ConfigFamilia.Visitas on the
        /// server. After the account stops being main, going to Perfil and back to Inicio reloads
        /// Home, and the next toggle is refused and the switch returns to off.
        /// </summary>
        [Fact]
        public void R4_BoothRegistrationToggle()
        {
            using var run = AppRun.Start(Seed());
            run.SignIn("ana", "clave123");
            run.Phone.Toggle("Registros de caseta");
            run.Phone.Answer("Sí");
            string s = run.Phone.Screen();
            Assert.False(run.Server(st => st.Find("Familias", 1)["ConfigFamilia"].AsObject().B("Visitas")));
            // An additional account may not change it: the switch goes back.
            run.Server(st => st.Find("Usuarios", 1)["IsMain"] = false);
            run.Phone.Tap("Perfil");
            run.Phone.Tap("Inicio");
            run.Phone.Toggle("Registros de caseta");
            s = run.Phone.Screen();
            Assert.Contains("Solo la cuenta principal puede hacer este cambio", s);
            run.Phone.Tap("Ok");
            Assert.Contains("[switch ] off", run.Phone.Screen());
            Assert.False(run.Server(st => st.Find("Familias", 1)["ConfigFamilia"].AsObject().B("Visitas")));
        }

        /// <summary>
        /// The keypad PIN changes on the server while the app is signed in, and sleeping then
        /// resuming the phone makes Home show the new PIN.
        /// </summary>
        [Fact]
        public void R5_PinRefreshOnResume()
        {
            using var run = AppRun.Start(Seed());
            Assert.Contains("4821", run.SignIn("ana", "clave123"));
            run.Server(st => st.Find("Familias", 1)["PasswordTeclado"] = "7305");
            run.Phone.Sleep();
            run.Phone.Resume();
            string s = run.Phone.Screen();
            Assert.Contains("7305", s);
        }

        /// <summary>
        /// Only home 1's cards are listed: State 1 reads 'Activa', State 3 reads 'Deshabilitada',
        /// and the card of family 2 is left out.
        /// </summary>
        [Fact]
        public void R6_AccessCards()
        {
            using var run = AppRun.Start(Seed(extra: @",
                'Tarjetas': [ { 'FamiliaId': 1, 'RFID': '00A1B2C3', 'State': 1 }, { 'FamiliaId': 1, 'RFID': '00A1B2C9', 'State': 3 }, { 'FamiliaId': 2, 'RFID': 'FFEE0001', 'State': 1 } ]"));
            run.SignIn("ana", "clave123");
            run.Phone.Tap("Perfil");
            run.Phone.Tap("Tarjetas de acceso");
            string s = run.Phone.Screen();
            Assert.Contains("== Tarjetas de acceso ==", s);
            Assert.Contains("00A1B2C3\nActiva", s);
            Assert.Contains("00A1B2C9\nDeshabilitada", s);
            Assert.DoesNotContain("FFEE0001", s);
        }

        [Fact]
        public void R6_NoCards_ShowsEmptyState()
        {
            using var run = AppRun.Start(Seed());
            run.SignIn("ana", "clave123");
            run.Phone.Tap("Perfil");
            run.Phone.Tap("Tarjetas de acceso");
            Assert.Contains("No hay tarjetas registradas", run.Phone.Screen());
        }

        /// <summary>
        /// Saving an empty form is refused. With a name and a plate, the server stores exactly one
        /// invitation with TipoVisita 1 and TipoInvitacion 0, and the app opens its details.
        /// </summary>
        [Fact]
        public void R7_CreateVisitorInvitation()
        {
            using var run = AppRun.Start(Seed());
            run.SignIn("ana", "clave123");
            run.Phone.Tap("Visitas");
            run.Phone.Tap("Nueva visita");
            run.Phone.Tap("Guardar visita");
            Assert.Contains("Favor de llenar los datos obligatorios", run.Phone.Screen());
            run.Phone.Tap("Ok");
            run.Phone.Type("Nombre", "Juan Pérez");
            run.Phone.Type("Placas", "XYZ-100");
            run.Phone.Tap("Guardar visita");
            string s = run.Phone.Screen();
            Assert.Contains("== Detalles invitación ==", s);
            Assert.Contains("Juan Pérez", s);
            var v = run.Server(st => st.All("Visitas").Single());
            Assert.Equal("Juan Pérez", v.S("Name"));
            Assert.Equal("XYZ-100", v.S("Placas"));
            Assert.Equal(1, v.L("TipoVisita"));
            Assert.Equal(0, v.L("TipoInvitacion"));
        }

        /// <summary>
        /// The ride-hailing pass needs a name and a car model. Once saved it has TipoVisita 2, and
        /// both the screen and the clipboard hold a link ending in '/qr/V-' plus its Hash, the same
        /// text the booth's QR carries.
        /// </summary>
        [Fact]
        public void R8_RideHailingPass()
        {
            using var run = AppRun.Start(Seed());
            run.SignIn("ana", "clave123");
            run.Phone.Tap("Visitas");
            run.Phone.Tap("Nueva visita");
            run.Phone.Tap("UberLabelBackColor");
            run.Phone.Type("Nombre", "Pedro Chofer");
            run.Phone.Tap("Guardar visita");
            Assert.Contains("Favor de llenar los datos obligatorios", run.Phone.Screen());
            run.Phone.Tap("Ok");
            run.Phone.Type("Marca y modelo", "Aveo");
            run.Phone.Tap("Guardar visita");
            var v = run.Server(st => st.All("Visitas").Single());
            Assert.Equal(2, v.L("TipoVisita"));
            string s = run.Phone.Screen();
            Assert.Contains("== Invitación detalles ==", s);
            Assert.Contains("/qr/V-" + v.S("Hash"), s);
            run.Phone.Tap("icon:Copy");
            Assert.EndsWith("/qr/V-" + v.S("Hash"), Xamarin.Essentials.Clipboard.GetTextAsync().Result);
        }

        /// <summary>
        /// A supplier pass cannot be saved without the company; the saved one has TipoVisita 4 and
        /// its Empresa set.
        /// </summary>
        [Fact]
        public void R9_SupplierPass()
        {
            using var run = AppRun.Start(Seed());
            run.SignIn("ana", "clave123");
            run.Phone.Tap("Visitas");
            run.Phone.Tap("Nueva visita");
            run.Phone.Tap("VistSupplierLabelBackColor");
            run.Phone.Tap("Guardar visita");
            Assert.Contains("Favor de llenar los datos obligatorios", run.Phone.Screen());
            run.Phone.Tap("Ok");
            run.Phone.Type("Empresa", "Gas Express");
            run.Phone.Tap("Guardar visita");
            string s = run.Phone.Screen();
            var v = run.Server(st => st.All("Visitas").Single());
            Assert.Equal(4, v.L("TipoVisita"));
            Assert.Equal("Gas Express", v.S("Empresa"));
            Assert.Contains("Gas Express", s);
        }

        /// <summary>
        /// Three tabs filter home 1's invitations, and the invitation of family 2 never shows. The
        /// default tab lists the upcoming one, 'Favoritas' shows the favourite from 60 days ago,
        /// and 'Del mes' leaves that one out, since 60 days always falls in an earlier month.
        /// </summary>
        [Fact]
        public void R11_BrowseInvitations()
        {
            using var run = AppRun.Start(Seed(extra: @",
                'Visitas': [ { 'Id': 1, 'Name': 'Carlos Méndez', 'TipoVisita': 1, 'Fecha': 'hoy', 'FechaCaducidad': 'hoy+3', 'FamiliaId': 1, 'ResidenteId': 1, 'Hash': 'a1', 'EstadoCancelar': 0 },
                    { 'Id': 2, 'Name': 'Lucía Favorita', 'TipoVisita': 1, 'Fecha': 'hoy-60', 'FechaCaducidad': 'hoy-59', 'Favorito': true, 'FamiliaId': 1, 'ResidenteId': 1, 'Hash': 'a2', 'EstadoCancelar': 0 },
                    { 'Id': 3, 'Name': 'Ajena', 'TipoVisita': 1, 'Fecha': 'hoy+1', 'FechaCaducidad': 'hoy+2', 'FamiliaId': 2, 'ResidenteId': 9, 'Hash': 'a3', 'EstadoCancelar': 0 } ]"));
            run.SignIn("ana", "clave123");
            run.Phone.Tap("Visitas");
            string s = run.Phone.Screen();
            Assert.Contains("Carlos Méndez", s);
            Assert.DoesNotContain("Lucía Favorita", s);
            Assert.DoesNotContain("Ajena", s);
            run.Phone.Tap("Favoritas");
            s = run.Phone.Screen();
            Assert.Contains("Lucía Favorita", s);
            run.Phone.Tap("Del mes");
            s = run.Phone.Screen();
            Assert.Contains("Carlos Méndez", s);
            Assert.DoesNotContain("Lucía Favorita", s);
        }

        /// <summary>
        /// Sharing a QR invitation writes an image file that the ZXing scanner page decodes to 'V-'
        /// plus the hash. An invitation with TipoInvitacion 1 shares a greeting text and a link
        /// ending with its hash instead.
        /// </summary>
        [Fact]
        public void R12_ViewAndShareInvitation()
        {
            using var run = AppRun.Start(Seed(", 'QrsNuevos': true", @",
                'Visitas': [ { 'Id': 1, 'Name': 'Carlos Méndez', 'Placas': 'ABC-123', 'TipoVisita': 1, 'Fecha': 'hoy+2', 'FechaCaducidad': 'hoy+3', 'FamiliaId': 1, 'ResidenteId': 1, 'Hash': 'a1b2', 'EstadoCancelar': 0,
                    'NumeroUsosQR': 1, 'EntradasRestantes': 1, 'SalidasRestantes': 1 },
                    { 'Id': 2, 'Name': 'Lina Ortiz', 'TipoVisita': 6, 'TipoInvitacion': 1, 'Fecha': 'hoy+2', 'FechaCaducidad': 'hoy+3', 'FamiliaId': 1, 'ResidenteId': 1, 'Hash': 'c3d4', 'EstadoCancelar': 0,
                    'NumeroUsosQR': 1, 'EntradasRestantes': 1, 'SalidasRestantes': 1 } ]"));
            run.SignIn("ana", "clave123");
            run.Phone.Tap("Visitas");
            run.Phone.Tap("Carlos Méndez");
            string s = run.Phone.Screen();
            Assert.Contains("== Detalles invitación ==", s);
            Assert.Contains("ABC-123", s);
            // Clears the recorded shares so that Single sees only what this tap shares.
            Xamarin.Essentials.PhoneState.Shared.Clear();
            run.Phone.Tap("icon:Share");
            var shared = Xamarin.Essentials.PhoneState.Shared.OfType<Xamarin.Essentials.ShareFileRequest>().Single();
            // The saved picture is the invitation's QR, as the booth's scanner reads it.
            Assert.Equal("V-a1b2", run.Phone.Ui.Invoke(() => new ZXing.Net.Mobile.Forms.ZXingScannerPage().Scan(shared.File.FullPath)?.Text));
            // An access-link invitation shares its link instead of the QR picture.
            run.Phone.Back();
            run.Phone.Tap("Lina Ortiz");
            Assert.Contains("Comparte la invitación", run.Phone.Screen());
            run.Phone.Tap("icon:Share");
            var link = Xamarin.Essentials.PhoneState.Shared.OfType<Xamarin.Essentials.ShareTextRequest>().Single();
            Assert.EndsWith("/qr/V-c3d4", link.Uri);
            Assert.StartsWith("Hola, Lina Ortiz.", link.Text);
        }

        /// <summary>
        /// One upcoming event of home 1 with three guests: one accepted (Estado 1, with a hash) and
        /// two pending requests (Estado 0).
        /// </summary>
        private const string Evento = @",
            'Eventos': [ { 'Id': 1, 'Nombre': 'Posada', 'Descripcion': 'En el jardín', 'IdentificadorEvento': 'evt01', 'Creador': 'Ana García', 'CreadorId': 1, 'FamiliaId': 1, 'Estado': 0,
                'AddedDate': 'hoy-2', 'FechaInicio': 'hoy+5T17:00', 'Hora': '17:00:00', 'FechaFin': 'hoy+5T22:00', 'HoraFin': '22:00:00' } ],
            'Invitados': [ { 'Id': 1, 'EventoId': 1, 'NombreVisita': 'Laura Díaz', 'CorreoElectronico': 'laura@example.com', 'AddedDate': 'hoy-1', 'Estado': 1, 'EstadoCancelar': 0, 'Hash': 'aa11' },
                { 'Id': 2, 'EventoId': 1, 'NombreVisita': 'Roberto Ruiz', 'CorreoElectronico': 'roberto@example.com', 'AddedDate': 'hoy', 'Estado': 0, 'EstadoCancelar': 0 },
                { 'Id': 3, 'EventoId': 1, 'NombreVisita': 'Marta Solís', 'CorreoElectronico': 'marta@example.com', 'AddedDate': 'hoy', 'Estado': 0, 'EstadoCancelar': 0 } ]";

        /// <summary>
        /// Events open from the options tab, so each event test reaches them from Home after
        /// sign-in.
        /// </summary>
        private static void OpenEvents(AppRun run)
        {
            run.Phone.Tap("Opciones");
            run.Phone.Tap("Eventos");
        }

        /// <summary>
        /// An event needs a name. The unnamed time pickers #4 and #6 set its start and end, stored
        /// as '18:30:00' and '23:15:00', and both the shown and the copied link end with its
        /// IdentificadorEvento.
        /// </summary>
        [Fact]
        public void R17_CreateEventAndShareLink()
        {
            using var run = AppRun.Start(Seed());
            run.SignIn("ana", "clave123");
            OpenEvents(run);
            run.Phone.Tap("PlusIcon1x");
            run.Phone.Tap("Aceptar");
            Assert.Contains("Escriba el nombre del evento", run.Phone.Screen());
            run.Phone.Tap("Ok");
            run.Phone.Type("Nombre del evento", "Posada navideña");
            // The time pickers have no name: the screen numbers them.
            Assert.Contains("[time ] 00:00 #4", run.Phone.Screen());
            run.Phone.Type("#4", "18:30");
            run.Phone.Type("#6", "23:15");
            run.Phone.Tap("Aceptar");
            string s = run.Phone.Screen();
            var e = run.Server(st => st.All("Eventos").Single());
            Assert.Equal("Posada navideña", e.S("Nombre"));
            Assert.Equal("18:30:00", e.S("Hora"));
            Assert.Equal("23:15:00", e.S("HoraFin"));
            Assert.Contains("Evento/Preregistro?idEvento=" + e.S("IdentificadorEvento"), s);
            run.Phone.Tap("Copiar");
            Assert.EndsWith("Evento/Preregistro?idEvento=" + e.S("IdentificadorEvento"), Xamarin.Essentials.Clipboard.GetTextAsync().Result);
        }

        /// <summary>
        /// The list shows home 1's two events, with the Estado 2 event marked 'Cancelado', and
        /// leaves out another creator's event. Asking for an invitation to the past event is
        /// refused.
        /// </summary>
        [Fact]
        public void R18_ListEvents()
        {
            using var run = AppRun.Start(Seed(extra: @",
                'Eventos': [ { 'Id': 1, 'Nombre': 'Posada', 'CreadorId': 1, 'FamiliaId': 1, 'Estado': 0, 'FechaInicio': 'hoy+5T17:00', 'FechaFin': 'hoy+5T22:00' },
                    { 'Id': 2, 'Nombre': 'Carne asada', 'CreadorId': 1, 'FamiliaId': 1, 'Estado': 2, 'FechaInicio': 'hoy-5T17:00', 'FechaFin': 'hoy-5T22:00' },
                    { 'Id': 3, 'Nombre': 'Ajeno', 'CreadorId': 9, 'FamiliaId': 2, 'Estado': 0, 'FechaInicio': 'hoy+1', 'FechaFin': 'hoy+2' } ]"));
            run.SignIn("ana", "clave123");
            OpenEvents(run);
            string s = run.Phone.Screen();
            Assert.Contains("Posada", s);
            Assert.Contains("Carne asada", s);
            Assert.Contains("Cancelado", s);
            Assert.DoesNotContain("Ajeno", s);
            // A finished event takes no invitation.
            run.Phone.Tap("Carne asada");
            run.Phone.Answer("Invitación");
            Assert.Contains("El evento ya terminó", run.Phone.Screen());
        }

        /// <summary>
        /// Changing only the end date, to six days from today, keeps the event's 22:00 end time, so
        /// FechaFin becomes that date plus 22 hours and the screen shows the new day.
        /// </summary>
        [Fact]
        public void R19_EditEventDates()
        {
            using var run = AppRun.Start(Seed(extra: Evento));
            run.SignIn("ana", "clave123");
            OpenEvents(run);
            run.Phone.Tap("Posada");
            run.Phone.Answer("Editar fechas");
            var fin = DateTime.Today.AddDays(6);
            run.Phone.Type("Termina", fin.ToString("yyyy-MM-dd"));
            run.Phone.Tap("Aceptar");
            string s = run.Phone.Screen();
            Assert.Equal(fin.AddHours(22), run.Server(st => st.Find("Eventos", 1).T("FechaFin")));
            Assert.Contains("Fin del evento · " + fin.Day + " ", s);
        }

        /// <summary>
        /// Cancelling sets the event's Estado to 2 on the server, and the list marks it
        /// 'Cancelado'.
        /// </summary>
        [Fact]
        public void R20_CancelEvent()
        {
            using var run = AppRun.Start(Seed(extra: Evento));
            run.SignIn("ana", "clave123");
            OpenEvents(run);
            // The session has expired meanwhile: the cancel is sent again with a renewed token.
            run.Server(st => st.All("Tokens").Last()["Expira"] = DateTime.Now.AddMinutes(-1).ToString("s"));
            run.Phone.Tap("Posada");
            run.Phone.Answer("Cancelar evento");
            string s = run.Phone.Screen();
            Assert.Equal(2, run.Server(st => st.Find("Eventos", 1).L("Estado")));
            Assert.Contains("Cancelado", s);
        }

        /// <summary>
        /// The requests page lists both pending guests. Accepting the first and rejecting the next
        /// leaves the states 1, 1, 2 in seed order, and only the accepted guest is mailed.
        /// </summary>
        [Fact]
        public void R21_AcceptOrDenyGuestRequests()
        {
            using var run = AppRun.Start(Seed(extra: Evento));
            run.SignIn("ana", "clave123");
            OpenEvents(run);
            run.Phone.Tap("Posada");
            run.Phone.Answer("Solicitudes de registro");
            string s = run.Phone.Screen();
            Assert.Contains("Roberto Ruiz", s);
            Assert.Contains("Marta Solís", s);
            run.Phone.Tap("Aceptar");
            s = run.Phone.Screen();
            run.Phone.Tap("Rechazar");
            s = run.Phone.Screen();
            Assert.Equal(new long[] { 1, 1, 2 }, run.Server(st => st.All("Invitados").Select(g => g.L("Estado")).ToArray()));
            Assert.Equal("roberto@example.com", run.Server(st => st.All("Correos").Single().S("Para")));
        }

        /// <summary>
        /// A category-12 notice opens the requests page for event 1, given as Id2. After going
        /// back, saving new dates reloads the list without opening that page again, so the
        /// requesting guest is absent and the event is still listed.
        /// </summary>
        [Fact]
        public void R21_RequestNoticeOpensRequestsOnce()
        {
            using var run = AppRun.Start(Seed(extra: Evento + @", 'Notificaciones': [ { 'Id': 1, 'NotifyId': 1, 'Id2': 1, 'Category': 12,
                'Title': 'Nueva solicitud para Posada', 'Body': 'Roberto Ruiz solicita registro', 'Author': 'Admin', 'When': 'hoy+1T08:00' } ]"));
            run.SignIn("ana", "clave123");
            run.Phone.Tap("Notificaciones");
            run.Phone.Tap("Nueva solicitud para Posada");
            string s = run.Phone.Screen();
            Assert.Contains("Roberto Ruiz", s);
            run.Phone.Back();
            // Saving new dates reloads the list, which opens no requests page again.
            run.Phone.Tap("Posada");
            run.Phone.Answer("Editar fechas");
            run.Phone.Type("Termina", DateTime.Today.AddDays(6).ToString("yyyy-MM-dd"));
            run.Phone.Tap("Aceptar");
            s = run.Phone.Screen();
            Assert.DoesNotContain("Roberto Ruiz", s);
            Assert.Contains("Posada", s);
        }

        /// <summary>
        /// Resending the accepted guest's QR mails the guest's own address, and cancelling that
        /// guest's invitation sets EstadoCancelar to 1.
        /// </summary>
        [Fact]
        public void R22_ResendOrCancelGuestQr()
        {
            using var run = AppRun.Start(Seed(extra: Evento));
            run.SignIn("ana", "clave123");
            OpenEvents(run);
            run.Phone.Tap("Posada");
            run.Phone.Answer("Lista de invitados");
            run.Phone.Tap("Laura Díaz");
            run.Phone.Answer("Reenviar QR");
            string s = run.Phone.Screen();
            Assert.Contains("Correo enviado", s);
            Assert.Equal("laura@example.com", run.Server(st => st.All("Correos").Single().S("Para")));
            run.Phone.Tap("Ok");
            run.Phone.Tap("Laura Díaz");
            run.Phone.Answer("Cancelar invitación");
            s = run.Phone.Screen();
            Assert.Equal(1, run.Server(st => st.Find("Invitados", 1).L("EstadoCancelar")));
        }

        /// <summary>
        /// Three home 1 invitations: a visitor pass, a supplier pass, and a 20-day staff pass for
        /// Dia 1 from 08:00 to 14:00.
        /// </summary>
        private const string Visitas = @",
            'Visitas': [ { 'Id': 1, 'Name': 'Carlos Méndez', 'Placas': 'ABC-123', 'TipoVisita': 1, 'Fecha': 'hoy+2', 'FechaCaducidad': 'hoy+3', 'FamiliaId': 1, 'ResidenteId': 1, 'Hash': 'a1', 'EstadoCancelar': 0, 'NumeroUsosQR': 1, 'EntradasRestantes': 1, 'SalidasRestantes': 1 },
                { 'Id': 2, 'Name': 'Gas Express', 'Empresa': 'Gas Express', 'TipoVisita': 4, 'Fecha': 'hoy+1', 'FechaCaducidad': 'hoy+2', 'FamiliaId': 1, 'ResidenteId': 1, 'Hash': 'a2', 'EstadoCancelar': 0 },
                { 'Id': 3, 'Name': 'Rosa Limpieza', 'TipoVisita': 5, 'Fecha': 'hoy', 'FechaCaducidad': 'hoy+20', 'FamiliaId': 1, 'ResidenteId': 1, 'Hash': 'a3', 'EstadoCancelar': 0, 'NumeroUsosQR': 1, 'EntradasRestantes': 1, 'SalidasRestantes': 1,
                    'HorarioVisita': [ { 'Dia': 1, 'Activo': true, 'HoraInicio': '08:00:00', 'HoraFin': '14:00:00' } ] } ]";

        /// <summary>
        /// The star stores Favorito true on invitation 1 and confirms it on screen.
        /// </summary>
        [Fact]
        public void R13_MarkFavourite()
        {
            using var run = AppRun.Start(Seed(extra: Visitas));
            run.SignIn("ana", "clave123");
            run.Phone.Tap("Visitas");
            run.Phone.Tap("Carlos Méndez");
            run.Phone.Tap("icon:Star");
            Assert.Contains("Visita agregada a favoritos", run.Phone.Screen());
            Assert.True(run.Server(st => st.Find("Visitas", 1).B("Favorito")));
        }

        /// <summary>
        /// The invitation whose entry was used (UsoEntrada) shows no delete button. Deleting the
        /// unused one removes it from the server, and the month list later loads without it.
        /// </summary>
        [Fact]
        public void R14_DeleteInvitation()
        {
            using var run = AppRun.Start(Seed(extra: @",
                'Visitas': [ { 'Id': 1, 'Name': 'Carlos Méndez', 'TipoVisita': 1, 'Fecha': 'hoy', 'FechaCaducidad': 'hoy+1', 'FamiliaId': 1, 'ResidenteId': 1, 'Hash': 'a1', 'EstadoCancelar': 0 },
                    { 'Id': 2, 'Name': 'Lucía Vega', 'TipoVisita': 1, 'Fecha': 'hoy', 'FechaCaducidad': 'hoy+1', 'FamiliaId': 1, 'ResidenteId': 1, 'Hash': 'a2', 'EstadoCancelar': 0, 'UsoEntrada': true, 'FechaEntrada': 'hoy' } ]"));
            run.SignIn("ana", "clave123");
            run.Phone.Tap("Visitas");
            run.Phone.Tap("Del mes");
            run.Phone.Tap("Lucía Vega");
            Assert.DoesNotContain("icon:Trash", run.Phone.Screen());
            run.Phone.Back();
            run.Phone.Tap("Del mes");
            run.Phone.Tap("Carlos Méndez");
            run.Phone.Tap("icon:Trash");
            run.Phone.Answer("Borrar");
            Assert.Contains("Visita borrada correctamente", run.Phone.Screen());
            Assert.Null(run.Server(st => st.Find("Visitas", 1)));
            run.Phone.Tap("Ok");
            Thread.Sleep(1700);
            string s = run.Phone.WaitFor("Lucía Vega");
            Assert.DoesNotContain("Carlos Méndez", s);
        }

        /// <summary>
        /// Confirming the cancel on the staff pass sets EstadoCancelar to 1 on invitation 3.
        /// </summary>
        [Fact]
        public void R15_CancelStaffInvitation()
        {
            using var run = AppRun.Start(Seed(extra: Visitas));
            run.SignIn("ana", "clave123");
            run.Phone.Tap("Visitas");
            run.Phone.Tap("Rosa Limpieza");
            run.Phone.Tap("icon:CloseCircle");
            run.Phone.Answer("Si");
            Assert.Equal(1, run.Server(st => st.Find("Visitas", 3).L("EstadoCancelar")));
            Assert.Contains("Invitación cancelada correctamente", run.Phone.Screen());
        }

        /// <summary>
        /// Reusing the staff pass opens a filled form without an error mark. Saving creates a new
        /// invitation, not id 3, with the same name and photo URL and today's date.
        /// </summary>
        [Fact]
        public void R16_ReuseInvitation()
        {
            using var run = AppRun.Start(Seed(extra: Visitas));
            // The staff pass's photo, stored as the server keeps an upload.
            string foto = run.Server(st =>
            {
                using (var bmp = new SkiaSharp.SKBitmap(40, 40))
                using (var data = SkiaSharp.SKImage.FromBitmap(bmp).Encode(SkiaSharp.SKEncodedImageFormat.Jpeg, 80))
                {
                    // Files maps a file name to its bytes and content type, and the pass's Foto
                    // then points at that name under api/archivos on the API's base URL.
                    st.Files["rosa.jpg"] = (data.ToArray(), "image/jpeg");
                }
                // The value of the assignment is returned, so foto holds the URL that the reused
                // pass must keep.
                return (string)(st.Find("Visitas", 3)["Foto"] = run.Api.BaseUrl + "api/archivos/rosa.jpg");
            });
            run.SignIn("ana", "clave123");
            run.Phone.Tap("Visitas");
            run.Phone.Tap("Rosa Limpieza");
            run.Phone.Tap("icon:RefreshCcw");
            string s = run.Phone.Screen();
            Assert.DoesNotContain("! error", s);
            Assert.Contains("[entry Nombre] Rosa Limpieza", s);
            run.Phone.Tap("Guardar empleado");
            var nueva = run.Server(st => st.All("Visitas").Last());
            Assert.NotEqual(3, nueva.L("Id"));
            Assert.Equal("Rosa Limpieza", nueva.S("Name"));
            Assert.Equal(foto, nueva.S("Foto"));
            Assert.Equal(DateTime.Today, nueva.T("Fecha").Date);
            Assert.Contains("== Detalles invitación ==", run.Phone.Screen());
        }

        [Fact]
        public void R16_ReuseRecurringLinkPass()
        {
            // The staff pass becomes a TipoVisita 7 link invitation whose Foto is a bare file
            // name, and reusing it must still save.
            using var run = AppRun.Start(Seed(extra: Visitas.Replace("'TipoVisita': 5,", "'TipoVisita': 7, 'TipoInvitacion': 1, 'Foto': 'rosa.jpg',")));
            run.SignIn("ana", "clave123");
            run.Phone.Tap("Visitas");
            run.Phone.Tap("Rosa Limpieza");
            run.Phone.Tap("icon:RefreshCcw");
            run.Phone.Tap("Guardar visita");
            // The new pass keeps the old one's day and hours.
            string s = run.Phone.Screen();
            // Dia 1 with 08:00 to 14:00 shows as 'Lun' followed by the hours.
            Assert.Contains("Lun\nHorario:\n08:00 - 14:00", s);
            Assert.NotEqual(3, run.Server(st => st.All("Visitas").Last().L("Id")));
        }

        /// <summary>
        /// A staff pass needs a photo and a period within DiasMaximosPermitidoQRs, 30 days in the
        /// seed, so 40 days is refused and 10 accepted. The photo is a 40×40 JPEG written to the
        /// temp folder, and the server keeps exactly one upload for it, which the saved pass's Foto
        /// points to.
        /// </summary>
        [Fact]
        public void R10_StaffPassWithPhoto()
        {
            string photo = Path.Combine(Path.GetTempPath(), "res1-staff.jpg");
            using (var bmp = new SkiaSharp.SKBitmap(40, 40))
            using (var data = SkiaSharp.SKImage.FromBitmap(bmp).Encode(SkiaSharp.SKEncodedImageFormat.Jpeg, 80))
            {
                File.WriteAllBytes(photo, data.ToArray());
            }
            using var run = AppRun.Start(Seed());
            run.SignIn("ana", "clave123");
            run.Phone.Tap("Visitas");
            run.Phone.Tap("Nueva visita");
            run.Phone.Tap("VisitEmployedLabelBackColor");
            run.Phone.Type("Nombre", "Rosa Limpieza");
            run.Phone.Tap("Guardar empleado");
            Assert.Contains("Por favor seleccione o tome una foto de su empleado", run.Phone.Screen());
            run.Phone.Tap("Ok");
            run.Phone.Photo(photo);
            run.Phone.Tap("Tomar foto");
            run.Phone.Tap("L");
            run.Phone.Type("Hasta*", DateTime.Today.AddDays(40).ToString("yyyy-MM-dd"));
            run.Phone.Tap("Guardar empleado");
            Assert.Contains("Los días de visita deben ser menor o igual a 30", run.Phone.Screen());
            run.Phone.Tap("Ok");
            run.Phone.Type("Hasta*", DateTime.Today.AddDays(10).ToString("yyyy-MM-dd"));
            run.Phone.Tap("Guardar empleado");
            string s = run.Phone.Screen();
            var v = run.Server(st => st.All("Visitas").Single());
            Assert.Equal(5, v.L("TipoVisita"));
            Assert.Contains("/api/archivos/", v.S("Foto"));
            Assert.Equal(1, run.Server(st => st.Files.Count));
            Assert.Contains("Rosa Limpieza", s);
        }

        [Fact]
        public void Home_Standing_DecidesRemoteOpening()
        {
            // A debt without a payment agreement turns remote opening off; an agreement keeps it on.
            using var run = AppRun.Start(Seed(extra: @",
                'Movimientos': [ { 'FamiliaId': 1, 'Descripcion': 'Cuota', 'Fecha': 'hoy-3', 'Monto': -850 } ]"));
            // A balance of -850 shows as '-$850.00', and Home offers no door buttons.
            string s = run.SignIn("ana", "clave123");
            Assert.Contains("-$850.00", s);
            Assert.Contains("No hay notificaciones", s);
            Assert.Contains("Apertura remota desactivada", s);
            Assert.DoesNotContain("[button] Entrada", s);
            // With Convenio set, going to Perfil and back to Inicio reloads Home; 'Entrada' then
            // returns and sends exactly one Puerta command.
            run.Server(st => st.Find("Familias", 1)["Convenio"] = true);
            run.Phone.Tap("Perfil");
            run.Phone.Tap("Inicio");
            Assert.DoesNotContain("Apertura remota desactivada", run.Phone.Screen());
            run.Phone.Tap("Entrada");
            Assert.Single(run.Server(st => st.Commands("Puerta").ToList()));
        }

        /// <summary>
        /// With no invitations, each of the three tabs shows its own empty message.
        /// </summary>
        [Fact]
        public void VisitList_NoInvitations_ShowsEmptyTabs()
        {
            using var run = AppRun.Start(Seed());
            run.SignIn("ana", "clave123");
            run.Phone.Tap("Visitas");
            Assert.Contains("No hay visitas próximas", run.Phone.Screen());
            run.Phone.Tap("Favoritas");
            Assert.Contains("No hay visitas favoritas", run.Phone.Screen());
            run.Phone.Tap("Del mes");
            Assert.Contains("No hay visitas este mes", run.Phone.Screen());
        }
    }
}
