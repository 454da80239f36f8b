/*
 * Backs the page of visit records, filtered by period and visit type. The private codes _periodo
 * and _tipoVisita hold the whole filter. The constructor sets them to 1 and 0 and loads. PeriodTap
 * and RegisterTypeTap each change one code from an action sheet, update the matching label and
 * reload. LoadData builds "RegistroVisita/RegistrosResidente/{period}/{type}" from the two codes
 * and prepares each returned VisitModel. It sets at most one of ShowItems, ShowEmpyState,
 * Noconexion or ShowBadRequest, with Indicador true during the request.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Windows.Input;
using BridaLix.Models;
using BridaLix.Services;
using Xamarin.Forms;

namespace BridaLix
{
    public class GuardHouseRecordViewModel : ObservableObject
    {
        private ObservableCollection<VisitModel> _registerVisit;
        private List<GenericPickerData> _periods;
        private GenericPickerData _selectPeriod;
        private string selectPeriodString;
        private bool _indicador;
        private string _selectTypeOfRegister;
        /// <summary>
        /// Visit type code sent to the server. It runs 0 to 4, in the order of the labels in
        /// RegisterTypeTap.
        /// </summary>
        private int _tipoVisita;
        /// <summary>
        /// Period code sent to the server. It is 1, 2 or 3, in the order of the labels in
        /// PeriodTap.
        /// </summary>
        private int _periodo;
        private bool _showBadRequest;
        private bool _noconexion;
        private bool _showItems;
        private bool _showEmpyState;

        public ObservableCollection<VisitModel> RegisterVisit
        {
            set { SetProperty(ref _registerVisit, value); }
            get { return _registerVisit; }
        }
        public List<GenericPickerData> Periods
        {
            get { return _periods; }
            set { SetProperty(ref _periods, value); }
        }
        public GenericPickerData SelectPeriod
        {
            get { return _selectPeriod; }
            set { SetProperty(ref _selectPeriod, value); }
        }

        public bool ShowItems
        {
            get { return _showItems;}
            set { SetProperty(ref _showItems, value); }
        }
        public bool ShowEmpyState
        {
            get { return _showEmpyState;}
            set { SetProperty(ref _showEmpyState, value); }
        }
        public bool Noconexion
        {
            get { return _noconexion; }
            set { SetProperty(ref _noconexion, value); }
        }
        public bool ShowBadRequest
        {
            get { return _showBadRequest;}
            set { SetProperty(ref _showBadRequest, value); }
        }
    
        public string SelectPeriodString
        {
            get { return selectPeriodString; }
            set { SetProperty(ref selectPeriodString, value); }
        }
        public string SelectTypeOfRegister
        {
            get
            {
                return _selectTypeOfRegister;
            }
            set
            {
                SetProperty(ref _selectTypeOfRegister, value);
            }
        }
        public bool Indicador
        {
            set { SetProperty(ref _indicador, value); }
            get { return _indicador; }
        }

        public ICommand PeriodTapCommand { get; set; }
        public ICommand RegisterTypeTapCommand { get; set; }
        public ICommand ReconectarCommand { get; set; }
        public IDialogService Dialog { get; set; }


        public GuardHouseRecordViewModel(IDialogService dialog) : base(false)
        {
            Dialog = dialog;
            Indicador = false;
            ShowBadRequest = false;
            ShowEmpyState = false;

            PeriodTapCommand = new Command(() =>
            {
                PeriodTap();
            });

            RegisterTypeTapCommand = new Command(() =>
            {
                RegisterTypeTap();
            });

            ReconectarCommand = new Command(() => {
                Reconectar();
            });

            _periodo = 1;
            _tipoVisita = 0;

            // These labels match the defaults set just above: _tipoVisita 0 and _periodo 1.
            SelectTypeOfRegister = "Visita normal";
            SelectPeriodString = "Mes actual"; 

            LoadData();
        }

        public async void LoadData()
        {
            Indicador = true;
            ShowItems = false;
            ShowBadRequest = false;
            ShowEmpyState = false;
            Noconexion = false;
            // Clearing the current collection empties the shown list while the new request runs.
            // On the first load the collection is still null, so nothing is cleared.
            if(RegisterVisit != null)
            {
                RegisterVisit.Clear();
            }
            
            HttpHelper<ObservableCollection<VisitModel>> service = new HttpHelper<ObservableCollection<VisitModel>>();
            // With type "Transporte" and period "Año actual" this requests
            // "RegistroVisita/RegistrosResidente/2/2".
            ObservableCollection<VisitModel> registros =  await service.GetRestServiceDataAsync(string.Format("RegistroVisita/RegistrosResidente/{0}/{1}",_periodo,_tipoVisita));

            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                // An OK response with a null body sets none of the state flags and leaves the
                // cleared list in place.
                if (registros != null)
                {
                    ShowItems = true;

                    foreach (VisitModel temp in registros)
                    {
                        // GenerateGuardFields runs on each record before the collection is
                        // published through RegisterVisit.
                        temp.GenerateGuardFields();
                    }
                    
                    RegisterVisit = registros;
                }
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.NoContent)
            {
                ShowEmpyState = true;
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
            {
                // CheckToken gets LoadData to run again and ErrorToken for its failure states.
                App.Logout.CheckToken(LoadData, ErrorToken);
            }
            else if ((int)service.StatusServer.StatusCode == 0)
            {
                // A zero status code maps to the no-connection state.
                Noconexion = true;
            }
            else
            {
                ShowBadRequest = true;
            }

            Indicador = false;
        }

        public void ErrorToken(int state)
        {
            switch (state)
            {
                case 1:
                    Noconexion = true;
                    break;
                case 2:
                    ShowBadRequest = true;
                    break;
            }
        }

        public void Reconectar() {
            LoadData();
        }

        public async void RegisterTypeTap()
        {
            var parameter = await Dialog.ShowActionSheet("Tipo de registro", "Cancelar", null, new string[]{"Visita normal",
                                                                                                                "Empleado",
                                                                                                                "Transporte",
                                                                                                                "Comida",
                                                                                                                "Paquetería"});

            // The switch labels must match the sheet's options exactly. "Cancelar" and null fall
            // to default and leave _tipoVisita as it was.
            switch (parameter)
            {
                case "Visita normal":
                    _tipoVisita = 0; break;
                case "Empleado":
                    _tipoVisita = 1; break;
                case "Transporte":
                    _tipoVisita = 2; break;
                case "Comida":
                    _tipoVisita = 3; break;
                case "Paquetería":
                    _tipoVisita = 4; break;
                default: break;
            }

            // A dismissed sheet returns null and, like "Cancelar", changes nothing.
            if (parameter != "Cancelar" && parameter != null)
            {
                // The chosen label itself becomes the shown type, so the label stays in step with
                // _tipoVisita.
                SelectTypeOfRegister = parameter;
                LoadData();
            }
        }

        public async void PeriodTap()
        {
            var parameter = await Dialog.ShowActionSheet("Tipo de registro", "Cancelar", null, new string[] { "Mes actual", "Año actual", "Desde el inicio" });

            // This follows the same pattern as RegisterTypeTap, but for the period code. Unmatched
            // answers leave _periodo unchanged.
            switch (parameter)
            {
                case "Mes actual":

                    _periodo = 1;
                    break;
                case "Año actual":
                    // Example: choosing "Año actual" sets _periodo to 2, so the reload asks for
                    // period 2.
                    _periodo = 2;

                    break;
                case "Desde el inicio":
                    _periodo = 3;
                    break;
                default: break;
            }

            if (parameter != "Cancelar" && parameter != null)
            {
                SelectPeriodString = parameter;
                LoadData();
            }
        }

    }
}
