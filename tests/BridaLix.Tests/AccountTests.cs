/*
 * Drives the app's sign-in, start-up routing and account screens end to end. Each test seeds the
 * server's JSON data with Seed, starts the app through AppRun, acts on the phone by visible labels
 * (Type, Tap, Toggle, Answer, Back) and then checks both the rendered screen text and the server's
 * records read back through run.Server. Restart builds a second phone on the same data folder, so
 * what the app saved decides where the next start lands. Expire back-dates every token so the next
 * request meets an expired session, which the renewal tests build on. The Phone collection keeps
 * these tests from running in parallel with others in that collection.
 */
using ApiServer;
using BridaLix.Repositories;
using Xunit;

namespace BridaLix.Tests
{
    /// <summary>
    /// The start and account (S) jobs, run from the app's start against the backend stand-in.
    /// </summary>
    [Collection("Phone")]
    public class AccountTests
    {
        // One home: Ana (main account), Luis and Sofía (blocked); {0} = extra users, {1} = extra collections.
        private static string Seed(string users = "", string extra = "") => @"{
            'Comunidad': { 'Nombre': 'Los Pinos', 'ClienteId': 1 },
            'ConfigsGenerales': { 'HabilitarEventos': true, 'UtilizarTecladoParaAcceso': true, 'ActivarDesactivarTarjetasConfigFamilia': true, 'RegistroGuardiaConfiguracionFamilia': true },
            'Usuarios': [
                { 'Id': 1, 'Usuario': 'residente', 'Password': 'clave123', 'Rol': 3, 'FamiliaId': 1, 'IsMain': true, 'UserData': true,
                  'Name': 'Ana', 'LastName': 'García', 'Email': 'ana@example.com', 'Phono': '+525512345678' },
                { 'Id': 2, 'Usuario': 'luis', 'Password': 'luis123', 'Rol': 4, 'FamiliaId': 1, 'IsMain': false, 'UserData': true, 'Name': 'Luis', 'Email': 'luis@example.com' },
                { 'Id': 3, 'Usuario': 'sofia', 'Password': 'sofia123', 'Rol': 4, 'FamiliaId': 1, 'IsMain': false, 'UserData': true, 'Name': 'Sofía', 'Bloqueado': true }" + users + @" ],
            'Familias': [ { 'Id': 1, 'Nombre': 'García', 'Direccion': 'Pinos 12', 'Habilitado': true, 'PasswordTeclado': '4821',
                'ConfigFamilia': { 'MensajesGuardia': true, 'CompartirFavoritos': false, 'TarjetasAcceso': true, 'Visitas': true } } ]" + extra + "}";

        /// <summary>
        /// Builds a fresh phone from the same data folder, as a cold start does: what the app saved
        /// there (token, role, accepted terms) decides the first screen, while the server's data
        /// stays as it is.
        /// </summary>
        private static PhoneHost.Phone Restart(AppRun run) => BridaLix.Start.Program.Setup(run.Phone.DataFolder);

        /// <summary>
        /// Start routing: the login page first, then, after a restart with the stored session, the
        /// resident's home, which shows the family's seeded keypad PIN 4821.
        /// </summary>
        [Fact]
        public void S1_LandOnTheRightScreenAndResume()
        {
            using var run = AppRun.Start(Seed());
            Assert.Contains("Iniciar sesión", run.Phone.Screen());
            Assert.Contains("== Inicio ==", run.SignIn("residente", "clave123"));

            // The stored token and role open the resident's home on the next start, without the login page.
            var phone = Restart(run);
            Assert.Contains("4821", phone.Screen());
            Assert.DoesNotContain("Iniciar sesión", phone.Screen());

            // Back from the background the home asks again for the keypad PIN.
            phone.Sleep();
            // The PIN changes only on the server while the phone is asleep, so seeing 7310 after
            // Resume shows the home fetched it again.
            run.Server(st => st.Find("Familias", 1)["PasswordTeclado"] = "7310");
            phone.Resume();
            Assert.Contains("7310", phone.WaitFor("7310"));
        }

        [Fact]
        public void S1_StartRoutesByRoleAndTerms()
        {
            // Adds user 9 with role 5 and no family: the guard's account.
            using var run = AppRun.Start(Seed(",{ 'Id': 9, 'Usuario': 'guardia', 'Password': 'guardia123', 'Rol': 5, 'Name': 'Pedro' }"));
            run.Phone.Type("Usuario", "residente");
            run.Phone.Type("Contraseña", "clave123");
            run.Phone.Tap("Iniciar sesión");
            // Terms refused: the token is kept, but the next start stops at the terms page again.
            run.Phone.Tap("Aceptar");
            // Ok closes the must-accept message; the terms stay refused.
            run.Phone.Tap("Ok");
            var phone = Restart(run);
            // The restarted phone reopens at the terms page, so a stored token alone does not get
            // past the gate.
            Assert.Contains("Acepto las políticas", phone.Screen());
            // Cancelar on the terms page leads back to the login form, where the guard then signs
            // in.
            phone.Tap("Cancelar");

            // A guard's stored token opens the booth's page.
            phone.Type("Usuario", "guardia");
            phone.Type("Contraseña", "guardia123");
            phone.Tap("Iniciar sesión");
            // Ticking checkBox accepts the terms; Aceptar then routes by role to the booth page,
            // recognised by its MapPin button.
            phone.Toggle("checkBox");
            phone.Tap("Aceptar");
            Assert.Contains("[button] icon:MapPin", phone.Screen());
            // After a restart the guard's stored role opens the booth page directly.
            var guard = Restart(run).Screen();
            Assert.Contains("[button] icon:MapPin", guard);
            Assert.DoesNotContain("Iniciar sesión", guard);
        }

        [Fact]
        public void S3_LogInWithUserAndPassword()
        {
            // A wrong password shows the error dialog, which is closed with Ok before the next
            // attempt.
            using var run = AppRun.Start(Seed());
            run.Phone.Type("Usuario", "residente");
            run.Phone.Type("Contraseña", "mala");
            run.Phone.Tap("Iniciar sesión");
            Assert.Contains("Usuario o contraseña incorrecta.", run.Phone.Screen());
            run.Phone.Tap("Ok");

            var home = run.SignIn("residente", "clave123");
            Assert.Contains("== Inicio ==", home);
            Assert.Contains("4821", home);
            // A Tokens record for user 1 shows the server issued a session on the successful
            // sign-in.
            Assert.True(run.Server(st => st.All("Tokens").Any(t => t.L("UsuarioId") == 1)));
        }

        [Fact]
        public void S3_BlockedAccountIsTurnedAway()
        {
            // Sofía is seeded with Bloqueado true: correct credentials still end at the blocked
            // message, and after Ok the login button is back.
            using var run = AppRun.Start(Seed());
            run.Phone.Type("Usuario", "sofia");
            run.Phone.Type("Contraseña", "sofia123");
            run.Phone.Tap("Iniciar sesión");
            Assert.Contains("Su cuenta ha sido bloqueada.", run.Phone.Screen());
            run.Phone.Tap("Ok");
            Assert.Contains("[button] Iniciar sesión", run.Phone.Screen());
        }

        [Fact]
        public void S4_AcceptTermsAndPermissions()
        {
            using var run = AppRun.Start(Seed());
            run.Phone.Type("Usuario", "residente");
            run.Phone.Type("Contraseña", "clave123");
            run.Phone.Tap("Iniciar sesión");
            // Back does not leave the gate.
            run.Phone.Back();
            // Tapping Aceptar before ticking checkBox gives the must-accept message.
            run.Phone.Tap("Aceptar");
            Assert.Contains("debe aceptar los términos", run.Phone.Screen());
            run.Phone.Tap("Ok");

            // The permission switches are toggled before the terms box; once accepted,
            // notifications count as allowed.
            run.Phone.Toggle("Notificaciones");
            run.Phone.Toggle("Cámara");
            run.Phone.Toggle("checkBox");
            run.Phone.Tap("Aceptar");
            Assert.Contains("== Inicio ==", run.Phone.Screen());
            Assert.True(run.Phone.NotificationsAllowed);
            // Single fails unless accepting registered exactly one device, which belongs to user 1
            // on Android.
            var device = run.Server(st => st.All("Dispositivos").Single());
            Assert.Equal(1, device.L("UsuarioId"));
            Assert.Equal("Android", device.S("Plataforma"));
        }

        [Fact]
        public void S5_CompleteResidentDataAfterFirstLogin()
        {
            // User 4 has UserData false, so the first sign-in opens the complete-your-data page
            // instead of the home.
            using var run = AppRun.Start(Seed(",{ 'Id': 4, 'Usuario': 'nuevo', 'Password': 'nuevo123', 'Rol': 3, 'FamiliaId': 1, 'IsMain': false, 'UserData': false, 'Name': 'Eva' }"));
            Assert.Contains("¡Ya casi estamos listos!", run.SignIn("nuevo", "nuevo123"));
            run.Phone.Type("Apellidos*", "Ruiz");
            run.Phone.Type("Teléfono*", "55123");
            run.Phone.Type("Correo*", "eva@example.com");
            run.Phone.Tap("Aceptar");
            run.Phone.Tap("Ok");
            // Five digits fail the ten-digit minimum, and the message stays on the page after the
            // dialog is closed.
            Assert.Contains("El número telefónico debe tener como mínimo diez dígitos", run.Phone.Screen());

            run.Phone.Type("Teléfono*", "5512345678");
            // Tapping the +52 code opens a list; choosing 57 changes the prefix stored with the
            // number.
            run.Phone.Tap("+52");
            run.Phone.Answer("57 - Colombia");
            run.Phone.Tap("Aceptar");
            Assert.Contains("== Inicio ==", run.Phone.Screen());
            var user = run.Server(st => st.Find("Usuarios", 4));
            // The stored phone is dial code plus number: "+57" + "5512345678" = "+575512345678";
            // UserData turns true so the page is not shown again.
            Assert.Equal("+575512345678", user.S("Phono"));
            Assert.Equal("Ruiz", user.S("LastName"));
            Assert.True(user.B("UserData"));
            // The phone is kept on the device once, with its dialling code.
            Assert.Equal("+575512345678", run.Phone.Ui.Invoke(() => new UserRepository().UserData.Phono));
        }

        [Fact]
        public void S13_SeeProfileFamilyAndHomes()
        {
            // Ana is the main account of family 1, so the profile shows the community, the address
            // and both members, blocked Sofía included; with members present there is no offer to
            // add one.
            using var run = AppRun.Start(Seed());
            run.SignIn("residente", "clave123");
            run.Phone.Tap("Perfil");
            var screen = run.Phone.Screen();
            Assert.Contains("Cuenta principal", screen);
            Assert.Contains("Los Pinos", screen);
            Assert.Contains("Pinos 12", screen);
            Assert.Contains("luis", screen);
            Assert.Contains("sofia", screen);
            Assert.DoesNotContain("Agregar familiar", screen);
        }

        [Fact]
        public void S13_ProfileAloneAsksToAddFamily()
        {
            // The replaced text appears in both Luis's and Sofía's records and Replace changes
            // every occurrence, so both move to family 2 and Ana is left alone in hers.
            using var run = AppRun.Start(Seed().Replace("'FamiliaId': 1, 'IsMain': false", "'FamiliaId': 2, 'IsMain': false"));
            run.SignIn("residente", "clave123");
            run.Phone.Tap("Perfil");
            Assert.Contains("Agregar familiar", run.Phone.Screen());
            Assert.DoesNotContain("luis", run.Phone.Screen());
        }

        [Fact]
        public void S14_EditProfileAndPhoto()
        {
            using var run = AppRun.Start(Seed());
            run.SignIn("residente", "clave123");
            run.Phone.Tap("Perfil");
            // icon:Edit switches the profile to its form; "ana@" fails validation and the profile
            // error is shown.
            run.Phone.Tap("icon:Edit");
            run.Phone.Type("Correo*", "ana@");
            run.Phone.Tap("Guardar");
            Assert.Contains("Datos del perfil incorrectos", run.Phone.Screen());
            run.Phone.Tap("Ok");

            run.Phone.Type("Correo*", "ana.g@example.com");
            run.Phone.Type("Nombre", "Ana María");
            // The picture is handed to the phone before icon:Image is tapped, so the picker
            // returns it.
            run.Phone.Photo(Picture());
            run.Phone.Tap("icon:Image");
            run.Phone.Tap("Guardar");
            Assert.Contains("Perfil guardado", run.Phone.Screen());
            run.Phone.Tap("Ok");
            Assert.Contains("Ana María", run.Phone.Screen());
            var user = run.Server(st => st.Find("Usuarios", 1));
            Assert.Equal("ana.g@example.com", user.S("Email"));
            // The saved photo is referenced by a /api/archivos/ URL, and the server holds exactly
            // one file with bytes in it.
            Assert.Contains("/api/archivos/", user.S("Foto"));
            Assert.True(run.Server(st => st.Files.Values.Single().Item1.Length) > 0);
        }

        [Fact]
        public void S15_AddExtraFamilyAccount()
        {
            using var run = AppRun.Start(Seed());
            run.SignIn("residente", "clave123");
            run.Phone.Tap("Perfil");
            run.Phone.Tap("lblAddFamily");
            // "abc" fails the password format, so no account is created.
            run.Phone.Type("password", "abc");
            run.Phone.Type("confirmPassword", "abc");
            run.Phone.Tap("Guardar");
            Assert.Contains("La contraseña no tiene el formato correcto", run.Phone.Screen());
            run.Phone.Tap("Ok");

            run.Phone.Type("password", "clave99");
            run.Phone.Type("confirmPassword", "clave99");
            run.Phone.Tap("Guardar");
            // The new account's name is the main user's plus a number: with users 1 to 3 seeded it
            // comes out as residente.4.
            Assert.Contains("residente.4", run.Phone.Screen());
            var user = run.Server(st => st.All("Usuarios").Single(u => u.S("Usuario") == "residente.4"));
            Assert.Equal("clave99", user.S("Password"));
            // The extra account keeps the password typed and gets role 4, the role of the seeded
            // members.
            Assert.Equal(4, user.L("Rol"));
            // Going Back keeps the new account on the profile's list.
            run.Phone.Back();
            Assert.Contains("residente.4", run.Phone.Screen());
        }

        [Fact]
        public void S16_ChangePassword()
        {
            using var run = AppRun.Start(Seed());
            run.SignIn("residente", "clave123");
            run.Phone.Tap("Perfil");
            run.Phone.Tap("Cambiar contraseña");
            run.Phone.Type("Contraseña", "mala123");
            run.Phone.Type("Nueva contraseña*", "nueva123");
            run.Phone.Type("Confirmar Contraseña", "nueva123");
            run.Phone.Tap("Aceptar");
            // 401 here means a wrong current password, not an expired session.
            Assert.Contains("Contraseña incorrecta", run.Phone.Screen());
            run.Phone.Tap("Ok");

            // Only the current password is retyped; the new and confirm fields keep what the first
            // attempt entered.
            run.Phone.Type("Contraseña", "clave123");
            run.Phone.Tap("Aceptar");
            Assert.Contains("Contraseña cambiada correctamente", run.Phone.Screen());
            // The server now holds the new password.
            Assert.Equal("nueva123", run.Server(st => st.Find("Usuarios", 1).S("Password")));
        }

        [Fact]
        public void S20_LogOut()
        {
            using var run = AppRun.Start(Seed());
            run.SignIn("residente", "clave123");
            run.Phone.Tap("Perfil");
            // Logging out returns to the login page at once.
            run.Phone.Tap("Cerrar sesión");
            Assert.Contains("[button] Iniciar sesión", run.Phone.Screen());
            // The token is gone: the next start opens the login page.
            Assert.Contains("[button] Iniciar sesión", Restart(run).Screen());
        }

        [Fact]
        public void S20_ForcedLogOutWhenTheServerRejectsTheDevice()
        {
            using var run = AppRun.Start(Seed());
            run.SignIn("residente", "clave123");
            // Giving user 1 another phone's login code makes the server reject this phone; the
            // navigation that follows makes requests, and the rejection sends the app back to the
            // login page.
            run.Server(st => st.Find("Usuarios", 1)["DeviceLoginCode"] = "OTRO-TELEFONO");
            run.Phone.Tap("Visitas");
            run.Phone.Tap("Inicio");
            Assert.Contains("[button] Iniciar sesión", run.Phone.Screen());
        }

        [Fact]
        public void S21_DeleteBlockOrUnblockFamilyMember()
        {
            using var run = AppRun.Start(Seed());
            run.SignIn("residente", "clave123");
            run.Phone.Tap("Perfil");
            // Tapping a member opens a choice list; Sofía, seeded blocked, is offered Desbloquear.
            run.Phone.Tap("sofia");
            run.Phone.Answer("Desbloquear");
            Assert.Contains("Usuario desbloqueado", run.Phone.Screen());
            run.Phone.Tap("Ok");
            Assert.False(run.Server(st => st.Find("Usuarios", 3).B("Bloqueado")));

            // Luis is active, so the same list offers Bloquear, and afterwards his record is
            // blocked.
            run.Phone.Tap("luis");
            run.Phone.Answer("Bloquear");
            run.Phone.Tap("Ok");
            Assert.True(run.Server(st => st.Find("Usuarios", 2).B("Bloqueado")));

            run.Phone.Tap("luis");
            // Eliminar deletes the record outright, so Find returns null and the list no longer
            // shows him.
            run.Phone.Answer("Eliminar");
            Assert.Contains("Usuario eliminado", run.Phone.Screen());
            run.Phone.Tap("Ok");
            Assert.DoesNotContain("luis", run.Phone.Screen());
            Assert.Null(run.Server(st => st.Find("Usuarios", 2)));
        }

        [Fact]
        public void S22_ResetMemberPassword()
        {
            using var run = AppRun.Start(Seed());
            run.SignIn("residente", "clave123");
            run.Phone.Tap("Perfil");
            run.Phone.Tap("luis");
            run.Phone.Answer("Restablecer contraseña");
            run.Phone.Type("Contraseña", "luisnuevo1");
            // A confirmation that differs from the new password is refused with a mismatch
            // message.
            run.Phone.Type("Confirmar Contraseña", "otra");
            run.Phone.Tap("Aceptar");
            Assert.Contains("Las contraseña no coincide", run.Phone.Screen());
            run.Phone.Tap("Ok");

            // Only the confirmation is retyped; the password field keeps luisnuevo1.
            run.Phone.Type("Confirmar Contraseña", "luisnuevo1");
            run.Phone.Tap("Aceptar");
            // After the reset the page shows the member's user name together with the new
            // password.
            var screen = run.Phone.Screen();
            Assert.Contains("luis", screen);
            Assert.Contains("luisnuevo1", screen);
            var user = run.Server(st => st.Find("Usuarios", 2));
            Assert.Equal("luisnuevo1", user.S("Password"));
            // The user name stays as it was; only the password is replaced.
            Assert.Equal("luis", user.S("Usuario"));
        }

        [Fact]
        public void S23_RenewTheSessionOnA401()
        {
            using var run = AppRun.Start(Seed());
            run.SignIn("residente", "clave123");
            // Expire back-dates every token, so the Perfil request meets an expired session; the
            // members still load because the app renews the session and repeats the request.
            Expire(run);
            run.Phone.Tap("Perfil");
            Assert.Contains("luis", run.Phone.Screen());
            // The renewal issued a second token for user 1.
            Assert.Equal(2, run.Server(st => st.All("Tokens").Count(t => t.L("UsuarioId") == 1)));

            // The role re-check (nothing in the app starts it) takes a token for the role the server now holds.
            run.Server(st => st.Find("Usuarios", 1)["Rol"] = 4);
            // The check is run through Ui.Invoke on the UI thread, where app code runs.
            run.Phone.Ui.Invoke(() => App.VerificarRol.Verificar());
            run.Phone.Settle();
            Assert.Equal(4, run.Phone.Ui.Invoke(() => App.LoginUserStatus.UserType));
            // The app now holds role 4, and the newest token on the server carries that role.
            Assert.Equal(4, run.Server(st => st.All("Tokens").Last().L("Rol")));

            // Renewal refused (the account was blocked meanwhile): the page says so instead of retrying.
            run.Phone.Tap("Opciones");
            run.Phone.Tap("Configuración");
            run.Phone.Tap("Envía una notificación de prueba");
            // Both the expiry and the block happen after the page is open, so only the send meets
            // them.
            Expire(run);
            run.Server(st => st.Find("Usuarios", 1)["Bloqueado"] = true);
            run.Phone.Tap("Enviarme notificación de prueba");
            Assert.Contains("Ocurrió un error inesperado", run.Phone.Screen());
        }

        /// <summary>
        /// Sets each token's Expira to one minute before now, local time in the sortable "s" form;
        /// the 0 only gives run.Server a result to return.
        /// </summary>
        private static void Expire(AppRun run) => run.Server(st =>
        {
            foreach (var t in st.All("Tokens"))
            {
                t["Expira"] = DateTime.Now.AddMinutes(-1).ToString("s");
            }
            return 0;
        });

        [Fact]
        public void S24_OptionsMenuFromTheCommunitySettings()
        {
            // With the seeded community settings the options menu shows the version, Eventos and
            // Tarifas, and leaves out the camera and income pages.
            using var run = AppRun.Start(Seed());
            run.SignIn("residente", "clave123");
            run.Phone.Tap("Opciones");
            var menu = run.Phone.Screen();
            Assert.Contains("Versión 3.0.0", menu);
            Assert.Contains("- Eventos", menu);
            Assert.Contains("- Tarifas", menu);
            Assert.DoesNotContain("Cámaras de seguridad", menu);
            Assert.DoesNotContain("Ingresos y egresos", menu);
            run.Phone.Tap("Configuración");
            Assert.Contains("== Configuraciones ==", run.Phone.Screen());
            // Back returns from the settings page to the menu.
            run.Phone.Back();
            // No booth announcements in the community: the page says so (204).
            run.Phone.Tap("Avisos de caseta");
            Assert.Contains("No se encontro ninguna Aviso general", run.Phone.Screen());
        }

        [Fact]
        public void S25_FamilySettingsAndTheme()
        {
            using var run = AppRun.Start(Seed());
            run.SignIn("residente", "clave123");
            run.Phone.Tap("Opciones");
            run.Phone.Tap("Configuración");
            // Saving before changing anything is refused with a no-change message.
            run.Phone.Tap("Guardar cambios");
            Assert.Contains("No se ha realizado ningún cambio", run.Phone.Screen());
            run.Phone.Tap("Ok");

            run.Phone.Toggle("Compartir favoritos");
            // Switching off Registros del guardia asks for confirmation first; it is stored as
            // Visitas, which the server shows false afterwards though it was seeded true.
            run.Phone.Toggle("Registros del guardia");
            Assert.Contains("¿Esta seguro de desactivar los registros de caseta?", run.Phone.Screen());
            run.Phone.Answer("Si");
            // Tema oscuro is kept on the device and read back as themeId 2.
            run.Phone.Tap("Tema oscuro");
            run.Phone.Tap("Guardar cambios");
            Assert.Contains("Configuraciones guardadas correctamente", run.Phone.Screen());
            run.Phone.Tap("Ok");
            var config = run.Server(st => st.Find("Familias", 1)["ConfigFamilia"].AsObject());
            Assert.True(config.B("CompartirFavoritos"));
            Assert.False(config.B("Visitas"));
            Assert.Equal(2, run.Phone.Ui.Invoke(() => new BridaLix.Data.ThemeManagerData().GetData().themeId));

            run.Phone.Tap("Envía una notificación de prueba");
            run.Phone.Tap("Enviarme notificación de prueba");
            Assert.Contains("Notificación enviada", run.Phone.Screen());
            // The test notification is recorded on the server under its title.
            Assert.Contains(run.Server(st => st.All("Notificaciones").ToList()), n => n.S("Title") == "Notificación de prueba");
        }

        [Fact]
        public void S26_BoothAnnouncementChoices()
        {
            // Two announcements: Basura is on for every family, while Agua lists family 1 as
            // disabled.
            using var run = AppRun.Start(Seed("", @",
                'NotificacionesGenerales': [ { 'Id': 1, 'Nombre': 'Basura', 'Asunto': 'Camión de basura', 'Mensaje': 'El camión de basura está aquí', 'ClienteId': 1, 'FamiliasDesactivadas': [] },
                    { 'Id': 2, 'Nombre': 'Agua', 'Asunto': 'Pipa de agua', 'Mensaje': 'La pipa de agua está aquí', 'ClienteId': 1, 'FamiliasDesactivadas': [ 1 ] } ]"));
            run.SignIn("residente", "clave123");
            run.Phone.Tap("Opciones");
            run.Phone.Tap("Avisos de caseta");
            // Agua shows as switched off because family 1 is in its disabled list.
            Assert.Contains("Pipa de agua · La pipa de agua está aquí\n  [check ] off", run.Phone.Screen());
            run.Phone.Toggle("Pipa de agua");
            run.Phone.Toggle("Camión de basura");
            run.Phone.Tap("Guardar");
            Assert.Contains("Configuraciones guardadas correctamente", run.Phone.Screen());
            // Switching both flips the lists: Basura now holds family 1 and Agua none.
            Assert.Equal("[1]", run.Server(st => st.Find("NotificacionesGenerales", 1)["FamiliasDesactivadas"].ToJsonString()));
            Assert.Equal("[]", run.Server(st => st.Find("NotificacionesGenerales", 2)["FamiliasDesactivadas"].ToJsonString()));

            // Saved on an expired session: the session is renewed and the edit is sent again.
            run.Phone.Tap("Ok");
            // Switching Agua off again, then expiring the sessions before saving; [1] in Agua's
            // list afterwards shows the resent edit arrived.
            run.Phone.Toggle("Pipa de agua");
            Expire(run);
            run.Phone.Tap("Guardar");
            Assert.Equal("[1]", run.Server(st => st.Find("NotificacionesGenerales", 2)["FamiliasDesactivadas"].ToJsonString()));
        }

        [Fact]
        public void S2_TimeZoneNotSupported()
        {
            using var run = AppRun.Start(Seed());
            // Only a device whose time zone cannot be read lands here, so the page is opened as App does then.
            run.Phone.Ui.Invoke(() => Xamarin.Forms.Application.Current.MainPage = new Xamarin.Forms.NavigationPage(new TimeZoneMessagePage()));
            Assert.Contains("La aplicación no es compatible con la zona horaria de tu región", run.Phone.Screen());
            run.Phone.Tap("Entra aquí para ver como cambiar la zona horaria");
            // Tapping the help text opens the page outside the app, and Launched records the
            // address opened.
            Assert.Contains("https://www.help-portal.example/advice.php", Xamarin.Essentials.PhoneState.Launched);
            // Coming back to the app runs the start's routing again.
            run.Phone.Sleep();
            run.Phone.Resume();
            Assert.Contains("[button] Iniciar sesión", run.Phone.Screen());
        }

        [Fact]
        public void S6_RecoverForgottenPassword()
        {
            using var run = AppRun.Start(Seed());
            run.Phone.Tap("Olvidé mi contraseña");
            // "ana@example" has no dot after the at sign and is refused on the page.
            run.Phone.Type("Correo electrónico", "ana@example");
            run.Phone.Tap("Enviar");
            Assert.Contains("Por favor introduzca una cuenta de correo válida", run.Phone.Screen());
            run.Phone.Type("Correo electrónico", "ana@example.com");
            run.Phone.Tap("Enviar");
            // A known address gets the instructions message and, after Ok, the login page.
            Assert.Contains("Revise su correo y siga las instrucciones", run.Phone.Screen());
            run.Phone.Tap("Ok");
            Assert.Contains("[button] Iniciar sesión", run.Phone.Screen());
            var mail = run.Server(st => st.All("Correos").Single());
            Assert.Equal("ana@example.com", mail.S("Para"));
            // Exactly one mail goes to the address, and its body ends with the user's stored
            // password.
            Assert.EndsWith(run.Server(st => st.Find("Usuarios", 1).S("Password")), mail.S("Cuerpo"));
        }

        [Fact]
        public void S7_UnlinkAccountFromAnotherPhone()
        {
            // Luis is seeded with another phone's login code, so signing in stops at the
            // linked-to-another-device choice.
            using var run = AppRun.Start(Seed().Replace("'Email': 'luis@example.com'", "'Email': 'luis@example.com', 'DeviceLoginCode': 'OTRO-TELEFONO'"));
            run.Phone.Type("Usuario", "luis");
            run.Phone.Type("Contraseña", "luis123");
            run.Phone.Tap("Iniciar sesión");
            Assert.Contains("Su cuenta está ligada a otro dispositivo", run.Phone.Screen());
            run.Phone.Answer("Desligar");
            run.Phone.Type("Correo electrónico", "nadie@example.com");
            run.Phone.Tap("Enviar");
            // An address that matches no user is reported as not found.
            Assert.Contains("No se encontró el correo", run.Phone.Screen());
            run.Phone.Tap("Ok");

            run.Phone.Type("Correo electrónico", "luis@example.com");
            run.Phone.Tap("Enviar");
            run.Phone.Tap("Ok");
            // Unlinking with Luis's own address clears DeviceLoginCode, after which he can sign in
            // on this phone.
            Assert.Null(run.Server(st => st.Find("Usuarios", 2).S("DeviceLoginCode")));
            Assert.Contains("== Inicio ==", run.SignIn("luis", "luis123"));
        }

        [Fact]
        public void S8_LogInWithFacebook()
        {
            // Ana gets the Facebook account fb-ana, so the Facebook sign-in finds her.
            using var run = AppRun.Start(Seed().Replace("'Phono': '+525512345678'", "'Phono': '+525512345678', 'FacebookUserId': 'fb-ana'"));
            run.Phone.Tap("Entrar con Facebook");
            run.Phone.Tap("Continuar");
            // Continuar with the Facebook account field empty gives the required-data alert.
            Assert.Contains("Favor de llenar los datos obligatorios", run.Phone.Screen());
            run.Phone.Answer("OK");
            run.Phone.Type("Cuenta de Facebook", "fb-ana");
            run.Phone.Tap("Continuar");
            // Once the account is given, Entrar con Facebook signs Ana in to her home with its
            // PIN.
            run.Phone.Tap("Entrar con Facebook");
            Assert.Contains("== Inicio ==", run.Phone.Screen());
            Assert.Contains("4821", run.Phone.Screen());
        }

        [Fact]
        public void S9_CreateAnAccount()
        {
            using var run = AppRun.Start(Seed());
            run.Phone.Tap("Crear cuenta");
            run.Phone.Type("Nombres", "Eva");
            run.Phone.Type("Apellidos", "Ruiz");
            run.Phone.Type("Nombre de Usuario", "residente");
            run.Phone.Type("Calle", "Robles");
            run.Phone.Type("Número", "8");
            run.Phone.Type("Correo*", "eva@example.com");
            run.Phone.Type("Teléfono Móvil", "5599887766");
            run.Phone.Type("Contraseña", "eva12345");
            run.Phone.Type("Pass2", "eva12345");
            run.Phone.Tap("Acepto las");
            run.Phone.Tap("Aceptar");
            // "residente" is already taken; the form stays filled and only the user name is
            // changed.
            Assert.Contains("Nombre de usuario en uso, favor de elegir otro", run.Phone.Screen());

            run.Phone.Type("Nombre de Usuario", "evaruiz");
            run.Phone.Tap("Aceptar");
            var user = run.Server(st => st.All("Usuarios").Single(u => u.S("Usuario") == "evaruiz"));
            // The server creates the account with an activation code, which the page shows; the
            // password is stored as typed.
            Assert.Contains(user.S("CodigoActivacion"), run.Phone.Screen());
            Assert.Equal("eva12345", user.S("Password"));
        }

        [Fact]
        public void S10_RegisterWithFacebookData()
        {
            using var run = AppRun.Start(Seed());
            run.Phone.Tap("Entrar con Facebook");
            // fb-eva matches no user, so the Facebook sign-in leads to the registration form
            // filled with the given name.
            run.Phone.Type("Cuenta de Facebook", "fb-eva");
            run.Phone.Type("Nombre", "Eva");
            run.Phone.Type("Apellidos", "Ruiz");
            run.Phone.Tap("Continuar");
            run.Phone.Tap("Entrar con Facebook");
            Assert.Contains("[entry Nombre] Eva", run.Phone.Screen());
            run.Phone.Type("Calle", "Robles");
            run.Phone.Type("Número", "8");
            run.Phone.Type("Correo", "eva@example.com");
            run.Phone.Tap("Crear Cuenta y generar código");
            // Without the phone and the terms tick the form is refused.
            Assert.Contains("Favor de llenar los datos obligatorios", run.Phone.Screen());
            run.Phone.Tap("Ok");

            run.Phone.Type("Teléfono Móvil", "5599887766");
            run.Phone.Tap("Acepto las");
            run.Phone.Tap("Crear Cuenta y generar código");
            var user = run.Server(st => st.All("Usuarios").Single(u => u.S("FacebookUserId") == "fb-eva"));
            // Street and number are stored together as Domicilio: "Robles" + " " + "8".
            Assert.Equal("Robles 8", user.S("Domicilio"));
            Assert.Contains(user.S("CodigoActivacion"), run.Phone.Screen());
        }

        [Fact]
        public void S11_ActivationCodePendingApproval()
        {
            // User 6 is pending with code K7Q2M9 and no family.
            using var run = AppRun.Start(Seed(",{ 'Id': 6, 'Usuario': 'evaruiz', 'Password': 'eva12345', 'Rol': 3, 'FamiliaId': 0, 'FacebookUserId': 'fb-eva', 'CodigoActivacion': 'K7Q2M9', 'Pendiente': true }"));
            run.Phone.Tap("Entrar con Facebook");
            run.Phone.Type("Cuenta de Facebook", "fb-eva");
            run.Phone.Tap("Continuar");
            run.Phone.Tap("Entrar con Facebook");
            // A pending account's Facebook sign-in shows its activation code instead of the home.
            Assert.Contains("K7Q2M9", run.Phone.Screen());
            run.Phone.Tap("Copiar Código");
            // Copiar Código puts the code on the clipboard; Result blocks until it is read.
            Assert.Equal("K7Q2M9", Xamarin.Essentials.Clipboard.GetTextAsync().Result);
            run.Phone.Tap("Iniciar sesión con otra cuenta");
            Assert.Contains("[button] Iniciar sesión", run.Phone.Screen());
            // Opened from an activation link, the app shows the link's code on the same page.
            string screen = BridaLix.Start.Program.Command(run.Phone, "link P3X8Z1");
            // The link command opens the registration code page with the link's code rather than a
            // stored one.
            Assert.Contains("== Código de registro ==", screen);
            Assert.Contains("P3X8Z1", screen);
        }

        [Fact]
        public void S12_ActivateFamilyMemberByCode()
        {
            using var run = AppRun.Start(Seed(",{ 'Id': 6, 'Usuario': 'eva', 'Password': 'eva12345', 'Rol': 3, 'FamiliaId': 0, 'Name': 'Eva', 'CodigoActivacion': 'K7Q2M9', 'Pendiente': true }"));
            run.SignIn("residente", "clave123");
            // Nothing in the app opens this page: it runs from its own page.
            run.Phone.Ui.Invoke(() => run.Phone.App.MainPage.Navigation.PushAsync(new CodeSingInFamily()));
            // Fills only boxes 1 to 5, with K, 7, Q, 2 and M, the first five characters of the
            // code, so the code is incomplete.
            for (int i = 0; i < 5; i++)
            {
                run.Phone.Type("txtCod" + (i + 1), "K7Q2M9"[i].ToString());
            }
            run.Phone.Tap("Registrar Código");
            Assert.Contains("Código incompleto", run.Phone.Screen());
            run.Phone.Tap("Ok");

            // The sixth box gets 9, completing K7Q2M9.
            run.Phone.Type("txtCod6", "9");
            run.Phone.Tap("Registrar Código");
            Assert.Contains("El registro de su familiar ha sido completado", run.Phone.WaitFor("completado"));
            var eva = run.Server(st => st.Find("Usuarios", 6));
            // Activation moves Eva into the resident's family 1 with member role 4.
            Assert.Equal(1, eva.L("FamiliaId"));
            Assert.Equal(4, eva.L("Rol"));
        }

        [Fact]
        public void S17_LinkAnotherExistingAccount()
        {
            using var run = AppRun.Start(Seed(Vecino));
            run.SignIn("residente", "clave123");
            run.Phone.Tap("Perfil");
            run.Phone.Tap("icon:Plus");
            run.Phone.Type("Usuario", "vecino");
            // The password field's label is spelled "Constraseña", and the phone finds fields by
            // that label.
            run.Phone.Type("Constraseña", "mala");
            run.Phone.Tap("Aceptar");
            Assert.Contains("Usuario o contraseña incorrecta.", run.Phone.Screen());
            run.Phone.Tap("Ok");

            run.Phone.Type("Constraseña", "vecino123");
            run.Phone.Tap("Aceptar");
            Assert.Contains("Cuenta agregada correctamente", run.Phone.Screen());
            run.Phone.Tap("Ok");
            // With a linked account the profile gains the EllipsisV menu, which S19 uses to switch
            // homes.
            Assert.Contains("icon:EllipsisV", run.Phone.Screen());
            // Linking gives both users the same Agrupador value.
            Assert.Equal(run.Server(st => st.Find("Usuarios", 1).S("Agrupador")), run.Server(st => st.Find("Usuarios", 7).S("Agrupador")));
        }

        /// <summary>
        /// User 7 is a main account in family 2; Familias holds no family 2 unless a test adds one.
        /// </summary>
        private const string Vecino = ",{ 'Id': 7, 'Usuario': 'vecino', 'Password': 'vecino123', 'Rol': 3, 'FamiliaId': 2, 'IsMain': true, 'UserData': true, 'Name': 'Jorge' }";

        [Fact]
        public void S18_RenameOrRemoveLinkedHomes()
        {
            // Puts users 1 and 7 in group g1 and adds family 2 at Encino 5 at the front of
            // Familias.
            using var run = AppRun.Start(Seed(Vecino.Replace("'Name'", "'Agrupador': 'g1', 'Name'"))
                .Replace("'Phono': '+525512345678'", "'Phono': '+525512345678', 'Agrupador': 'g1'")
                .Replace("'Familias': [", "'Familias': [ { 'Id': 2, 'Direccion': 'Encino 5' },"));
            run.SignIn("residente", "clave123");
            run.Phone.Tap("Perfil");
            run.Phone.Tap("lblEditPlaces");
            // The current home comes first and cannot be removed; the other one can.
            run.Phone.Type("Introduzca un nombre*", "Casa");
            // Trash removes the other home, while the current one gets the name Casa.
            run.Phone.Tap("icon:Trash");
            run.Phone.Tap("Guardar cambios");
            Assert.Contains("Cuentas actualizadas correctamente", run.Phone.Screen());
            run.Phone.Tap("Ok");
            Assert.DoesNotContain("Encino 5", run.Phone.Screen());
            // The name is stored on user 1 as Alias; the removed home's user loses its Agrupador.
            Assert.Equal("Casa", run.Server(st => st.Find("Usuarios", 1).S("Alias")));
            Assert.Null(run.Server(st => st.Find("Usuarios", 7).S("Agrupador")));
            run.Phone.Back();
            // Back on the profile, the new name shows.
            Assert.Contains("Casa", run.Phone.Screen());
        }

        [Fact]
        public void S19_SwitchToAnotherHome()
        {
            // Same two linked homes as S18, with keypad PIN 1397 for family 2.
            using var run = AppRun.Start(Seed(Vecino.Replace("'Name'", "'Agrupador': 'g1', 'Name'"))
                .Replace("'Phono': '+525512345678'", "'Phono': '+525512345678', 'Agrupador': 'g1'")
                .Replace("'Familias': [", "'Familias': [ { 'Id': 2, 'Direccion': 'Encino 5', 'PasswordTeclado': '1397' },"));
            run.SignIn("residente", "clave123");
            run.Phone.Tap("Perfil");
            run.Phone.Tap("icon:EllipsisV");
            // Choosing Encino 5 switches to user 7's account, so the profile shows Jorge.
            run.Phone.Answer("Encino 5");
            Assert.Contains("Jorge", run.Phone.Screen());
            run.Phone.Tap("Inicio");
            Assert.Contains("1397", run.Phone.Screen());
            // The switch signs in as user 7: the home shows family 2's PIN 1397 and the newest
            // token is his.
            Assert.Equal(7, run.Server(st => st.All("Tokens").Last().L("UsuarioId")));
        }

        [Fact]
        public void AccountConvertersDecideWhatIsShown()
        {
            var culture = System.Globalization.CultureInfo.InvariantCulture;
            var email = new IntToEmailErrorStringConverter();
            // Error code 1 means an invalid address, 2 a missing one, and 0 no error, shown as an
            // empty text.
            Assert.Equal("Por favor introduzca una cuenta de correo válida", email.Convert(1, typeof(string), null, culture));
            Assert.Equal("Falta correo", email.Convert(2, typeof(string), null, culture));
            Assert.Equal("", email.Convert(0, typeof(string), null, culture));

            // A blocked member (State 2) is shown faded; active ones in full.
            var opacity = new IntToOpacityUserConverter();
            Assert.Equal(0.4d, opacity.Convert(2d, typeof(double), null, culture));
            Assert.Equal(1d, opacity.Convert(1d, typeof(double), null, culture));

            var permission = new ParmissiontStateToStringConverter();
            // Permission states 0, 1 and 2 map to the offer to allow, accepted and not accepted.
            Assert.Equal("Permitir", permission.Convert(0, typeof(string), null, culture));
            Assert.Equal("Aceptado", permission.Convert(1, typeof(string), null, culture));
            Assert.Equal("No aceptado", permission.Convert(2, typeof(string), null, culture));
        }

        private static string Picture()
        {
            // A GUID in the name keeps each picture in its own temporary file.
            string path = Path.Combine(Path.GetTempPath(), "acct-" + Guid.NewGuid().ToString("N") + ".jpg");
            using var bmp = new SkiaSharp.SKBitmap(64, 64);
            // A new 64x64 bitmap encoded as JPEG at quality 80 gives a small valid picture for the
            // photo picker.
            using var data = bmp.Encode(SkiaSharp.SKEncodedImageFormat.Jpeg, 80);
            File.WriteAllBytes(path, data.ToArray());
            return path;
        }
    }
}
