/*
 * Validates the registration form field by field: when an entry loses focus, its handler trims the
 * text, turns empty or whitespace-only input into null, and shows or hides that field's warning
 * labels. The constructor binds a RegisterPageViewModel and subscribes to the
 * "RevisarCamposRegistro" message. When that message arrives, every field is rechecked at once
 * through RevisarObligatorios, and an "UsuarioRepetido" argument also stores the current user name
 * in _usuario. Entry_Usuario_Unfocused later compares the entry against that stored name. Each
 * check runs inside an empty catch, so a thrown exception leaves the labels as they were.
 */
using BridaLix.Services;
using BridaLix.ViewModels.Registro;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.Registro
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterPage : ContentPage
    {
        /// <summary>
        /// The user name last reported as repeated by the view model. It stays null until an
        /// "UsuarioRepetido" message arrives, and only that message handler assigns it.
        /// </summary>
        private string _usuario = null;
        
        public RegisterPage()
        {
            InitializeComponent();

            var dialogService = new DialogService();

            // The view model gets this page's Navigation, a new DialogService and the page itself.
            BindingContext = new RegisterPageViewModel(Navigation,dialogService,this);
            // Only messages sent by a RegisterPageViewModel under the "RevisarCamposRegistro" key
            // reach this handler, and the string argument tells it why they were sent.
            MessagingCenter.Subscribe<RegisterPageViewModel, string>(this, "RevisarCamposRegistro", async (sender, arg) =>
            {
                // RevisarUsuario runs inside this call and trims Usuario1.Text first. The stored
                // value is therefore trimmed, like the text compared later in
                // Entry_Usuario_Unfocused.
                RevisarObligatorios();
                if (arg == "UsuarioRepetido")
                {
                    _usuario = Usuario1.Text;
                    UsuarioRepetido.IsVisible = true;                    
                }

            });
        }

        private void Button_Cerrar_Clicked(object sender, EventArgs e)
        {
            // Closes this page as a modal; the returned task is not awaited.
            Navigation.PopModalAsync();
        }
                
        private void Nombre1_Unfocused(object sender, FocusEventArgs e)
        {
            RevisarNombre();
        }
        private void RevisarNombre()
        {
            try
            {
                // Whitespace-only text counts as empty and is cleared to null. Otherwise the text
                // is stored trimmed, so "  Ana " becomes "Ana".
                if (Nombre1.Text == null || Nombre1.Text.Trim() == "")
                {
                    Nombre1.Text = null;
                    NombreWarn.IsVisible = true;
                }
                else
                {
                    Nombre1.Text = Nombre1.Text.Trim();
                    NombreWarn.IsVisible = false;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Although the handler is named after the warning label, it checks the surname entry.
        /// </summary>
        private void ApellidoWarn_Unfocused(object sender, FocusEventArgs e)
        {
            RevisarApellido();
        }
        private void RevisarApellido()
        {
            try
            {
                if (Apellido1.Text == null || Apellido1.Text.Trim() == "")
                {
                    Apellido1.Text = null;
                    ApellidoWarn.IsVisible = true;
                }
                else
                {
                    Apellido1.Text = Apellido1.Text.Trim();
                    ApellidoWarn.IsVisible = false;
                }
            }
            catch
            {

            }
        }

        private void Entry_Usuario_Unfocused(object sender, FocusEventArgs e)
        {
            RevisarUsuario();
            // A user name containing "@" is copied into the email entry and replaces what was
            // there. RevisarCorreo is not called here, so the email warnings keep their old state
            // until that entry loses focus or a full check runs.
            if (Usuario1.Text!=null && Usuario1.Text.Contains("@"))
            {
                Correo1.Text = Usuario1.Text;
            }
            // Example: if _usuario is "juan123", typing "juan124" hides the duplicate warning, and
            // typing "juan123" again shows it.
            if (_usuario != null)
            {
                if (_usuario == Usuario1.Text)
                {
                    UsuarioRepetido.IsVisible = true;
                }
                else
                {
                    UsuarioRepetido.IsVisible = false;
                }
            }
        }
        private void RevisarUsuario()
        {
            try
            {
                // The space and length checks see the untrimmed text, before it is trimmed below.
                // " juan12" is flagged for spaces and counts 7 characters, then is stored as
                // "juan12". "abc12" has 5 characters, so it shows the length warning. When the
                // text is null, both labels keep their previous state.
                if (Usuario1.Text != null)
                {
                    if (Usuario1.Text.Contains(" "))
                    {
                        UsuarioEspacios.IsVisible = true;
                    }
                    else
                    {
                        UsuarioEspacios.IsVisible = false;
                    }

                    if (Usuario1.Text.Count() < 6)
                    {
                        UsuarioCantidadCaracteres.IsVisible = true;
                    }
                    else
                    {
                        UsuarioCantidadCaracteres.IsVisible = false;
                    }
                }

                // This part runs even after the checks above, so empty input is cleared to null
                // and only UsuarioWarn is shown for it.
                if (Usuario1.Text == null || Usuario1.Text.Trim() == "")
                {
                    Usuario1.Text = null;
                    UsuarioWarn.IsVisible = true;
                }
                else
                {
                    Usuario1.Text = Usuario1.Text.Trim();
                    UsuarioWarn.IsVisible = false;
                }

            }
            catch
            {

            }
        }

        private void Calle1_Unfocused(object sender, FocusEventArgs e)
        {
            RevisarCalle();
        }
        private void RevisarCalle()
        {
            try
            {
                if (Calle1.Text == null || Calle1.Text.Trim() == "")
                {
                    Calle1.Text = null;
                    CalleWarn.IsVisible = true;
                }
                else
                {
                    Calle1.Text = Calle1.Text.Trim();
                    CalleWarn.IsVisible = false;
                }
            }
            catch
            {

            }
        }

        private void Numero1_Unfocused(object sender, FocusEventArgs e)
        {
            RevisarNumero();
        }
        private void RevisarNumero()
        {
            try
            {
                if (Numero1.Text == null || Numero1.Text.Trim() == "")
                {
                    Numero1.Text = null;
                    NumeroWarn.IsVisible = true;
                }
                else
                {
                    Numero1.Text = Numero1.Text.Trim();
                    NumeroWarn.IsVisible = false;
                }
            }
            catch
            {

            }
        }

        private void Entry_Pass_Unfocused(object sender, FocusEventArgs e)
        {
            RevisarPass();
        }
        private void RevisarPass()
        {
            try
            {
                // The password is never trimmed, so a space anywhere sets PassEspacios. Fewer than
                // 6 characters sets PassCantidadCaracteres.
                if (Pass1.Text != null)
                {
                    if (Pass1.Text.Contains(" "))
                    {
                        PassEspacios.IsVisible = true;
                    }
                    else
                    {
                        PassEspacios.IsVisible = false;
                    }

                    if (Pass1.Text.Length < 6)
                    {
                        PassCantidadCaracteres.IsVisible = true;
                    }
                    else
                    {
                        PassCantidadCaracteres.IsVisible = false;
                    }


                }
                // The match is rechecked here only when a confirmation has been typed. This lets
                // editing the first password update PassCoincide, while an empty confirmation
                // leaves that label untouched.
                if (Pass2.Text != null && Pass2.Text!="")
                {
                    if (Pass1.Text!=Pass2.Text)
                    {
                        PassCoincide.IsVisible = true;
                    }
                    else
                    {
                        PassCoincide.IsVisible = false;
                    }
                }
                

                // Only null counts as missing here; an empty string hides PassWarn.
                if (Pass1.Text == null)
                {
                    PassWarn.IsVisible = true;
                }
                else
                {
                    PassWarn.IsVisible = false;
                }
            }
            catch
            {

            }
        }

        private void Entry_PassConfirmar_Unfocused(object sender, FocusEventArgs e)
        {
            RevisarPassConfirmacion();
        }
        private void RevisarPassConfirmacion()
        {
            try
            {
                // When Pass1 is null, PassWarn2 and PassCoincide keep their state. An empty but
                // non-null Pass2 hides PassWarn2 and then fails the comparison against any
                // non-empty Pass1.
                if (Pass1.Text != null)
                {
                    if (Pass2.Text == null )
                    {
                        PassWarn2.IsVisible = true;
                    }
                    else
                    {
                        PassWarn2.IsVisible = false;
                        if (Pass2.Text != Pass1.Text)
                        {
                            PassCoincide.IsVisible = true;
                        }
                        else
                        {
                            PassCoincide.IsVisible = false;
                        }
                    }                    
                }                
            }
            catch
            {

            }
        }
        private void Correo1_Unfocused(object sender, FocusEventArgs e)
        {
            RevisarCorreo();
        }
        private void RevisarCorreo()
        {
            try
            {
                // CorreoWarn marks an empty email and CorreoWarn2 marks one without "@"; at most
                // one of them is shown. Containing "@" is the only format rule, so "a@" passes.
                if (Correo1.Text == null || Correo1.Text.Trim() == "")
                {
                    Correo1.Text = null;
                    CorreoWarn.IsVisible = true;
                    CorreoWarn2.IsVisible = false;
                }
                else
                {
                    Correo1.Text = Correo1.Text.Trim();
                    CorreoWarn.IsVisible = false;

                    if (Correo1.Text.Contains("@"))
                    {
                        CorreoWarn2.IsVisible = false;
                    }
                    else
                    {
                        CorreoWarn2.IsVisible = true;
                    }

                }
            }
            catch
            {

            }
        }

        private void Telefono1_Unfocused(object sender, FocusEventArgs e)
        {
            RevisarTelefonoMovil();
        }
        private void RevisarTelefonoMovil()
        {
            try
            {
                // Same empty-and-trim rule as the other required fields; the content is not
                // checked for digits.
                if (Telefono1.Text == null || Telefono1.Text.Trim() == "")
                {
                    Telefono1.Text = null;
                    TelefonoMovilWarn.IsVisible = true;
                }
                else
                {
                    Telefono1.Text = Telefono1.Text.Trim();
                    TelefonoMovilWarn.IsVisible = false;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// RevisarPass and RevisarPassConfirmacion can both set PassCoincide. Because the
        /// confirmation check runs second, its result stands whenever both passwords are non-null.
        /// </summary>
        private void RevisarObligatorios()
        {
            RevisarNombre();
            RevisarApellido();
            RevisarUsuario();
            RevisarCalle();
            RevisarNumero();
            RevisarPass();
            RevisarPassConfirmacion();
            RevisarCorreo();
            RevisarTelefonoMovil();
        }
    }
}
