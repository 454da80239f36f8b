/*
 * Loads the guard's visit log from "RegistroVisita/Bitacora", filters it by search text and opens
 * a visit's details when one is selected. Two collections share the data. RegisterVisit is what
 * the list binds to, and _registerTempVisit holds the full loaded list. TextChange always filters
 * from the full list, so clearing the search restores every item. LoadData turns the HTTP status
 * into a set of visibility flags. On a 401 it hands LoadData and ErrorToken to
 * App.Logout.CheckToken as callbacks.
 */
using BridaLix.Models;
using BridaLix.Services;
using BridaLix.Views.GuardVisits;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace BridaLix
{
    public class GuardRecordPageViewModel: ObservableObject
    {
        private ObservableCollection<VisitModel> _registerVisit;
        /// <summary>
        /// Full result of the last successful load, and the source for every search. It is null
        /// until a load returns 200.
        /// </summary>
        private ObservableCollection<VisitModel> _registerTempVisit;
        private bool _showEmptyStateRegister;
        private string _searchText;
        private bool _ShowItems;
        private bool _showBadRequest;
        private bool _isLoading;
        private bool _noconexion;
        private bool _isRefreshing;
        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set { SetProperty(ref _isRefreshing, value); }
        }

        public string SearchText
        {
            get { return _searchText; }
            set { SetProperty(ref _searchText, value); }
        }

        public bool ShowEmptyStateRegister { get { return _showEmptyStateRegister; } set { SetProperty(ref _showEmptyStateRegister, value); } }
        public bool ShowBadRequest { get { return _showBadRequest; } set { SetProperty(ref _showBadRequest, value); } }
        public bool Noconexion { get { return _noconexion; } set { SetProperty(ref _noconexion, value); } }
        public bool ShowItems
        {
            get { return _ShowItems; }
            set { SetProperty(ref _ShowItems, value); }
        }
        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }

        /// <summary>
        /// Set by the list's selection binding and read by VisitItemSelected.
        /// </summary>
        public VisitModel SelectVisitItem { get; set; }
        public ObservableCollection<VisitModel> RegisterVisit
        {
            get { return _registerVisit; }
            set { SetProperty(ref _registerVisit, value); }
        }
        public ICommand VisitItemSelectedCommand { get; set; }
        public INavigation Navigation { get; set; }
        public ICommand TextChangeCommand { get; set; }
        public ICommand ReconectarCommand { get; set; }
        public ICommand RefreshCommand { get; set; }
        public GuardRecordPageViewModel(INavigation navigation)
        {

            Navigation = navigation;

            VisitItemSelectedCommand = new Command(() => VisitItemSelected());
            TextChangeCommand = new Command(() => TextChange());
            ReconectarCommand = new Command(() => Reconectar());
            RefreshCommand = new Command(() => Refresh());
            LoadData();
        }
        /// <summary>
        /// Clears the pull-to-refresh indicator right away; IsLoading shows progress while LoadData
        /// runs.
        /// </summary>
        public void Refresh()
        {
            IsRefreshing = false;
            LoadData();
        }
        public void Reconectar()
        {
            LoadData();
        }
        /// <summary>
        /// Hides every state view and shows the loader, then fetches the log. A 200 fills both
        /// collections. A 401 goes to CheckToken. NoContent shows the empty state. Status 0 shows
        /// no connection. Any other status shows the bad-request view.
        /// </summary>
        public async void LoadData()
        {
            ShowEmptyStateRegister = false;
            ShowBadRequest = false;
            ShowItems = false;
            IsLoading = true;
            Noconexion = false;
            HttpHelper<ObservableCollection<VisitModel>> apiHeler = new HttpHelper<ObservableCollection<VisitModel>>();
            ObservableCollection<VisitModel> RegisterInfo = await apiHeler.GetRestServiceDataAsync("RegistroVisita/Bitacora");
            if (apiHeler.StatusServer.StatusCode == System.Net.HttpStatusCode.OK)
            {
                ShowItems = true;
                // Each item's GenerateGuardFields runs before the list is published, so the bound
                // fields are ready when the list appears.
                foreach (var item in RegisterInfo)
                {
                    item.GenerateGuardFields();
                }
                // Both fields point to the same collection instance until a search assigns a new
                // one.
                RegisterVisit = RegisterInfo;
                _registerTempVisit = RegisterInfo;
               
            }
            else
            {
                if (apiHeler.StatusServer.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    App.Logout.CheckToken(LoadData,ErrorToken);                   
                }
                else if (apiHeler.StatusServer.StatusCode == System.Net.HttpStatusCode.NoContent)
                {
                    // An empty log is a valid result: the item area stays visible and shows the
                    // empty-state view.
                    ShowItems = true;
                    ShowEmptyStateRegister = true;
                }
                else if ((int)apiHeler.StatusServer.StatusCode == 0)
                {
                    // A status code of 0 is treated as no network connection.
                    Noconexion = true;
                }
                else
                {
                    ShowBadRequest = true;
                }
            }
            IsLoading = false;
        }

        /// <summary>
        /// Callback for CheckToken. State 1 shows no connection, 2 shows the bad-request view, and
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
                    ShowBadRequest = true;
                    break;
            }
        }
        /// <summary>
        /// The null check covers a command fired while no item is selected. The detail page gets
        /// null as its first argument and the selected visit as its second.
        /// </summary>
        public async void VisitItemSelected()
        {
            if (SelectVisitItem != null)
            {
                await Navigation.PushAsync(new PhotoRegisterDetailsPage(null, SelectVisitItem));
            }
        }
        /// <summary>
        /// Does nothing until a load has produced at least one item. An empty or null search
        /// restores the full list. Otherwise it keeps the items whose Empresa, Name,
        /// ApellidosFamilia or Description contains the text, ignoring case. For example, "GAR"
        /// becomes "gar" and matches a Name of "Garcia". When nothing matches, RegisterVisit
        /// becomes null rather than an empty collection. Any exception is swallowed and the list is
        /// left as it was.
        /// </summary>
        public void TextChange()
        {
            try
            {
                if (_registerTempVisit != null && _registerTempVisit.Count > 0)
                {
                    if (SearchText != "" && SearchText != null)
                    {
                        ObservableCollection<VisitModel> RegistersResult = new ObservableCollection<VisitModel>();
                        var value = SearchText.ToLower();
                        foreach (VisitModel item in _registerTempVisit)
                        {
                            // In C#, && binds tighter than ||, so each field is null-checked only
                            // alongside its own Contains test.
                            if (!String.IsNullOrEmpty(item.Empresa) && item.Empresa.ToLower().Contains(value) ||
                                !String.IsNullOrEmpty(item.Name) && item.Name.ToLower().Contains(value) ||
                                !String.IsNullOrEmpty(item.ApellidosFamilia) && item.ApellidosFamilia.ToLower().Contains(value) ||
                                !String.IsNullOrEmpty(item.Description) && item.Description.ToLower().Contains(value))
                            {
                                RegistersResult.Add(item);
                            }
                        }
                        if (RegistersResult != null && RegistersResult.Count() > 0)
                        {
                            RegisterVisit = RegistersResult;
                        }
                        else
                        {
                            RegisterVisit = null;
                        }
                    }
                    else
                    {
                        RegisterVisit = _registerTempVisit;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
