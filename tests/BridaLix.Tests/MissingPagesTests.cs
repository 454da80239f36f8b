using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using BridaLix.Models;
using Xamarin.Forms;
using Xunit;

namespace BridaLix.Tests
{
    /// <summary>
    /// Issue 6: the resident shell and the pages, XAML and view models that were missing open and
    /// show their data.
    /// </summary>
    [Collection("Phone")]
    public class MissingPagesTests
    {
        [Fact]
        public async Task MissingPagesOpen()
        {
            var seed = (JsonObject)JsonNode.Parse(@"{
                'Comunidad': { 'Nombre': 'Los Pinos', 'ClienteId': 1 },
                'ConfigsGenerales': { 'HabilitarAperturasRemotas': true, 'MostrarDescripcionBotonesApertura': true, 'UtilizarTecladoParaAcceso': true,
                    'HabilitarInterfon': true, 'IngresosEgresosResidente': true, 'LinkAcceso': true, 'NumeroUsosQr': 1, 'DiasMaximosPermitidoQRs': 30 },
                'Usuarios': [ { 'Id': 1, 'Usuario': 'residente', 'Password': 'clave123', 'Rol': 3, 'FamiliaId': 1, 'IsMain': true, 'UserData': true, 'Name': 'Ana' } ],
                'Familias': [ { 'Id': 1, 'Nombre': 'García', 'Direccion': 'Pinos 12', 'Habilitado': true, 'PasswordTeclado': '4821', 'CodigoInterfon': '012', 'AperturasMes': 60,
                    'ConfigFamilia': { 'Visitas': true } } ],
                'Accesos': [ { 'Id': 1, 'ClienteId': 1, 'Nombre': 'Caseta principal', 'Identificador': 'PANEL-01', 'ClienteWS': 'ws-01', 'EnLinea': true,
                    'ConfiguracionPuertas': [ { 'Nombre': 'E', 'Descripcion': 'Entrada vehicular', 'NumeroPuerta': 1, 'AperturaRemota': true, 'Indice': 1 },
                        { 'Nombre': 'S', 'Descripcion': 'Salida vehicular', 'NumeroPuerta': 2, 'AperturaRemota': true, 'Indice': 2 },
                        { 'Nombre': 'P', 'Descripcion': 'Peatonal', 'NumeroPuerta': 3, 'AperturaRemota': true, 'Indice': 3 },
                        { 'Nombre': 'D', 'Descripcion': 'Sin uso', 'NumeroPuerta': 4, 'AperturaRemota': false, 'Indice': 4 } ] } ],
                'Areas': [ { 'Id': 1, 'Titulo': 'Salón de usos múltiples', 'Descripcion': 'Capacidad 80', 'Costo': '$150', 'CostoHora': 150, 'Tipo': 1,
                    'FechaLimiteReservacion': 'hoy+60', 'Horario': [ { 'Dia': '1', 'HoraInicio': '08:00:00', 'HoraFin': '22:00:00' } ] } ],
                'IngresosEgresos': [ { 'Id': 1, 'Tipo': 'Ingreso', 'Descripcion': 'Cuotas de mantenimiento', 'Cantidad': 42500, 'Fecha': 'hoy-3', 'Categoria': 'Cuotas' },
                    { 'Id': 2, 'Tipo': 'Egreso', 'Descripcion': 'Jardinería', 'Cantidad': 8000, 'Fecha': 'hoy-2', 'Categoria': 'Mantenimiento', 'NumeroFactura': 'F-221' } ]
            }".Replace('\'', '"'));
            using var api = ApiServer.Host.Start(seed, 0);
            Environment.SetEnvironmentVariable("BRIDALIX_API_URL", api.BaseUrl);
            var phone = BridaLix.Start.Program.Setup(Path.Combine(Path.GetTempPath(), "bridalix-pages-" + Guid.NewGuid().ToString("N")));

            // Signed in on this device, the resident lands on the tabbed MainPage.
            string device = phone.Ui.Invoke(() => App.DeviceLoginCode.deviceCode);
            var body = new JsonObject { ["Usuario"] = "residente", ["Password"] = "clave123", ["DeviceLoginCode"] = device };
            using var http = new HttpClient();
            var response = await http.PostAsync(api.BaseUrl + "api/Account/Login_V2_0_5", new StringContent(body.ToJsonString(), Encoding.UTF8, "application/json"));
            var login = JsonNode.Parse(await response.Content.ReadAsStringAsync());
            phone.Ui.Invoke(() =>
            {
                App.LoginUserStatus.TokenString = (string)login["Token"];
                App.LoginUserStatus.UserType = 3;
                App.LoginUserStatus.ExisteToken = true;
                Application.Current.MainPage = new NavigationPage(new MainPage());
            });
            string screen = phone.WaitFor("Entrada vehicular");
            Assert.Contains("== Inicio ==", screen);
            Assert.True(screen.Contains("4821"), screen);

            phone.Tap("Visitas");
            phone.Tap("Nueva visita");
            Assert.Contains("Guardar visita", phone.Screen());
            phone.Tap("Empleado");
            Assert.Contains("Guardar empleado", phone.Screen());
            phone.Back();

            phone.Tap("Notificaciones");
            Assert.Contains("== Centro de notificaciones ==", phone.Screen());
            phone.Tap("Perfil");
            Assert.Contains("== Perfil ==", phone.Screen());
            phone.Tap("Opciones");
            phone.Tap("Áreas comunes");
            Assert.Contains("Salón de usos múltiples", phone.WaitFor("Salón de usos múltiples"));
            phone.Tap("Salón de usos múltiples");
            Assert.Contains("== Reservar ==", phone.Screen());
            phone.Back();
            phone.Back();

            var opened = new List<string>();
            void Open(Func<Page> page, string expected)
            {
                phone.Ui.Invoke(() => Application.Current.MainPage.Navigation.PushAsync(page()));
                opened.Add(phone.WaitFor(expected));
                Assert.Contains(expected, opened[opened.Count - 1]);
                phone.Back();
            }
            var detalle = new IngresoEgresoDetallesModel { Descripcion = "Jardinería", Cantidad = "$8,000.00", NumeroFactura = "F-221", Imagen = "recibo.png" };
            Open(() => new IngresosEgresosDetailsPage(Resx.AppResources.Income, 2), "Cuotas de mantenimiento");
            Open(() => new Views.IngresosyEgresos.EgresoDetailsPage(detalle), "F-221");
            Open(() => new Views.IngresosyEgresos.IngresoDetailsPage(detalle), "Jardinería");
            Open(() => new PreviewPage("recibo.png"), "");
            Open(() => new FacebookProfilePage(), "Continuar");
            Open(() => new NotificationsItemCasetaPage(new Post { Title = "Aviso de caseta", Body = "¡Su visita ha llegado!" }), "¡Su visita ha llegado!");
            Open(() => new Views.Visits.VisitEmployedDetails(new VisitModel { Name = "Rosa", HorarioVisita = new List<HorarioVisitaModel> { new HorarioVisitaModel() } }, false), "Rosa");
            Open(() => new Views.Registro.RegisterPage(), "Crear cuenta");
            Open(() => new Views.Registro.RegisterPageCode("nuevo1", "ABC123"), "ABC123");
            Open(() => new Views.Login.CodeSignIn(new Register { CodigoActivacion = "XYZ789" }), "XYZ789");
            Open(() => new Views.Login.RegisterByFacebook(new Register { Nombre = "Luis" }), "Crear Cuenta y generar código");
            Open(() => new ReglamentoPage(new ReglamentoModel { Nombre = "Reglamento interno", Reglamento = "Velocidad máxima 20 km/h" }, false), "Reglamento interno");
            Open(() => new ConfigurationFamilyPage(), "Configuraciones");
            Open(() => new AchievementView(), "Logros");
            Open(() => new MensajePage2(), "Chat");
        }
    }
}
