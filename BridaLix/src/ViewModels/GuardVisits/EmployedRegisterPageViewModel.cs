/*
 * Lets a guard register a visit from an existing visit record and then continue to the
 * gate-opening report page. The constructor copies the visit and access data and builds
 * _openGateParameter. It then fills today's schedule text, the door list and the visit-type
 * picker, in that order. SetUpDoors has to run after _openGateParameter exists, because it writes
 * the chosen door into it. ItemSelected updates the same parameters and _ioAccess when another
 * door is picked. VerifyQr checks the name, posts a registration built from Visit, the chosen
 * visit type and _ioAccess, and on success opens AccessVisitReporPage with the shared
 * _openGateParameter.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Windows.Input;
using BridaLix.Data;
using BridaLix.Models;
using BridaLix.Services;
using Xamarin.Forms;

namespace BridaLix.ViewModels.GuardVisits
{
    public class EmployedRegisterPageViewModel : ObservableObject
    {
        private VisitModel _visit;
        private AccesosModel _accesos;
        /// <summary>
        /// Built once in the constructor, then changed by SetUpDoors and ItemSelected. The same
        /// instance goes to AccessVisitReporPage, so its Door and AllowGuardRemoteOpen are those of
        /// the door selected last.
        /// </summary>
        private OpenGateParameterModel _openGateParameter;
        private List<ConfiguracionPuertasModel> _guardDoors;
        private ConfiguracionPuertasModel _selectedDoor;
        private List<GenericPickerData> _visitTypes;
        private string _familyAddress;
        private bool _isFamilyDebitVisible;
        private bool _showItems;
        private string _familyName;
        private bool _hasFamily;
        private bool _showDoor;
        /// <summary>
        /// Set by SetUpDoors: 180 when there are several doors to choose from, 0 otherwise.
        /// </summary>
        private int _heightDoors;
        private int _doorSelectedIndex;
        /// <summary>
        /// The Nombre of the selected door, as it stands after SetUpDoors renamed "P" to "PE".
        /// VerifyQr turns it into the EntradaSalida number. It stays null when no door passes the
        /// SetUpDoors filter.
        /// </summary>
        private string _ioAccess;
        /// <summary>
        /// This is an index into VisitTypes, not a visit-type Id. SetUpTypeVisit shows how
        /// Visit.TipoVisita maps onto it.
        /// </summary>
        private int _typeVisitSelectIndex;
        private string _schedulEmployedVisit;
        private bool _indicator;

        public bool Indicator
        {
            get
            {
                return _indicator;
            }

            set
            {
                SetProperty(ref _indicator, value, nameof(Indicator));
            }
        }

        public string SchedulEmployedVisit
        {
            get
            {
                return _schedulEmployedVisit;
            }

            set
            {
                SetProperty(ref _schedulEmployedVisit, value, nameof(SchedulEmployedVisit));
            }
        }

        public int HeightDoors
        {
            get
            {
                return _heightDoors;
            }
            set
            {
                SetProperty(ref _heightDoors, value, nameof(HeightDoors));
            }
        }

        public bool ShowDoor
        {
            get
            {
                return _showDoor;
            }

            set
            {
                SetProperty(ref _showDoor, value, nameof(ShowDoor));
            }
        }

        public bool HasFamily
        {
            get
            {
                return _hasFamily;
            }

            set
            {
                SetProperty(ref _hasFamily, value, nameof(HasFamily));
            }
        }

        public bool IsFamilyDebitVisible
        {
            get
            {
                return _isFamilyDebitVisible;
            }

            set
            {
                SetProperty(ref _isFamilyDebitVisible, value, nameof(IsFamilyDebitVisible));
            }
        }

        public string FamilyAddress
        {
            get
            {
                return _familyAddress;
            }

            set
            {
                SetProperty(ref _familyAddress, value, nameof(FamilyAddress));
            }
        }

        public string FamilyName
        {
            get
            {
                return _familyName;
            }

            set
            {
                SetProperty(ref _familyName, value, nameof(FamilyName));
            }
        }

        public bool ShowItems
        {
            get
            {
                return _showItems;
            }

            set
            {
                SetProperty(ref _showItems, value, nameof(ShowItems));
            }
        }

        public int DoorSelectedIndex
        {
            get
            {
                return _doorSelectedIndex;
            }

            set
            {
                SetProperty(ref _doorSelectedIndex, value, nameof(DoorSelectedIndex));
            }
        }

        public int TypeVisitSelectIndex
        {
            get
            {
                return _typeVisitSelectIndex;
            }

            set
            {
                SetProperty(ref _typeVisitSelectIndex, value, nameof(TypeVisitSelectIndex));
            }
        }

        public VisitModel Visit
        {
            get
            {
                return _visit;
            }

            set
            {
                SetProperty(ref _visit, value, nameof(Visit));
            }
        }

        public AccesosModel Accesos
        {
            get
            {
                return _accesos;
            }

            set
            {
                SetProperty(ref _accesos, value, nameof(Accesos));
            }
        }

        public List<GenericPickerData> VisitTypes
        {
            get
            {
                return _visitTypes;
            }

            set
            {
                SetProperty(ref _visitTypes, value, nameof(VisitTypes));
            }
        }

        public List<ConfiguracionPuertasModel> GuardDoors
        {
            get
            {
                return _guardDoors;
            }

            set
            {
                SetProperty(ref _guardDoors, value, nameof(GuardDoors));
            }
        }

        /// <summary>
        /// Must run after DoorSelectedIndex has changed, because ItemSelected reads that index.
        /// </summary>
        public ICommand ItemSelectedCommand { get; set; }
        public ICommand VerifyQrCommand { get; set; }

        public IDialogService Dialog { get; set; }
        public INavigation Navigation { get; set; }
        public IConfigService Config { get; set; }

        /// <summary>
        /// Visit, Accesos and Config are stored first because they are read immediately below.
        /// Visit.HorarioVisita, Accesos.ConfiguracionPuertas and userStatus.configsGenerales are
        /// also dereferenced during construction.
        /// </summary>
        public EmployedRegisterPageViewModel(INavigation navigation, IDialogService dialog, IConfigService config, VisitModel visit, AccesosModel acceso)
        {
            Navigation = navigation;
            Dialog = dialog;
            Visit = visit;
            Accesos = acceso;
            Config = config;

            ShowItems = true;
            HasFamily = true;

            LoginStatus userStatus = Config.GetUserStatus();

            // FamilyEnabled is the inverse of FamiliaMorosa, so a family marked FamiliaMorosa gets
            // false. Door and AllowGuardRemoteOpen are left for SetUpDoors to fill.
            _openGateParameter = new OpenGateParameterModel
            {
                FamilyEnabled = !Visit.FamiliaMorosa,
                RFID = Visit.RFID,
                Identificator = Accesos.Identificador,
                OpenUserDebitVisit = userStatus.configsGenerales.AbrirVisitasDeResidentesConAdeudo
            };

            // The debt notice is visible only when the family is marked FamiliaMorosa.
            IsFamilyDebitVisible = Visit.FamiliaMorosa;
            VerifyQrCommand = new Command(() => { VerifyQr(); });
            ItemSelectedCommand = new Command(()=>{ ItemSelected(); });

            // SetUpDoors is async void and awaits only on its no-door path. So whenever at least
            // one door qualifies, the door fields are already set when the constructor returns.
            SetUpSchedul();
            SetUpDoors();
            SetUpTypeVisit();
        }

        /// <summary>
        /// Public async void so it can be handed to App.Logout.CheckToken as its own retry. Both
        /// the normal end and the catch clear Indicator.
        /// </summary>
        public async void VerifyQr()
        {
            try
            {
                Indicator = true;

                var service = new HttpHelper<VisitModel>();
                // Only Visit.Name is checked. When it is null or empty, a message is shown and no
                // request is sent.
                if (DataValidation() == false)
                {
                    await Dialog.ShowMessage("Recuerde que el campo nombre es obligatorio", "Faltan datos");
                }

                else
                {
                    // Maps the selected door's Nombre to the EntradaSalida code. "E" or "PE" gives
                    // 1, "S" gives 2, and anything else, including null when no door was set,
                    // gives 0.
                    int ioSelected = 0;

                    if (_ioAccess == "E" || _ioAccess == "PE")
                    {
                        ioSelected = 1;
                    }
                    else if (_ioAccess == "S" || _ioAccess == "PE")
                    {
                        ioSelected = 2;
                    }
                    else
                    {
                        ioSelected = 0;
                    }

                    // Sends a new VisitModel rather than Visit itself. VisitasProgramadasId
                    // carries Visit.Id, TipoRegistro is fixed at 3, and TipoIdentificacion 0 and
                    // Identificacion "." are constants. TipoVisita is the Id of the picker entry
                    // at TypeVisitSelectIndex, so index 1 sends Id 2.
                    VisitModel respuesta =
                        await service.PostServiceDataAsync("RegistroVisita/RegistroV_2_0_7",
                            new VisitModel()
                            {
                                Name = Visit.Name,
                                VisitasProgramadasId = Visit.Id,
                                Color = Visit.Color,
                                Placas = Visit.Placas,
                                Description = Visit.Description,
                                Fecha = Visit.Fecha,
                                Vehiculo = Visit.Vehiculo,
                                FamiliaId = Visit.FamiliaId,
                                ResidenteId = Visit.ResidenteId,
                                TipoRegistro = 3,
                                TipoVisita = VisitTypes[TypeVisitSelectIndex].Id,

                                TipoIdentificacion = 0,
                                Identificacion = ".",
                                EntradaSalida = ioSelected
                            });

                    // An OK status alone is not enough. The body's Error must be null or carry
                    // ErrorCode 0 before the report page opens; otherwise Error.Message is shown.
                    if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                    {
                        if (respuesta.Error == null || respuesta.Error.ErrorCode == 0)
                        {
                            await Navigation.PushModalAsync(new AccessVisitReporPage(_openGateParameter));
                        }
                        else
                        {
                            await Dialog.ShowMessage(respuesta.Error.Message, "Aviso");
                        }
                    }
                    else if ((int)service.StatusServer.StatusCode == 0)
                    {
                        await Dialog.ShowMessage("Por favor verifique que tenga conexión a Internet", "Aviso");
                    }
                    else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        // Passes VerifyQr itself as the retry and ErrorToken as the failure
                        // handler. Indicator is still cleared at the end of this run.
                        App.Logout.CheckToken(VerifyQr, ErrorToken);
                    }
                    else
                    {
                        await Dialog.ShowMessage("Ha surgido un error inesperado, por favor inténtelo más tarde", "Aviso");
                    }
                }

                Indicator = false;
            }

            catch (Exception)
            {
                Indicator = false;
                await Dialog.ShowMessage("Ha surgido un error inesperado, por favor inténtelo más tarde", "Aviso");
            }
        }

        /// <summary>
        /// Failure callback for App.Logout.CheckToken. State 1 shows the connection message, 2
        /// shows the generic error, and any other value does nothing.
        /// </summary>
        public async void ErrorToken(int state)
        {
            switch (state)
            {
                case 1:
                    await Dialog.ShowMessage("Por favor verifique que tenga conexión a Internet", "Aviso");
                    break;
                case 2:
                    await Dialog.ShowMessage("Ha surgido un error inesperado, por favor inténtelo más tarde", "Aviso");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns false only when Visit.Name is null or empty.
        /// </summary>
        private bool DataValidation()
        {
            bool dataState = true;

            if (string.IsNullOrEmpty(Visit.Name))
            {
                dataState = false;
            }

            return dataState;
        }

        /// <summary>
        /// Uses the first HorarioVisita entry whose Dia equals today's DayOfWeek number (Sunday 0
        /// through Saturday 6). When nothing matches, SchedulEmployedVisit stays null.
        /// </summary>
        private void SetUpSchedul()
        {
            DayOfWeek dayOfWeek = DateTime.Now.DayOfWeek;
            int currentDay = (int)dayOfWeek;

            foreach(HorarioVisitaModel horario in Visit.HorarioVisita)
            {
                if(horario.Dia == currentDay)
                {
                    TimeSpan Hi = horario.HoraInicio;
                    TimeSpan Hf = horario.HoraFin;

                    // Each part uses the custom format " 00", which pads the value to two digits
                    // and prints the space as a literal. For example, 8:05 to 17:30 becomes "de
                    // 08: 05 a  17: 30".
                    SchedulEmployedVisit = string.Format("de {0: 00}:{1: 00} a {2: 00}:{3: 00}", Hi.Hours, Hi.Minutes, Hf.Hours, Hf.Minutes);
                    break;
                }
            }
        }

        /// <summary>
        /// The picker order is Id 0, 2, 1, so a list index differs from its Id. TipoVisita 1
        /// selects index 0 (Id 0), 2 selects index 1 (Id 2), and any other value selects index 2
        /// (Id 1). VerifyQr sends the Id of whichever entry is selected.
        /// </summary>
        private void SetUpTypeVisit()
        {
            List<GenericPickerData> VisitTypeSource = new List<GenericPickerData>();

            VisitTypeSource.Add(new GenericPickerData()
            {
                Id = 0,
                Value = "Visita Normal"
            });

            VisitTypeSource.Add(new GenericPickerData()
            {
                Id = 2,
                Value = "Transporte"
            });

            VisitTypeSource.Add(new GenericPickerData()
            {
                Id = 1,
                Value = "Recurrente"
            });

            VisitTypes = VisitTypeSource;

            if (Visit.TipoVisita == 1)
            {
                TypeVisitSelectIndex = 0;
            }
            else if(Visit.TipoVisita == 2)
            {
                TypeVisitSelectIndex = 1;
            }
            else
            {
                TypeVisitSelectIndex = 2;
            }
        }

        /// <summary>
        /// Copies the door at DoorSelectedIndex into the gate parameters and _ioAccess. The index
        /// must fall within GuardDoors.
        /// </summary>
        public void ItemSelected()
        {
            _selectedDoor = GuardDoors[DoorSelectedIndex];
            _openGateParameter.Door = GuardDoors[DoorSelectedIndex].NumeroPuerta;

            // Only an AperturaRemotaGuardia of exactly 1 enables guard remote opening; every other
            // value disables it.
            _openGateParameter.AllowGuardRemoteOpen = GuardDoors[DoorSelectedIndex].AperturaRemotaGuardia == 1? true: false;

            _ioAccess = GuardDoors[DoorSelectedIndex].Nombre;
        }

        /// <summary>
        /// Keeps only doors whose BotonGuardia is 1. Each one is copied into a new object, and
        /// Nombre "P" is renamed "PE", so the entries in Accesos stay unchanged. For example, doors
        /// (E, 1), (P, 1), (S, 0) produce the list E, PE.
        /// </summary>
        private async void SetUpDoors()
        {
            List<ConfiguracionPuertasModel> auxDoors = new List<ConfiguracionPuertasModel>();

            foreach (ConfiguracionPuertasModel item in Accesos.ConfiguracionPuertas)
            {
                if (item.BotonGuardia == 1)
                {
                    if(item.Nombre == "P")
                    {
                        auxDoors.Add(new ConfiguracionPuertasModel
                        {
                            Nombre = "PE",
                            NumeroPuerta = item.NumeroPuerta,
                            Descripcion = item.Descripcion,
                            AperturaRemotaGuardia = item.AperturaRemotaGuardia,
                            BotonGuardia = item.BotonGuardia
                        });
                    }
                    else
                    {
                        auxDoors.Add(new ConfiguracionPuertasModel
                        {
                            Nombre = item.Nombre,
                            NumeroPuerta = item.NumeroPuerta,
                            Descripcion = item.Descripcion,
                            AperturaRemotaGuardia = item.AperturaRemotaGuardia,
                            BotonGuardia = item.BotonGuardia
                        });
                    }
                }
            }

            // With several doors, the picker is shown at height 180 and the first door is
            // preselected, matching what ItemSelected would set for index 0.
            if(auxDoors.Count > 1)
            {
                GuardDoors = auxDoors;

                HeightDoors = 180;
                ShowDoor = true;
                _selectedDoor = GuardDoors[0];
                _openGateParameter.Door = GuardDoors[0].NumeroPuerta;

                _openGateParameter.AllowGuardRemoteOpen = GuardDoors[0].AperturaRemotaGuardia == 1 ? true : false;
                _ioAccess = GuardDoors[0].Nombre;
            }
            else if(auxDoors.Count == 1)
            {
                HeightDoors = 0;
                ShowDoor = false;

                GuardDoors = auxDoors;
                _selectedDoor = GuardDoors[0];
                _openGateParameter.Door = GuardDoors[0].NumeroPuerta;

                _openGateParameter.AllowGuardRemoteOpen = GuardDoors[0].AperturaRemotaGuardia == 1 ? true : false;
                _ioAccess = GuardDoors[0].Nombre;
            }
            else
            {
                HeightDoors = 0;
                ShowDoor = false;

                await Dialog.ShowMessage("El mensaje de aviso no será enviado al residente, debido a que aún no se ha configurado ninguna puerta de acceso", "Aviso");
            }
        }
    }
}
