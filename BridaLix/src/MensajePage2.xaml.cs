using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Timers;
using Xamarin.Essentials;

namespace BridaLix
{
    /// <summary>
    /// Página de mensajes
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MensajePage2 : WebViewPage
    {
        System.Timers.Timer timerNoConexion;
        int contador;
        bool timerPausado;
        /// <summary>
        /// constructor de la pagina de mensajes
        /// </summary>
        public MensajePage2()
        {
            InitializeComponent();
            timerNoConexion = new System.Timers.Timer(1000);
            contador = 0;
            CrearWebView();
        }
        /// <summary>
        /// Evento para refrescar la pagina
        /// </summary>
        /// <param name="sender">Objeto que envía la instrucción</param>
        /// <param name="e"> Evento clicked</param>
        private void Button_Clicked(object sender, EventArgs e)
        {
            CrearWebView();
        }

        private void WebViewNavigated(object sender, WebNavigatedEventArgs e)
        {
            
        }

        /// <summary>
        /// evento cuando termina el tiempo de espera para dar no conexion
        /// </summary>
        /// <param name="sender">Objeto que envía la instrucción</param>
        /// <param name="e">evento timer elapsed</param>
        private void tiempoDeEspera(object sender, ElapsedEventArgs e)
        {
            // Elapsed fires on a thread-pool thread, so the WebView and visibility changes must be
            // marshalled to the UI thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                EstaConectado();
            });
        }

        /// <summary>
        /// Creación del web view
        /// </summary>
        private void CrearWebView()
        {
            try
            {
                Indicador.IsVisible = true;
                NoConexion.IsVisible = false;
                ToolbarItems.Clear();
                // Resetting the counter gives each retry a fresh window before the notice shows
                // again.
                contador = 0;
                string token = App.LoginUserStatus.TokenString;
                string texto = "HASH_SALT_PLACEHOLDER";
                
                // The server receives both the token and the hash of token plus the fixed text.
                String tokenHash = GenerarHash.GenerarHashSha256(token + texto);

                var url = "MensajesFracxam/Mensajes?token=";

                string path = RutaBase.rutaServidorBridalix + url + token + "&tokenHash=" + tokenHash;
                // Unsubscribing first keeps repeated retries from stacking Navigated handlers.
                Navegador.Navigated -= this.WebViewNavigated;
                Navegador.Navigated += this.WebViewNavigated;
                Navegador.Source = path;
                MedirTiempoNoConexion();
            }
            catch
            {
                //No hacer nada, quiere decir que no hubo conexion            
            }

        }
        /// <summary>
        /// Crea el timer que verificara si tenemos conexion
        /// </summary>
        private void MedirTiempoNoConexion()
        {
            // Removing the handler before adding it keeps a retry from subscribing it twice, which
            // would run two checks per tick.
            timerNoConexion.Elapsed -= tiempoDeEspera;
            timerNoConexion.Elapsed += tiempoDeEspera;
            timerNoConexion.Start();
        }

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

        /// <summary>
        /// Método para saber si el usuario logro conectarse el navegador al carregar el html
        /// </summary>
        private async void EstaConectado()
        {
            try
            {
                string html = await Navegador.EvaluateJavaScriptAsync("document.getElementById('tokenFracxam').value");
                // A null value means the page is not loaded yet or lacks the tokenFracxam element;
                // any non-null value counts as connected.
                if (html == null)
                {
                    Indicador.IsVisible = true;
                    contador++;
                }
                else
                {
                    // Stopping here ends polling; without it the script keeps running every second
                    // after the page is shown.
                    timerNoConexion.Stop();
                    Indicador.IsVisible = false;
                    NoConexion.IsVisible = false;
                    Navegador.IsVisible = true;
                }
                // The notice appears only after the counter passes 10, so about eleven null reads
                // at one per second; the timer keeps running, so a late load still hides the
                // notice.
                if (contador > 10 && html == null)
                {
                    NoConexion.IsVisible = true;
                }
            }
            catch (Exception)
            {
                //no hacer nada, si no se encuentra el ID es xq no cargo    
            }
        }
    }
}
