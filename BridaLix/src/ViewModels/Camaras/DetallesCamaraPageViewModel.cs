using System.Collections.Generic;
using System.Net;
using System.Timers;
using System.Windows.Input;
using BridaLix.Models;
using BridaLix.Services;
using Xamarin.Forms;

namespace BridaLix.ViewModels.Camaras
{
    /// <summary>
    /// Shows the cameras of one group and reloads them every 60000 ms (one minute), both on timer
    /// ticks and on manual refresh.
    /// </summary>
    public class DetallesCamaraPageViewModel : ObservableObject
    {
        long banderaId;
        List<CamarasModel> _camaras;
        bool _indicador;
        bool _noconexion;
        bool _showBadRequest;

        public List<CamarasModel> Camaras
        {
            get 
            { 
                return _camaras; 
            }
            set 
            { 
                SetProperty(ref _camaras, value);
            }
        }

        public bool Indicador
        {
            get 
            { 
                return _indicador; 
            }
            set 
            { 
                SetProperty(ref _indicador, value);
            }
        }

        public bool Noconexion
        {
            get 
            { 
                return _noconexion; 
            }
            set 
            { 
                SetProperty(ref _noconexion, value);
            }
        }

        public bool ShowBadRequest
        {
            get
            {
                return _showBadRequest;
            }
            set
            {
                SetProperty(ref _showBadRequest, value);
            }
        }

        public ICommand RefreshCommand { get; set; }

        /// <summary>
        /// Elapsed fires on a thread-pool thread, so timed loads are dispatched to the UI
        /// thread.
        /// </summary>
        internal System.Timers.Timer timer = new System.Timers.Timer(60000);
        public DetallesCamaraPageViewModel(long id) : base(false)
        {
            banderaId = id;
            LoadData();
            timer.Elapsed += tiempoDeEspera;
            timer.Start();
            RefreshCommand = new Command(() => Refresh());
        }

        private void tiempoDeEspera(object sender, ElapsedEventArgs e)
        {
            Device.BeginInvokeOnMainThread(LoadData);
        }

        public void Refresh()
        {
            LoadData();
        }

        async void LoadData()
        {
            try
            {
                Indicador = true;
                var service = new HttpHelper<List<CamarasModel>>();
                var result = await service.GetRestServiceDataAsync("Camaras/" + banderaId);
                if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                {
                    Noconexion = App.Conexion.Conectado(true);
                    ShowBadRequest = false;
                    if (result != null)
                    {
                        // An empty result keeps the previously shown cameras.
                        if (result.Count != 0)
                        {
                            Camaras = result;
                        }

                    }
                    else
                    {
                        ShowBadRequest = true;
                        if (service.StatusServer.Content == "No tiene permiso de entrar aqui")
                        {
                            App.LoginUserStatus.configsGenerales.PermitirCamarasResidentes = false;
                        }
                    }
                }
                else if ((int)service.StatusServer.StatusCode == 0)
                {
                    Noconexion = App.Conexion.Conectado(false);
                    ShowBadRequest = false;
                    timer.Stop();
                    timer.Start();
                }
                else
                {
                    Indicador = false;
                    Noconexion = App.Conexion.Conectado(true);
                    ShowBadRequest = true;
                    // On other errors the list is cleared so that stale images are not shown.
                    Camaras = new List<CamarasModel>();
                }
                Indicador = false;

            }
            catch
            {

            }

        }
    }

}
