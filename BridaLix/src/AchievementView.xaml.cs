/*
 * Loads the achievement posts for one period from the REST endpoint
 * "Notificaciones/logros/{period}" and drives the page through the ShowItems, IsLoading,
 * NoConection, NoContent and Badrequest flags. The constructor sets the period code to 2 with the
 * label "Año actual" and starts a load at once. PeriodTap changes the code and label from an
 * action sheet and reloads, and ItemNoticeSelected opens a MessagesView for the tapped post. The
 * _periodo field is the shared state that every LoadData call reads, so it has to be set before
 * the reload is started.
 */
using System;
using System.Collections.Generic;
using System.Net;
using BridaLix.Models;
using BridaLix.Services;

using Xamarin.Forms;

namespace BridaLix
{
    public class AchievementViewModel : ObservableObject
    {
        /// <summary>
        /// Backing list for the picker entries, which is filled only by SetUpPeriod.
        /// </summary>
        List<GenericPickerData> _period;

        public GenericPickerData SelectedPeriod { set; get; }

        /// <summary>
        /// Label for the picker path, written by ItemSelected and SetUpPeriod.
        /// </summary>
        string _selectedPeriodString;
        public string SelectedPeriodString
        {
            get { return _selectedPeriodString; }
            set { SetProperty(ref _selectedPeriodString, value); }
        }

        public List<GenericPickerData> Period
        {
            get { return _period; }
            set { SetProperty(ref _period, value); }
        }

        System.Collections.ObjectModel.ObservableCollection<Post> _MessageList;
        public System.Collections.ObjectModel.ObservableCollection<Post> MessageList
        {
            get { return _MessageList; }
            set
            {
                SetProperty(ref _MessageList, value, nameof(MessageList));
            }
        }

        public Post SelectedItem { set; get; }

        /// <summary>
        /// Label for the action-sheet path, written by the constructor and PeriodTap; it is a
        /// separate property from SelectedPeriodString.
        /// </summary>
        string _selectPeriodString;
        public string SelectPeriodString
        {
            get { return _selectPeriodString; }
            set { SetProperty(ref _selectPeriodString, value); }
        }

        bool _showItems;
        public bool ShowItems
        {
            set { SetProperty(ref _showItems, value); }
            get { return _showItems; }
        }

        bool _isLoading;
        public bool IsLoading
        {
            set { SetProperty(ref _isLoading, value); }
            get { return _isLoading; }
        }

        bool _noConection;
        public bool NoConection
        {
            set { SetProperty(ref _noConection, value); }
            get { return _noConection; }
        }

        bool _noContent;
        public bool NoContent
        {
            set { SetProperty(ref _noContent, value); }
            get { return _noContent; }
        }

        bool _badrequest;
        public bool Badrequest
        {
            set { SetProperty(ref _badrequest, value); }
            get { return _badrequest; }
        }

        public System.Windows.Input.ICommand ItemSelectedCommand { set; get; }
        public System.Windows.Input.ICommand ReconectarCommand { set; get; }
        public System.Windows.Input.ICommand ItemNoticeSelectedCommand { set; get; }
        public System.Windows.Input.ICommand PeriodTapCommand { set; get; }

        public INavigation Navigation { set; get; }
        public IDialogService Dialog { set; get; }

        /// <summary>
        /// LoadData is async void and is not awaited, so the constructor returns before any data
        /// arrives.
        /// </summary>
        public AchievementViewModel(INavigation navigation, IDialogService dialog) : base(false)
        {
            Navigation = navigation;
            Dialog = dialog;
            ItemSelectedCommand = new Command(() => ItemSelected());
            ItemNoticeSelectedCommand = new Command(() => ItemNoticeSelected());

            ReconectarCommand = new Command(() => Reconectar());
            PeriodTapCommand = new Command(() => PeriodTap());

            SelectPeriodString = "Año actual";
            // The code 2 matches the "Año actual" case in PeriodTap, which keeps the first label
            // and the first request in step.
            _periodo = 2;
            LoadData();
        }

        /// <summary>
        /// Period code placed in the URL: 1 for the current month, 2 for the current year and 3 for
        /// everything, following the mapping in PeriodTap.
        /// </summary>
        int _periodo;
        /// <summary>
        /// Does nothing when no post is selected; otherwise it pushes the messages page with
        /// animation.
        /// </summary>
        public async void ItemNoticeSelected()
        {
            if (SelectedItem != null)
            {
                await Navigation.PushAsync(new MessagesView(SelectedItem), true);
            }
        }
        /// <summary>
        /// Throws if SelectedPeriod is null; the reload still sends the current _periodo, because
        /// only the label changes here.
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

        /// <summary>
        /// Clears every state flag first so that only the flag for this response shows. For
        /// example, a 204 status leaves ShowItems false and sets NoContent.
        /// </summary>
        public async void LoadData()
        {
            try
            {
                ShowItems = false;
                NoConection = false;
                NoContent = false;
                Badrequest = false;
                IsLoading = true;

                // A new helper is made for each call, so StatusServer reflects this request only.
                var service = new HttpHelper<List<Post>>();
                string url = string.Format("Notificaciones/logros/{0}", _periodo);

                List<Post> list = await service.GetRestServiceDataAsync(url);
                // On 200 a new collection replaces the old one and each post gets Index 0, 1, 2
                // and so on in the order received. An empty list still sets ShowItems, with an
                // empty collection.
                if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                {
                    MessageList = new System.Collections.ObjectModel.ObservableCollection<Post>();
                    int count = 0;

                    ShowItems = true;
                    if (list.Count > 0)
                    {
                        foreach (var item in list)
                        {
                            item.Index = count++;
                            MessageList.Add(item);
                        }
                    }
                }
                else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // LoadData is handed over as the retry and ErrorToken as the failure callback;
                    // which of them runs is decided inside CheckToken.
                    App.Logout.CheckToken(LoadData, ErrorToken);
                }
                else if (service.StatusServer.StatusCode == HttpStatusCode.NoContent)
                {
                    NoContent = true;
                }
                else if ((int)service.StatusServer.StatusCode == 0)
                {
                    // A status of 0 means no HTTP status was received at all.
                    NoConection = true;
                }
                else
                {
                    Badrequest = true;
                }

                IsLoading = false;
            }
            catch (Exception e)
            {
                // Any exception lands here; for example, a null list on a 200 response throws at
                // list.Count and shows the error state.
                Badrequest = true;
            }
        }
        /// <summary>
        /// Maps a failure code to a flag: 1 gives no connection and 2 gives bad request, while any
        /// other value changes nothing.
        /// </summary>
        public void ErrorToken(int state)
        {
            switch (state)
            {
                case 1:
                    NoConection = true;
                    break;
                case 2:
                    Badrequest = true;
                    break;
            }
        }

        public async void PeriodTap()
        {
            // A dismissed sheet may return null instead of "Cancelar"; both leave the label as is.
            string action = await Dialog.ShowActionSheet("Tipo de registro", "Cancelar", null, "Mes actual", "Año actual", "Desde el inicio");
            switch (action)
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
            // Only a real choice updates the label and reloads; for a cancel, the switch above has
            // already left _periodo unchanged.
            if (action != "Cancelar" && action != null)
            {
                SelectPeriodString = action;
                LoadData();
            }

        }

        /// <summary>
        /// Fills Period with three entries with ids 1 to 3, selects the first one and loads.
        /// _periodo is not changed here, so the request uses whatever code is current.
        /// </summary>
        void SetUpPeriod()
        {
            List<GenericPickerData> list = new List<GenericPickerData>();

            list.Add(new GenericPickerData { Id = 1, Value = "Mes actual" });
            list.Add(new GenericPickerData { Id = 2, Value = "Año actual" });
            list.Add(new GenericPickerData { Id = 3, Value = "desde el inicio" });

            Period = list;
            SelectedPeriod = Period[0];
            SelectedPeriodString = SelectedPeriod.Value;

            LoadData();
        }
    }
}
