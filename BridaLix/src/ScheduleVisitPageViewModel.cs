/*
 * Shows today's scheduled visits, filters them locally by search text, and routes a selected visit
 * to the registration page that matches its type. `LoadData` fills `_visitTemp` as the master
 * list. `SearchSupplier` derives the bound `ScheduleVisitList` from that list without calling the
 * server. `ItemSelected` checks expiry and remaining uses before navigating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows.Input;
using BridaLix.Models;
using BridaLix.Services;
using Xamarin.Forms;

namespace BridaLix
{
    public class ScheduleVisitPageViewModel : ObservableObject
    {
        #region Definición de variables

        /// <summary>
        /// The bound list may be a filtered subset or null. `_visitTemp` always keeps the full
        /// server result for refiltering.
        /// </summary>
        private List<VisitModel> _scheduleVisitList;
        private List<VisitModel> _visitTemp;
        private bool _showEmptyState;
        private bool _showBadState;
        private bool _isLoading;
        private bool _noconexion;
        private bool _showItems;
        private bool _allowSearch;
        private bool _isRefreshing;

        #endregion

        #region Definición de propiedades

        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set { SetProperty(ref _isRefreshing, value); }
        }

        public bool AllowSearch
        {
            get { return _allowSearch; }
            set { SetProperty(ref _allowSearch, value); }
        }

        public string SearchText { get; set; }

        public bool ShowItems
        {
            get { return _showItems; }
            set { SetProperty(ref _showItems, value); }
        }

        public bool ShowBadState
        {
            get { return _showBadState; }
            set { SetProperty(ref _showBadState, value); }
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }

        public bool Noconexion
        {
            get { return _noconexion; }
            set { SetProperty(ref _noconexion, value); }
        }

        public bool ShowEmptyState
        {
            get { return _showEmptyState; }
            set { SetProperty(ref _showEmptyState, value); }
        }

        public List<VisitModel> ScheduleVisitList
        {
            get { return _scheduleVisitList; }
            set { SetProperty(ref _scheduleVisitList, value); }
        }

        public VisitModel SelectedItem { get; set; }
        public AccesosModel Acceso { get; set; }

        public Command TextChangeCommand { get; set; }
        public ICommand ItemSelectedCommand { get; set; }
        public ICommand RefreshCommand { get; set; }
        public INavigation Navigation { get; set; }
        public IDialogService Dialog { get; set; }

        #endregion
        public ScheduleVisitPageViewModel(INavigation navigation, IDialogService dialog, AccesosModel acceso) : base(false)
        {
            Navigation = navigation;
            Acceso = acceso;
            Dialog = dialog;

            ItemSelectedCommand = new Command(() =>
            {
                ItemSelected();
            });

            TextChangeCommand = new Command(() =>
            {
                SearchSupplier();
            });

            RefreshCommand = new Command(() =>
            {
                Refresh();
            });

            LoadData();
        }

        /// <summary>
        /// `IsRefreshing` is cleared at once, so the pull-to-refresh spinner stops while
        /// `IsLoading` covers the reload.
        /// </summary>
        public void Refresh()
        {
            IsRefreshing = false;
            LoadData();
        }

        /// <summary>
        /// Every state flag is reset first, so exactly one outcome flag can be set once the request
        /// returns.
        /// </summary>
        public async void LoadData()
        {
            ShowItems = false;
            ShowEmptyState = false;
            Noconexion = false;
            ShowBadState = false;
            AllowSearch = false;
            IsLoading = true;
            HttpHelper<List<VisitModel>> service = new HttpHelper<List<VisitModel>>();
            _visitTemp = await service.GetRestServiceDataAsync("visitasProgramadas/DiaEnCurso");
            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                ShowItems = true;
                AllowSearch = true;

                // `GenerateScheduleFields` runs on each visit before the list is bound, so the
                // view sees the derived fields.
                foreach (VisitModel item in _visitTemp)
                {
                    item.GenerateScheduleFields();
                }

                ScheduleVisitList = _visitTemp;
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
            {
                // `LoadData` is passed as the callback to rerun after the token check. This
                // class's `ErrorToken` is empty, so a failed check leaves every state flag
                // cleared.
                App.Logout.CheckToken(LoadData, ErrorToken);
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.NoContent)
            {
                // `NoContent` shows the empty state. A status code of 0 is treated as no
                // connection.
                ShowEmptyState = true;
            }
            else if ((Int32)service.StatusServer.StatusCode == 0)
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
        /// Null plates, color, vehicle and description become empty strings before the visit is
        /// passed on. Checks run in order: expiry, then exhausted uses, then type. An expired
        /// invitation is refused even if uses remain. Type 4 opens the schedule register page, type
        /// 5 the employee page, and any other type the QR detail page.
        /// </summary>
        public async void ItemSelected()
        {
            if (SelectedItem != null)
            {
                SelectedItem.Placas = SelectedItem.Placas ?? "";
                SelectedItem.Color = SelectedItem.Color ?? "";
                SelectedItem.Vehiculo = SelectedItem.Vehiculo ?? "";
                SelectedItem.Description = SelectedItem.Description ?? "";

                if (SelectedItem.FechaCaducidad < DateTime.Now)
                {
                    await Dialog.ShowMessage(string.Format("Esta invitación expiró el día {0:dd/MM/yyyy hh:mm tt}. Informe al visitante que necesita una nueva invitación ", SelectedItem.FechaCaducidad), "Aviso");
                }
                else if (SelectedItem.SalidasRestantes == 0 && SelectedItem.EntradasRestantes == 0)
                {
                    await Dialog.ShowMessage("Se ha agotado el número de usos de esta invitación. Informe al visitante que necesita una nueva invitación", "Aviso");
                }
                else if (SelectedItem.TipoVisita == 4)
                {
                    await Navigation.PushAsync(new ScheduleRegisterPage(SelectedItem, Acceso));
                }
                else if (SelectedItem.TipoVisita == 5)
                {
                    await Navigation.PushAsync(new Views.GuardVisits.EmployedRegisterPage(SelectedItem, Acceso));
                }
                else
                {
                    await Navigation.PushAsync(new QrDetailPage(SelectedItem, Acceso));
                }

            }
        }
        /// <summary>
        /// Case-insensitive substring match on family surnames, company, name and address, skipping
        /// empty fields. Empty or null text restores the full list. No match sets the bound list to
        /// null. Nothing changes while the master list is null or empty.
        /// </summary>
        public void SearchSupplier()
        {
            if (_visitTemp != null && _visitTemp.Count > 0)
            {
                if (SearchText != "" && SearchText != null)
                {
                    List<VisitModel> visitTemp = new List<VisitModel>();
                    string search = SearchText.ToLower();
                    foreach (VisitModel item in _visitTemp)
                    {
                        if ((!string.IsNullOrEmpty(item.ApellidosFamilia) && item.ApellidosFamilia.ToLower().Contains(search)) ||
                            (!string.IsNullOrEmpty(item.Empresa) && item.Empresa.ToLower().Contains(search)) ||
                            (!string.IsNullOrEmpty(item.Name) && item.Name.ToLower().Contains(search)) ||
                            (!string.IsNullOrEmpty(item.Direccion) && item.Direccion.ToLower().Contains(search)))
                        {
                            visitTemp.Add(item);
                        }
                    }

                    if (visitTemp != null && visitTemp.Count() > 0)
                    {
                        ScheduleVisitList = visitTemp.ToList();
                    }
                    else
                    {
                        ScheduleVisitList = null;
                    }
                }
                else
                {
                    ScheduleVisitList = _visitTemp;
                }
            }
        }

        public void ErrorToken(int state)
        {
        }
    }
}
