/*
 * Loads a server messages page in a WebView, putting the user's token and a SHA-256 hash of that
 * token joined with a fixed string into the query. A one-second timer then polls the page through
 * JavaScript until an element with id tokenPelletix has a value. While the value is missing, a
 * loading indicator shows, and after more than ten failed checks the no-connection view appears.
 * The timer is stopped when the page disappears and restarted when it reappears.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Timers;
using System.Security.Cryptography;

namespace BridaLix.Views.Mensajes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MensajePage : ContentPage
    {
        /// <summary>
        /// Counts polls that found no value and is never reset, so once past ten the no-connection
        /// view shows on every later failed check.
        /// </summary>
        int contador;
        /// <summary>
        /// Set only when OnDisappearing stopped a running timer, so OnAppearing restarts polling
        /// only in that case and not after a successful load stopped it.
        /// </summary>
        bool timerPausado;

        /// <summary>
        /// With a 1000 ms interval and the contador &gt; 10 test, the no-connection view first
        /// appears on the eleventh failed poll, about eleven seconds after loading starts.
        /// </summary>
        System.Timers.Timer timerNoConexion = new System.Timers.Timer(1000);
        public MensajePage()
        {
            InitializeComponent();
            CrearWebView();
        }

        private void CrearWebView()
        {
            try
            {
                Indicador.IsVisible = true;

                ToolbarItems.Clear();

                string _usrToken = App.LoginUserStatus.TokenString;
                string _usrCadena = "TOKEN_HASH_SALT_PLACEHOLDER";

                // The hash input is the token followed by the fixed string, and the result travels
                // in the URL next to the raw token.
                string TokenHash = GenerarHash.GenerarHashSha256(_usrToken + _usrCadena);

                string _navegador = "MensajesPelletix/Mensajes?token=";
                string url = RutaBase.rutaServidorBridalix + _navegador + _usrToken + "&tokenHash=" + TokenHash;

                Navegador.Navigated += WebViewNavigated;
                Navegador.Source = url;

                MedirTiempoNoConexion();
            }
            catch
            { }
        }

        private void WebViewNavigated(object sender, WebNavigatedEventArgs e) { }

        /// <summary>
        /// Detiene la verificacion de conexion mientras la pagina no esta visible
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (timerNoConexion.Enabled)
            {
                timerNoConexion.Stop();
                timerPausado = true;
            }
        }

        /// <summary>
        /// Reanuda la verificacion de conexion si estaba activa al salir
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (timerPausado)
            {
                timerPausado = false;
                timerNoConexion.Start();
            }
        }

        private void MedirTiempoNoConexion()
        {
            // This runs once, from the constructor through CrearWebView, so a single handler is
            // attached.
            timerNoConexion.Elapsed += tiempoDeEspera;
            timerNoConexion.Start();
        }

        private void tiempoDeEspera(object sender, ElapsedEventArgs e)
        {
            // Elapsed fires on a thread-pool thread, but the WebView and the visibility flags must
            // be touched on the UI thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                EstaConectado();
            });
        }

        private async void EstaConectado()
        {
            try
            {
                // A null result means the page has not loaded or has no element with id
                // tokenPelletix yet; any value, even empty, counts as loaded and stops the timer.
                string Resultado = await Navegador.EvaluateJavaScriptAsync("document.getElementById('tokenPelletix').value");

                if (Resultado == null)
                {
                    Indicador.IsVisible = true;
                    contador++;
                }
                else
                {
                    // Once stopped here, OnDisappearing finds the timer disabled, so polling does
                    // not resume when the page reappears.
                    timerNoConexion.Stop();

                    Indicador.IsVisible = false;
                    NoConexion.IsVisible = false;
                    Navegador.IsVisible = true;
                }

                if (contador > 10 && Resultado == null)
                {
                    NoConexion.IsVisible = true;
                }
            }
            catch (Exception)
            {}
        }
    }
}
