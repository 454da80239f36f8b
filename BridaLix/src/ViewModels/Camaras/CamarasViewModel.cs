/*
 * Loads the camera list from the server and exposes flags that choose which part of the camera
 * page is visible: the list, an empty notice, a bad-request notice, a no-connection notice, and
 * Indicador while loading. The constructor starts the load without awaiting it, and
 * ReconectarCommand runs the same load again. Every load first resets all flags, then sets them
 * from the HTTP status and the result.
 */
using System;
using System.Collections.Generic;
using System.Net;
using BridaLix.Models;
using BridaLix.Services;
using System.Windows.Input;
using Xamarin.Forms;

namespace BridaLix.ViewModels.Camaras
{
    public class CamarasViewModel : ObservableObject
    {
        bool _noExistenCamaras;
        bool _indicador;
        List<CamarasModel> _banderas;
        bool _noconexion;
        bool _showBadRequest;
        bool _showItems;
        public bool ShowItems
        {
            get { return _showItems; }
            set
            {
                SetProperty(ref _showItems, value);
            }
        }
        public bool NoExistenCamaras
        {
            get
            {
                return _noExistenCamaras;
            }
            set
            {
                SetProperty(ref _noExistenCamaras, value);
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

        public bool ShowBadRequest
        {
            get { return _showBadRequest; }
            set { SetProperty(ref _showBadRequest, value); }
        }

        public bool Noconexion
        {
            get { return _noconexion; }
            set { SetProperty(ref _noconexion, value); }
        }

        public List<CamarasModel> Banderas
        {
            get
            {
                return _banderas;
            }
            set
            {
                SetProperty(ref _banderas, value);
            }
        }

        public ICommand ReconectarCommand { get; set; }

        public CamarasViewModel() : base (false)
        {
            ShowItems = false;
            Indicador = true;
            NoExistenCamaras = false;
            ShowBadRequest = false;
            Noconexion = false;
            ReconectarCommand = new Command(() => Reconectar());
            LoadData();
        }

        public void Reconectar()
        {
            LoadData();
        }

        /// <summary>
        /// Because this is async void, callers cannot await it, and exceptions are handled only by
        /// the catch below.
        /// </summary>
        async void LoadData()
        {
            try
            {
                ShowItems = false;
                Indicador = true;
                NoExistenCamaras = false;
                ShowBadRequest = false;
                Noconexion = false;

                var service = new HttpHelper<List<CamarasModel>>();
                var result = await service.GetRestServiceDataAsync("Camaras/Banderas");

                if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                {
                    // On a 200 response, Noconexion takes whatever App.Conexion.Conectado(true)
                    // returns instead of being forced to false.
                    Noconexion = App.Conexion.Conectado(true);
                    // A null result with status OK is shown as a bad request; when the body text
                    // matches the permission message, resident camera access is switched off in
                    // the shared login configuration.
                    if (result != null)
                    {
                        if(result.Count == 0)
                        {
                            NoExistenCamaras = true;
                        }
                        else
                        {
                            // Banderas is replaced only when the list has items, so a later empty
                            // load keeps the old list but hides it through ShowItems.
                            Banderas = result;
                            ShowItems = true;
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

                    Noconexion = true;
                }
                else
                {
                    ShowBadRequest = true;

                }

                Indicador = false;
            }
            catch
            {
                // Any exception ends with ShowBadRequest set and Indicador left true, unlike the
                // normal path, which clears Indicador.
                ShowItems = false;
                Indicador = true;
                NoExistenCamaras = false;
                ShowBadRequest = true;
                Noconexion = false;
            }
            
        }
    }
}
