using System;
using System.Windows.Input;
using BridaLix.Models;
using BridaLix.Services;
using Xamarin.Forms;

namespace BridaLix.ViewModels.Reglamento
{
    /// <summary>
    /// Shows one regulation in the web view: its PDF through the embedded viewer (as the file
    /// viewer does), otherwise its text. The page counts as offline if it has not finished loading
    /// within 15 seconds.
    /// </summary>
    public class ReglamentoViewModel : ObservableObject
    {
        private WebViewSource _ruta;
        private bool _indicador;
        private bool _noconexion;
        private ReglamentoModel _reglamento;

        public WebViewSource Ruta { get => _ruta; set => SetProperty(ref _ruta, value); }
        public bool Indicador { get => _indicador; set => SetProperty(ref _indicador, value); }
        public bool Noconexion { get => _noconexion; set => SetProperty(ref _noconexion, value); }

        /// <summary>
        /// The page sets this when the web view finishes loading.
        /// </summary>
        public bool IsPageLoaded { get; set; }

        /// <summary>
        /// True when the community has this regulation only.
        /// </summary>
        public bool IsUnic { get; set; }

        public ICommand ReconectarCommand { get; set; }
        public INavigation Navigation { get; set; }
        public IConfigService _ConfigService { get; set; }

        public ReglamentoViewModel(INavigation navigation, IConfigService configService, ReglamentoModel reglamento, bool isUnic) : base(false)
        {
            Navigation = navigation;
            _ConfigService = configService;
            _reglamento = reglamento;
            IsUnic = isUnic;
            ReconectarCommand = new Command(SetUpUrl);
            SetUpUrl();
        }

        public void SetUpUrl()
        {
            Indicador = true;
            Noconexion = false;
            IsPageLoaded = false;
            if (!string.IsNullOrEmpty(_reglamento.RutaPdf))
            {
                Ruta = new UrlWebViewSource { Url = "https://drive.google.com/viewerng/viewer?embedded=true&chrome=false&url=" + _reglamento.RutaPdf };
            }
            else
            {
                Ruta = new HtmlWebViewSource { Html = "<html><body>" + _reglamento.Reglamento + "</body></html>" };
            }

            Device.StartTimer(new TimeSpan(0, 0, 15), () =>
            {
                if (!IsPageLoaded)
                {
                    Noconexion = true;
                    Indicador = false;
                    Ruta = null;
                }
                return false;
            });
        }
    }
}
