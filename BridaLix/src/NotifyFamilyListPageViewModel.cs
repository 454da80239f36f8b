/*
 * Lets the guard booth send a notice to a resident's family. LoadData fetches the resident list
 * from "NotificacionesGuardia/Residentes" and keeps the full result in _residentTempList. The
 * visible ResidentList is either that same list or a filtered copy built by SearchFamily when
 * TextChangeCommand runs. The flags IsLoading, ShowItems, ShowEmptyState, ShowBadState and
 * Noconexion tell the view which state to show for the last load. ItemSelected asks for a notice
 * type in an action sheet, while SendNotification takes the type from its caller. Both post an
 * AvisosCasetaModel for SelectedResident's FamilyId to "NotificacionesGuardia/AvisoCaseta".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Net;
using Xamarin.Forms;
using BridaLix.Models;
using BridaLix.Services;

namespace BridaLix
{
    public class NotifyFamilyListPageViewModel : ObservableObject
    {
        #region Properties

        /// <summary>
        /// Becomes true only after a successful load, so searching is off while loading and after
        /// any failure.
        /// </summary>
        public bool AllowSearch
        {
            get { return _allowSearch; }
            set { SetProperty(ref _allowSearch, value); }
        }

        public bool ShowEmptyState
        {
            get { return _showEmptyState; }
            set { SetProperty(ref _showEmptyState, value); }
        }

        public bool ShowBadState
        {
            get { return _showBadState; }
            set { SetProperty(ref _showBadState, value); }
        }

        public bool Noconexion
        {
            get { return _noconexion; }
            set { SetProperty(ref _noconexion, value); }
        }

        public bool ShowItems
        {
            get { return _ShowItems; }
            set { SetProperty(ref _ShowItems, value);  }
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }

        /// <summary>
        /// A plain auto-property set without SetProperty; SearchFamily reads its current value each
        /// time TextChangeCommand runs.
        /// </summary>
        public string SearchText { get; set; }

        public List<ResidentModel> ResidentList {
            get { return _residentList; }
            set { SetProperty(ref _residentList, value); }
        }

        public List<FamilyModel> FamilyList {
            get { return _familyList; }
            set { SetProperty(ref _familyList, value); }
        }

        public FamilyModel SelectedFamily { 
            get {
                return _selectedFamily;
            }
            set 
            {
                SetProperty(ref _selectedFamily, value);
            }
        
        }

        public ResidentModel SelectedResident
        {
            get
            {
                return _selectedResident;
            }
            set
            {
                SetProperty(ref _selectedResident, value);
            }

        }

        public Command TextChangeCommand { get; set; }
        public ICommand ItemSelectedCommand { get; set; }

        #endregion

        #region Events

        #endregion

        #region Vars

        private List<FamilyModel> _familyList;
        /// <summary>
        /// The full, unfiltered server result. SearchFamily always filters from this list, so
        /// narrowing the search and then widening it again never loses residents.
        /// </summary>
        private List<ResidentModel> _residentTempList;
        private FamilyModel _selectedFamily;
        private List<ResidentModel> _residentList;
        private ResidentModel _selectedResident;
        private bool _allowSearch;
        private bool _noconexion;
        private bool _showBadState;
        private bool _showEmptyState;
        private bool _isLoading;
        private bool _ShowItems;

        #endregion

        #region Services

        public IDialogService _DialogService { get; set; }

        #endregion

        #region Design properties

        #endregion

        #region Navigation

        public INavigation Navigation { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Vista modelo para enviar avisos de caseta a los residentes
        /// </summary>
        public NotifyFamilyListPageViewModel(INavigation navigation, IDialogService dialogService) : base(false)
        {
            _DialogService = dialogService;
            Navigation = navigation;
            SearchText = "";
            AllowSearch = false;
            IsLoading = false;
            ShowBadState = false;
            ShowEmptyState = false;
            ShowItems = false;
            // LoadData resets the same flags itself before its request, and its first await lets
            // the commands below be assigned before the constructor returns.
            LoadData();

            TextChangeCommand = new Command(() =>
            {
                SearchFamily();
            });

            ItemSelectedCommand = new Command(() =>
            {
                ItemSelected();
            });
        }

        #endregion

        #region Commands methods

        public async void LoadData()
        {
            // All state flags are reset first, so only the single state chosen by the response is
            // shown afterwards.
            AllowSearch = false;
            IsLoading = true;
            ShowBadState = false;
            ShowEmptyState = false;
            ShowItems = false;
            var service = new HttpHelper<List<ResidentModel>>();
            // The result is stored whatever the status, and SearchFamily filters whatever the last
            // response returned.
            _residentTempList = await service.GetRestServiceDataAsync("NotificacionesGuardia/Residentes");
            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                // ResidentList and _residentTempList now point to the same list instance until the
                // first non-empty search.
                ResidentList = _residentTempList;
                // The first resident is preselected, so SelectedResident is set as soon as the
                // list shows.
                SelectedResident = ResidentList[0];
                ShowItems = true;
                AllowSearch = true;
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
            {
                // LoadData is the retry callback, and ErrorToken receives a state code if the
                // token check fails.
                App.Logout.CheckToken(LoadData,ErrorToken);
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.NoContent)
            {
                ShowEmptyState = true;
            }
            else if ((int)service.StatusServer.StatusCode == 0)
            {
                Noconexion = true;
            }
            else
            {
                ShowBadState = true;
            }
            IsLoading = false;
        }

        /// <summary>
        /// Maps the token-check state to a view state: 1 sets Noconexion, 2 sets ShowBadState, and
        /// any other value changes nothing.
        /// </summary>
        public void ErrorToken(int state)
        {
            switch (state)
            {
                case 1:
                    Noconexion = true;
                    break;
                case 2:
                    ShowBadState = true;
                    break;
            }
        }

        /// <summary>
        /// Shows an action sheet with "Cancelar" as cancel and three choices. The choice is mapped
        /// to a MessageAdviceTypes value and a fixed message, which are posted for the selected
        /// resident's family.
        /// </summary>
        public async void ItemSelected()
        {
            if (SelectedResident != null)
            {
                string action = await _DialogService.ShowActionSheet("Enviar aviso",
                    "Cancelar", null, "Comida", "Visita", "Paquete");
                if(action == "Cancelar")
                {
                    return;
                }
                int tipo = 0;
                string mensaje = "";
                switch (action)
                {
                    case "Comida":
                        tipo = (int)MessageAdviceTypes.Food;
                        mensaje = "¡Su comida ha llegado!";
                        break;
                    case "Visita":
                        tipo = (int)MessageAdviceTypes.Visit;
                        mensaje = "¡Su visita ha llegado!";
                        break;
                    case "Paquete":
                        tipo = (int)MessageAdviceTypes.Package;
                        mensaje = "¡Llegó un paquete para usted!";
                        break;
                    // Any answer other than the three choices, including null, returns without
                    // posting anything.
                    default:
                        return;
                }
                var service = new HttpHelper<AvisosCasetaModel>();
                var data = new AvisosCasetaModel { FamiliaId = SelectedResident.FamilyId, Mensaje = mensaje, Tipo = tipo};
                await service.PostServiceDataNoReturnAsync("NotificacionesGuardia/AvisoCaseta", data);
                HttpStatusCode check = service.StatusServer.StatusCode;
                // Clears SelectedFamily once the post has finished.
                SelectedFamily = null; 
            }
        }

        /// <summary>
        /// Does nothing when no residents were loaded. Otherwise it keeps residents whose Name or
        /// Address contains SearchText, ignoring case through ToLower on both sides. For example,
        /// "MI" and "mi" match the same residents.
        /// </summary>
        public void SearchFamily()
        {
            if(_residentTempList != null && _residentTempList.Count > 0)
            {
                if (SearchText != "" && SearchText != null)
                {

                    // A missing name or address is treated as empty.
                    var temp = _residentTempList.Where(resident => (resident.Name ?? "").ToLower().Contains(SearchText.ToLower()) || (resident.Address ?? "").ToLower().Contains(SearchText.ToLower()));
                    // The matches are ordered by Address with the default comparer, so residents
                    // with a null Address come first.
                    ResidentList = temp.OrderBy(a => a.Address).ToList();
                }
                else
                {
                    // An empty or null search restores the full list in the order the server sent
                    // it.
                    ResidentList = _residentTempList;
                }
            }
        }

        /// <summary>
        /// Works like ItemSelected, but the caller supplies the choice, and the choices are
        /// "Comida", "Paquete", "Transporte" and "Recibo". A null action, "Cancelar", an unknown
        /// action or no selected resident returns without posting. After posting, an OK status
        /// shows the success dialog and any other status shows the retry-later dialog.
        /// </summary>
        public async System.Threading.Tasks.Task SendNotification(string action)
        {
            if (SelectedResident != null)
            {
                if (action != null)
                {
                    if (action == "Cancelar")
                    {
                        return;
                    }
                    int tipo = 0;
                    string mensaje = "";
                    switch (action)
                    {
                        case "Comida":
                            tipo = (int)MessageAdviceTypes.Food;
                            mensaje = "¡Su comida ha llegado!";
                            break;
                        case "Paquete":
                            tipo = (int)MessageAdviceTypes.Package;
                            mensaje = "¡Llegó un paquete para usted!";
                            break;
                        case "Transporte":
                            tipo = (int)MessageAdviceTypes.Transport;
                            mensaje = "¡Llegó su transporte!";
                            break;
                        case "Recibo":
                            tipo = (int)MessageAdviceTypes.Receipt;
                            mensaje = "Llego un recibo nuevo";
                            break;
                        default:
                            return;
                    }
                    var service = new HttpHelper<AvisosCasetaModel>();
                    var data = new AvisosCasetaModel { FamiliaId = SelectedResident.FamilyId, Mensaje = mensaje, Tipo = tipo };
                    await service.PostServiceDataNoReturnAsync("NotificacionesGuardia/AvisoCaseta", data);
                    if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                    {
                        await _DialogService.ShowMessage("Mensaje enviado correctamente", "Aviso");
                    }
                    else
                    {
                        await _DialogService.ShowMessage("Mensaje no enviado. Por favor inténtelo más tarde", "Aviso");
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new fixed list of four FamilyModel entries, each with an address and a family
        /// name, on every call, without contacting the server.
        /// </summary>
        public List<FamilyModel> getFamilyData()
        {
            var list = new List<FamilyModel>()
            {
                new FamilyModel{Address = "Calle mirador #201",FamilyName = "Hernandez Perez"},
                new FamilyModel{Address = "Calle mirador #202",FamilyName = "Espinoza paz"},
                new FamilyModel{Address = "Calle melchor #101",FamilyName = "Fernandez Esparza"},
                new FamilyModel{Address = "Calle mina #251",FamilyName = "Rivara gutierrez"}
            };
            
            return list;
        }

        #endregion

    }
}
