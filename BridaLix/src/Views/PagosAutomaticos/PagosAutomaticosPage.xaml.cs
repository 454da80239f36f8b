/*
 * Shows a server-hosted automatic-payments page in a WebView and polls it once a second to adjust
 * the native UI. The constructor builds a signed URL and loads it. Each finished navigation starts
 * two timers whose Elapsed handlers hop to the main thread. One poll reads the page's token field
 * to hide the loading indicator, or to show the no-connection view after more than ten empty
 * reads. The other poll adds a download toolbar button once the chosen payment method's image
 * exists. OnDisappearing and OnAppearing pause and resume whichever timers were running.
 */
using System;
using System.Linq;
using BridaLix.ViewModels.PagosAutomaticos;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.PagosAutomaticos
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PagosAutomaticosPage : ContentPage
    {
        /// <summary>
        /// Counts null token reads. It is never reset, including on retry, so later failures reach
        /// the threshold sooner.
        /// </summary>
        int contador;
        PagosAutomaticosPageViewModel ViewModelPagosAutomaticos;
        System.Timers.Timer timerNoconexion;
        System.Timers.Timer timerDescarga;
        /// <summary>
        /// These flags record which timers were running when the page disappeared, so OnAppearing
        /// restarts only those.
        /// </summary>
        bool noconexionPausado, descargaPausado;
        public PagosAutomaticosPage()
        {
            InitializeComponent();
            // The WebView goes to the view model, whose GuardarImagenCommand backs the download
            // button added later.
            ViewModelPagosAutomaticos = new PagosAutomaticosPageViewModel(Navegador);
            BindingContext = ViewModelPagosAutomaticos;
            // Both timers use a 1000 ms interval and are not started here; they start when a
            // navigation completes.
            timerNoconexion = new System.Timers.Timer(1000);
            timerDescarga = new System.Timers.Timer(1000);
            CrearWebView();
        }

        /// <summary>
        /// The retry button reloads the page and resets the indicator, the no-connection view and
        /// the toolbar.
        /// </summary>
        void Button_Clicked(System.Object sender, System.EventArgs e)
        {
            CrearWebView();
        }

        private void tiempoDeEspera(object sender, System.Timers.ElapsedEventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a pool thread, so WebView and UI access is
            // marshalled to the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                EstaConectado();
            });
        }

        private void tiempoDeEsperaDescargar(object sender, System.Timers.ElapsedEventArgs e)
        {

            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    RevisarExistenciaImagen();
                });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Detiene las verificaciones mientras la pagina no esta visible
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Enabled must be captured before Stop, or both flags would always read false.
            noconexionPausado = timerNoconexion.Enabled;
            descargaPausado = timerDescarga.Enabled;
            timerNoconexion.Stop();
            timerDescarga.Stop();
        }

        /// <summary>
        /// Reanuda las verificaciones que estaban activas al salir
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (noconexionPausado)
                timerNoconexion.Start();
            if (descargaPausado)
                timerDescarga.Start();
        }

        void WebViewNavigated(object sender, WebNavigatedEventArgs e)
        {
            MedirTiempoNoconexion();
            MedirTiempoDescargar();
        }

        void CrearWebView()
        {
            try
            {
                Indicador.IsVisible = true;
                Noconexion.IsVisible = false;
                // RevisarExistenciaImagen adds the button only when the toolbar is empty, so
                // clearing it lets the button appear again after a reload.
                ToolbarItems.Clear();
                //----Hash Shaw256-----
                string tok = App.LoginUserStatus.TokenString;
                string key = "YOUR_TOKEN_HASH_KEY";
                // The hash is SHA-256 over the token with the key appended. It travels in the
                // query string next to the plain token.
                String tokenEncriptado = GenerarHash.GenerarHashSha256(tok + key);
                string valeur = "PagosAutomaticos/PagosOpenpay?token=";

                // With token T and hash H this gives the base route +
                // "PagosAutomaticos/PagosOpenpay?token=T&tokenHash=H".
                string urlLOGIN = RutaBase.rutaServidorBridalix + valeur + tok + "&tokenHash=" + tokenEncriptado;
                Navegador.Navigated += WebViewNavigated;
                Navegador.Source = urlLOGIN;

            }
            catch
            {
            }


        }


        async void EstaConectado()
        {
            try
            {
                string conexion = await Navegador.EvaluateJavaScriptAsync("document.getElementById('token').value");
                // A null result counts as the page not being ready yet.
                if (conexion == null)
                {
                    Indicador.IsVisible = true;
                    contador++;
                }
                else
                {

                    // A successful read stops only this poll; the download poll keeps running.
                    timerNoconexion.Stop();
                    Indicador.IsVisible = false;
                    Noconexion.IsVisible = false;
                    Navegador.IsVisible = true;
                }

                // At one tick per second, the no-connection view appears after about eleven null
                // reads. It hides again on the next successful read.
                if (contador > 10 && conexion == null)
                {
                    Noconexion.IsVisible = true;
                }

            }
            catch (Exception)
            {
            }
        }


        void MedirTiempoNoconexion()
        {
            timerNoconexion.Elapsed += new System.Timers.ElapsedEventHandler(tiempoDeEspera);
            timerNoconexion.Start();
        }

        void MedirTiempoDescargar()
        {
            timerDescarga.Elapsed += new System.Timers.ElapsedEventHandler(tiempoDeEsperaDescargar);
            timerDescarga.Start();
        }

        async void RevisarExistenciaImagen()
        {

            try
            {
                string imagenDescargada = null;
                string formaPago = await Navegador.EvaluateJavaScriptAsync("document.getElementById('selectorMetodo').value");
                // Only values "1" and "3" pick an image element; any other value leaves
                // imagenDescargada null, so polling continues.
                if (formaPago == "1")
                {
                    imagenDescargada = await Navegador.EvaluateJavaScriptAsync("document.getElementById('pagoTiendaOpenPay').getAttribute('src')");
                }
                else if (formaPago == "3")
                {
                    imagenDescargada = await Navegador.EvaluateJavaScriptAsync("document.getElementById('pagoBancoOpenPay').getAttribute('src')");
                }

                // Checking Any() keeps a single download button even if several polls complete
                // before the timer stops.
                if (imagenDescargada != null && !ToolbarItems.Any())
                {
                    timerDescarga.Stop();
                    ToolbarItems.Clear();
                    ToolbarItems.Add(new ToolbarItem
                    {
                        Icon = "DownloadIcon2x",
                        Command = ViewModelPagosAutomaticos.GuardarImagenCommand,
                        Priority = 1
                    });
                }
            }
            catch
            {
            }
        }
    }
}
