/*
 * Backs the notices list. LoadData fetches the notices for the period code held in _periodo,
 * numbers them and exposes them as MessageList. The ShowItems, NoConection, NoContent and
 * Badrequest flags tell the view which state to show. PeriodTap switches among codes 1, 2 and 3
 * and reloads, and a 401 response hands LoadData and ErrorToken to App.Logout.CheckToken for a
 * retry. Choosing a notice opens its message page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using BridaLix.Models;
using BridaLix.Services;
using Xamarin.Forms;

namespace BridaLix
{
    public class NoticePageViewModel : ObservableObject
    {
        private List<GenericPickerData> _period;
        private ObservableCollection<Post> _MessageList;
        /// <summary>
        /// Label of the picker entry; SelectPeriodString below is the label set by PeriodTap.
        /// </summary>
        private string _selectedPeriodString;
        public GenericPickerData SelectedPeriod { get; set; }
        public string SelectedPeriodString
        {
            get => _selectedPeriodString;
            set => SetProperty(ref _selectedPeriodString, value);
        }

        public List<GenericPickerData> Period
        {
            get => _period;
            set => SetProperty(ref _period, value);
        }
        public ObservableCollection<Post> MessageList { 
            get => _MessageList; 
            set => SetProperty(ref _MessageList, value); 
        }
        public Post SelectedItem { get; set; }

        private string _selectPeriodString;
        public string SelectPeriodString
        {
            get => _selectPeriodString;
            set => SetProperty(ref _selectPeriodString, value);
        }

        private bool _showItems;
        public bool ShowItems
        {
            get => _showItems;
            set => SetProperty(ref _showItems, value);
        }

        private bool _isLoading;
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        private bool _noConection;
        public bool NoConection
        {
            get => _noConection;
            set => SetProperty(ref _noConection, value);
        }

        private bool _noContent;
        public bool NoContent
        {
            get => _noContent;
            set => SetProperty(ref _noContent, value);
        }

        private bool _badrequest;
        public bool Badrequest
        {
            get => _badrequest;
            set => SetProperty(ref _badrequest, value);
        }
        public ICommand ItemSelectedCommand { get; set; }
        public ICommand ReconectarCommand { get; set; }
        public ICommand ItemNoticeSelectedCommand { get; set; }
        public ICommand PeriodTapCommand { get; set; }
        public INavigation Navigation { get; set; }
        public IDialogService Dialog { get; set; }
        /// <summary>
        /// Period code sent in the request URL: 1, 2 or 3, matching the action sheet choices in
        /// PeriodTap.
        /// </summary>
        int _periodo;
        public NoticePageViewModel(INavigation navigation, IDialogService dialog)
        {
            Navigation = navigation;
            Dialog = dialog;
            ItemSelectedCommand = new Command(() => ItemSelected());
            ItemNoticeSelectedCommand = new Command(() => ItemNoticeSelected());
            ReconectarCommand = new Command(() => Reconectar());
            PeriodTapCommand = new Command(() => PeriodTap());
            SelectPeriodString = "Año actual";
            // Starts on code 2, the code PeriodTap assigns to the "Año actual" label set just
            // above.
            _periodo = 2;
            LoadData();

        }

        public async void ItemNoticeSelected()
        {
            if(SelectedItem != null)
            {
                await Navigation.PushAsync(new MessagesView(SelectedItem), true);
            }
        }
        /// <summary>
        /// Copies the picked label and reloads. The request still uses _periodo, which this method
        /// leaves unchanged.
        /// </summary>
        public void ItemSelected()
        {
            SelectedPeriodString = SelectedPeriod.Value;
            LoadData();
        }
        public void Reconectar()
        {
            LoadData();
        }
        public async void LoadData()
        {
            try
            {
                // All state flags are reset first, so only the outcome of this request is shown.
                ShowItems = false;
                NoConection = false;
                NoContent = false;
                Badrequest = false;
                IsLoading = true;
                var service = new HttpHelper<List<Post>>();
                var notify = await service.GetRestServiceDataAsync($"Notificaciones/avisos/{_periodo}");
                if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                {
                    // Each notice gets a zero-based Index in server order; for example, three
                    // notices get 0, 1 and 2. An empty 200 response shows an empty list rather
                    // than NoContent.
                    int c = 0;
                    ShowItems = true;
                    MessageList = new ObservableCollection<Post>();
                    if (notify.Count > 0)
                    {
                        foreach(var item in notify)
                        {
                            item.Index = c++;
                            MessageList.Add(item);
                        }
                    }
                }
                else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // CheckToken receives LoadData to retry after the token is handled and
                    // ErrorToken to report failure.
                    App.Logout.CheckToken(LoadData, ErrorToken);
                }
                else if (service.StatusServer.StatusCode == HttpStatusCode.NoContent)
                { NoContent = true; }
                else if (service.StatusServer.StatusCode == (HttpStatusCode)0)
                {NoConection = true;}
                else
                { Badrequest = true; }
                IsLoading = false;
            }
            catch
            {
                // On an exception only Badrequest is set; IsLoading keeps the value it had.
                Badrequest = true; 
            }
        }
        /// <summary>
        /// State 1 means no connection and state 2 a bad request; any other state changes nothing.
        /// </summary>
        public void ErrorToken(int state)
        {
            switch (state)
            {
                case 1:
                    NoConection = true; break;
                case 2:
                    Badrequest = true;break;
            }
        }
        public async void PeriodTap()
        {
            var action = await Dialog.ShowActionSheet("Tipo de registro",
                "Cancelar", null, 
                "Mes actual", 
                "Año actual",
                "Desde el inicio");
            switch(action)
            {
                case "Mes actual":
                    _periodo = 1;
                    break;
                case "Año actual":
                    _periodo = 2;
                    break;
                case "Desde el inicio":
                    _periodo = 3;
                    break;
            }
            // Cancelling or dismissing the sheet keeps the previous label and period and skips the
            // reload.
            if(action != "Cancelar" && action != null)
            {
                SelectPeriodString = action;
                LoadData();
            }
        }
        /// <summary>
        /// Builds the three picker entries, selects the first one, copies its label and loads the
        /// data.
        /// </summary>
        private void SetUpPeriod()
        {
            var period = new List<GenericPickerData>();
            period.Add(new GenericPickerData { Id = 1, Value = "Mes actual" });
            period.Add(new GenericPickerData { Id = 2, Value = "Año actual" });
            period.Add(new GenericPickerData { Id = 3, Value = "desde el inicio" });
            Period = period;
            SelectedPeriod = Period[0];
            SelectedPeriodString = SelectedPeriod.Value;
            LoadData();
        }
    }
}
