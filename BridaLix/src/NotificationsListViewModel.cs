/*
 * Drives the notification list screen by merging notifications fetched from the server with those
 * stored through NotifyRepository, paging the stored ones into MessageList and opening a page
 * chosen by each notification's Category. LoadData runs from the constructor and from RefreshList.
 * It takes a snapshot of stored items into MessagesSqliteList, which AddItem then pages through
 * using the shared _start and _limitItems counters. MainPageViewModel triggers incremental server
 * loads, local-only reloads or a full clear through MessagingCenter messages. Each Post's Index is
 * kept equal to its position in MessageList, and ItemAppearing relies on that to show or hide the
 * load-more area.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Net;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Windows.Input;
using BridaLix.Data;
using BridaLix.Models;
using BridaLix.Repositories;
using BridaLix.Resx;
using BridaLix.ViewModels.Main;
using BridaLix.Services;
using BridaLix.Views.IngresosEgresosAportaciones;
using OneSignalSDK.Xamarin;
using Xamarin.Forms;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using BridaLix.Views.Camaras;

namespace BridaLix
{
    /// <summary>
    /// View model de consulta de Notificationss
    /// </summary>
    public class NotificationsListViewModel : ObservableObject
    {
        #region Property Holders   
        ObservableCollection<Post> _MessageList;
        bool _isLoading;
        bool _ShowItems;
        bool _showEmptyState;
        bool _noconexion;
        bool _showBadState;
        /// <summary>
        /// _checkCurrentDay chooses LoadData's request window: items from just past the stored last
        /// message date when true, or from twelve months before that date when false.
        /// </summary>
        bool _allowLoadData, _checkCurrentDay;
        NotifyBadgeRepository _badgeRepository;
        NotifyRepository _notifyRepository;
        /// <summary>
        /// Height of the load-more area: ItemAppearing sets it to 40 when the last row appears and
        /// back to 0 when the user scrolls up, and AddItem resets it to 0.
        /// </summary>
        int _moreMessageHeight;
        /// <summary>
        /// Offset into MessagesSqliteList of the next page to append; LoadData and AddItem advance
        /// it by the number of items they take.
        /// </summary>
        int _start;
        bool _isAddItemloading;
        /// <summary>
        /// Set by AddItem once the final page of the snapshot has been taken; it blocks further
        /// paging and the load-more area until RefreshList clears it.
        /// </summary>
        bool _isFullList;
        /// <summary>
        /// Page size: starts at 20, is clamped to what remains in the snapshot, and grows by 5
        /// after each AddItem call.
        /// </summary>
        int _limitItems;
        /// <summary>
        /// Index of the last row when the load-more area was shown, or -1 while it is hidden.
        /// </summary>
        int _lastItemIndexList;
        /// <summary>
        /// Snapshot of the user's stored notifications taken by LoadData; AddItem pages through it
        /// instead of querying the repository again.
        /// </summary>
        List<Post> MessagesSqliteList;
        /// <summary>
        /// User name read from local storage under UsuarioResidente; it filters stored
        /// notifications and is stamped onto posts from the server.
        /// </summary>
        string _userName;
        #endregion
        #region Public Properties
        public int MoreMessageHeight
        {
            get { return _moreMessageHeight; }
            set
            {
                SetProperty(ref _moreMessageHeight, value);
            }
        }

        public ObservableCollection<Post> MessageList
        {
            get { return _MessageList; }
            set
            {
                SetProperty(ref _MessageList, value);
            }
        }

        public bool IsAddItemloading
        {
            get { return _isAddItemloading; }
            set
            {
                SetProperty(ref _isAddItemloading, value);
            }
        }

        public bool ShowBadState
        {
            get { return _showBadState; }
            set
            {
                SetProperty(ref _showBadState, value);
            }
        }

        public bool Noconexion
        {
            get { return _noconexion; }
            set
            {
                SetProperty(ref _noconexion, value);
            }
        }

        public bool ShowEmptyState
        {
            get { return _showEmptyState; }
            set
            {
                SetProperty(ref _showEmptyState, value);
            }
        }

        public bool ShowItems 
        {
            get { return _ShowItems; }
            set
            {
                SetProperty(ref _ShowItems, value);
            }
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                SetProperty(ref _isLoading, value);
            }
        }

        /// <summary>
        /// ItemSelected reads this and does nothing when it is null.
        /// </summary>
        public Post SelectedItem { get; set; }
        #endregion

        #region Commands definition
        /// <summary>
        /// ItemAppearingCommand receives each Post as its row appears; DeleteItemCommand receives
        /// the Post to remove.
        /// </summary>
        public Command<Post> ItemAppearingCommand { get; set; }
        public Command<Post> DeleteItemCommand { get; set; }
        public ICommand ReconectarCommand { get; set; }
        public ICommand ItemSelectedCommand { get; set; }
        public ICommand AddItemsCommand { get; set; }
        #endregion
        public INavigation Navigation { get; set; }
        public IConfigService _ConfigService { get; set; }
        public ISectionService _SectionService { get; set; }
        #region Constructure

        public NotificationsListViewModel(INavigation navigation,IConfigService configService,ISectionService sectionService)
        {
            ShowItems = false;
            ShowEmptyState = false;
            Noconexion = false;
            MoreMessageHeight = 0;
            _allowLoadData = true; _checkCurrentDay = true;
            IsAddItemloading = false;
            _isFullList = false;
            _start = 0;
            _limitItems = 20;
            _lastItemIndexList = -1;
            _ConfigService = configService;
            _SectionService = sectionService;
            _badgeRepository = new NotifyBadgeRepository();
            _notifyRepository = new NotifyRepository();
            _userName = App.LocalStringStorage.GetLocalData("UsuarioResidente");
            Navigation = navigation;
            ItemAppearingCommand = new Command<Post>(a => ItemAppearing(a));
            DeleteItemCommand = new Command<Post>(a => DeleteItem(a));
            ItemSelectedCommand = new Command(() => ItemSelected());
            ReconectarCommand = new Command(() => Reconectar());
            AddItemsCommand = new Command(() => AddItem());
            // LoadMessages prepends newer server posts, LoadLocalMessages rebuilds the list from
            // the repository alone, and DeleteLocalNotification wipes stored notifications and
            // reloads from the first page; the string argument is ignored by all three.
            MessagingCenter.Subscribe<MainPageViewModel, string>(this, "LoadMessages", (sender, arg) =>
            {
                LoadServerData();
            });
            MessagingCenter.Subscribe<MainPageViewModel, string>(this, "LoadLocalMessages", (sender, arg) =>
            {
                LoadLocalData();
            });
            MessagingCenter.Subscribe<MainPageViewModel, string>(this, "DeleteLocalNotification", (sender, arg) =>
            {
                if (_notifyRepository != null) { _notifyRepository.ClearAllData(); RefreshList(); }
            });
            // get data from major source;
            LoadData();
        }
        #endregion


        #region Private Methods
        /// <summary>
        /// Retry action for the no-connection and error states; it restarts paging from the first
        /// page.
        /// </summary>
        public void Reconectar()
        {
            RefreshList();
        }

        /// <summary>
        /// Refresh the index values, so Index equals position again.
        /// </summary>
        void RenumberIndexes()
        {
            // ItemAppearing compares Index with positions, so this runs after a removal or after
            // inserting rows at the top.
            int indx = 0;
            foreach (var itemNotify in MessageList)
            {
                itemNotify.Index = indx++;
            }
        }

        /// <summary>
        /// Deletes on a background thread by NotifyId and Category and removes the row only when
        /// the repository reports more than zero affected rows; an exception is only written to
        /// debug output and leaves the list unchanged.
        /// </summary>
        public async void DeleteItem(Post item)
        {
            try
            {
                int result = await Task.Run(() => { return _notifyRepository.Delete(item.NotifyId,item.Category); });
                if (result > 0)
                {
                    MessageList.Remove(item);
                    RenumberIndexes();
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }


        }

        /// <summary>
        /// Resets paging to the first 20 items and clears the full-list flag before LoadData takes
        /// a new snapshot, so AddItem starts again from the top.
        /// </summary>
        public void RefreshList()
        {
            _start = 0;
            _limitItems = 20;
            _isFullList = false;
            LoadData();
        }

        /// <summary>
        /// Rebuilds MessageList from scratch with new server posts first, then the first page of
        /// stored items. Example: 3 server posts and 35 stored items give the posts indexes 0 to 2,
        /// stored items 0 to 19 indexes 3 to 22, _start becomes 20 and the list holds 23 rows.
        /// </summary>
        public async void LoadData()
        {
            ShowItems = false;
            IsLoading = true;
            ShowBadState = false;
            Noconexion = false;
            ShowEmptyState = false;
            HttpHelper<ObservableCollection<Post>> service = new HttpHelper<ObservableCollection<Post>>();
            MessageList = new ObservableCollection<Post>();
            // The request path carries this stored date plus one second, so the window starts just
            // past the last message already recorded.
            DateTime serverDatetime = _badgeRepository.NotifyData.LastMessageDate;
            ObservableCollection<Post> posts;
            
            if (_checkCurrentDay)
            {
                posts = await service.GetRestServiceDataAsync("V2/notificaciones/" + ConvertToServerDateString(serverDatetime.AddSeconds(1)));
            }
            else
            {
                // Wider window: twelve months back from the stored date.
                posts = await service.GetRestServiceDataAsync("V2/notificaciones/" + ConvertToServerDateString(serverDatetime.AddMonths(-12)));
            }
            // Read before the server posts are saved below, so the snapshot holds only previously
            // stored items and the new posts are shown from the server list.
            MessagesSqliteList = _notifyRepository.GetNotifications(_userName);
            
            // A failed or 204 response with stored items still takes this branch and shows local
            // data; the empty state needs both a 204 and an empty store.
            if (service.StatusServer.StatusCode == HttpStatusCode.OK || MessagesSqliteList.Count > 0)
            {
                _allowLoadData = false;
                int posIndex = 0;
                // Shrinks the first page when fewer than 20 items are stored; with _start at 0, as
                // the constructor and RefreshList set it, this keeps GetRange inside the snapshot.
                if (MessagesSqliteList.Count < _limitItems) {  _limitItems = MessagesSqliteList.Count; }
                var bloqued = MessagesSqliteList.GetRange(_start, _limitItems);
                if (posts != null && posts.Count > 0)
                {
                    foreach (var item in posts)
                    { item.Index = posIndex++; item.User = _userName; MessageList.Add(item); }
                    // Sort the notification by the creationd date
                    var sortedList = new List<Post>(MessageList);
                    // Stored oldest first by When, while MessageList keeps the order the server
                    // returned.
                    sortedList = sortedList.OrderBy(x => x.When).ToList();
                    _notifyRepository.SaveList(sortedList);
                }

                if (bloqued != null && bloqued.Count > 0)
                {
                    _start += _limitItems;
                    foreach (var item in bloqued)
                    {
                        item.Index = posIndex++;
                        MessageList.Add(item);
                    }
                }
                

                if (MessageList.Count > 0)
                {
                    // The first row is the first server post when any arrived, otherwise the first
                    // stored item; its When becomes the starting point for later requests.
                    var LastItem = MessageList[0];
                    _badgeRepository.NotifyData.LastMessageDate = LastItem.When;
                    _badgeRepository.UpdateLastDate();
                }
                // After a successful load, marks every stored message seen and clears the badge of
                // section 3 and the OneSignal notifications on the device.
                _notifyRepository.SetAllMessagesSeen();
                _SectionService.ClearSectionBadge(3);
                OneSignal.Default.ClearOneSignalNotifications();
                ShowItems = true;
                _allowLoadData = true;

            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.NoContent && MessagesSqliteList.Count == 0)
            {
                ShowEmptyState = true;
                ShowItems = false;
                _allowLoadData = false;
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
            {
                //User discountinued
                App.Logout.CheckToken(new Action(()=> LoadData()), new Action<int>(ErrorToken));
            }
            else if ((int)service.StatusServer.StatusCode == 0)
            {
                // A status of 0 is not an HTTP code; it is treated as no connection.
                Noconexion = true;
            }
            else
            {
                ShowBadState = true;
            }

            // Cleared on every outcome, including the 401 case where CheckToken may still rerun
            // LoadData.
            IsLoading = false;
        }

        /// <summary>
        /// Error callback for App.Logout.CheckToken: 1 shows the no-connection state, 2 the error
        /// state, and any other value changes nothing.
        /// </summary>
        public void ErrorToken(int state)
        {
            switch (state)
            {
                // 1 - no connection
                case 1:
                    {
                        Noconexion = true;
                        break;
                    }
                //2 - ko connection
                case 2:
                    {
                        ShowBadState = true;
                        break;
                    }
            }
        }

        /// <summary>
        /// Incremental refresh that prepends posts from just past the stored last date without
        /// touching paging state, using a different endpoint from LoadData. Example: a response A,
        /// B, C is inserted at the top one by one, giving C, B, A above the existing rows before
        /// indexes are renumbered.
        /// </summary>
        public async void LoadServerData()
        {
            ShowItems = false;
            IsLoading = true;
            ShowBadState = false;
            Noconexion = false;
            HttpHelper<ObservableCollection<Post>> service = new HttpHelper<ObservableCollection<Post>>();
            DateTime serverDatetime = _badgeRepository.NotifyData.LastMessageDate;
            var posts = await service.GetRestServiceDataAsync("Notificaciones/seleccion/1/" + ConvertToServerDateString(serverDatetime.AddSeconds(1)));
            if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.OK)
            {
                if (posts != null)
                {
                    List<Post> posspush = new List<Post>();
                    foreach (var item in posts) { item.User = _userName; posspush.Add(item); if (MessageList.Count == 0) { MessageList.Add(item); } else { MessageList.Insert(0, item); } }
                    RenumberIndexes();
                    // Reusable notify list
                    var newSortedNotify = new List<Post>(posspush);
                    // Sort the notification by the creationd date
                    var sortedList = newSortedNotify.OrderBy(x => x.When).ToList();
                    // Saved in the order received; these posts are already in MessageList.
                    _notifyRepository.SaveList(new List<Post>(posspush));
                }
                if (posts != null && posts.Count > 0)
                {
                    // The first post in the response becomes the stored last message date.
                    var LastItem = posts[0];
                    _badgeRepository.NotifyData.LastMessageDate = LastItem.When;
                    _badgeRepository.UpdateLastDate();
                }
                _notifyRepository.SetAllMessagesSeen();
                ShowItems = true;
                _allowLoadData = true;
            }
            else if ((int)service.StatusServer.StatusCode == 0)
            {
                Noconexion = true;
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
            {
                //User discountinued
                App.Logout.CheckToken(new Action(() => LoadServerData()), new Action<int>(ErrorToken));
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.NoContent && MessageList.Count > 0)
            {
                // On 204 the existing items stay visible.
                ShowItems = true;
            }
            else
            {
                // Any status not handled above, including 204 with an empty list, shows the empty
                // state.
                ShowEmptyState = true;
            }

            IsLoading = false;
        }

        /// <summary>
        /// Shows every stored notification for the user at once, with no server call and no paging;
        /// Index values are not assigned here.
        /// </summary>
        public void LoadLocalData()
        {
            MessageList = new ObservableCollection<Post>();
            List<Post> posts = _notifyRepository.GetNotifications(_userName);
            if (posts != null)
            {
                foreach (var item in posts) { MessageList.Add(item); }
            }
            _notifyRepository.SetAllMessagesSeen();
            _SectionService.ClearSectionBadge(3);
            Noconexion = false;
            ShowEmptyState = false;
            ShowBadState = false;
            IsLoading = false;
            ShowItems = true;
            _allowLoadData = true;
        }
        /* Item selected is a post object*/
        public async void ItemSelected()
        {
            // Categories 1 and 2 push MessagesView whether or not BackgroundImage is set, 3, 4, 10
            // and 11 open modally, 7 and 70 to 77 share the incidents page, and unlisted
            // categories do nothing.
            if (SelectedItem!=null)
            {
                switch (SelectedItem.Category)
                {
                    case 1:
                    case 2:
                        if (SelectedItem.BackgroundImage == null) { await Navigation.PushAsync(new MessagesView(SelectedItem), true); }
                        else { await Navigation.PushAsync(new MessagesView(SelectedItem), true); }
                        break;
                    case 3:
                    case 10:
                        await Navigation.PushModalAsync(new NotificationsItemView(SelectedItem), true);
                        break;
                    case 4:
                        await Navigation.PushModalAsync(new NotificationsItemPanicPage(SelectedItem.NotifyId), true);
                        break;
                    case 5:
                        await Navigation.PushAsync(new QuizPage());
                        break;
                    case 7:
                    case 70:
                    case 71:
                    case 72:
                    case 73:
                    case 74:
                    case 75:
                    case 76:
                    case 77:
                        await Navigation.PushAsync(new Views.Incidents.IncidentsPage()); 
                        break;
                    case 8:
                        await Navigation.PushAsync(new BillsPage());
                        break;
                    case 9:
                        await Navigation.PushAsync(new MyReservations());
                        break;
                    case 11:
                        await Navigation.PushModalAsync(new NotificationItemPanicGuardPage(SelectedItem));
                        break;

                    case 12:
                    case 13:
                        await Navigation.PushAsync(new EventListPage(SelectedItem));
                        break;

                    case 14:    //Comprobantes


                        await Navigation.PushAsync(new Views.ComprobantesAportaciones.ComprobantesAportacionesPage());
                        break;

                    default:
                        break;
                }            
            }     
        }

        private void ItemAppearing(Post post)
        {
           
            // Only lists longer than 20 rows get the load-more area. Example: with 23 rows, Post
            // 22 appearing sets height 40 and remembers 22; a later Post with Index 11, below 22 -
            // 10 = 12, hides it again.
            if (MessageList.Count > 20)
            {
                if (((MessageList.Count - 1) == post.Index) && !_isFullList)
                {
                    MoreMessageHeight = 40;                   
                    _lastItemIndexList = post.Index;
                }
                else 
                {
                    if (_lastItemIndexList != -1)
                    {
                        if (post.Index < (_lastItemIndexList - 10))
                        {
                            MoreMessageHeight = 0;
                        }
                    }
                }
            }


        }


        private async void AddItem()
        {
            // IsAddItemloading is set before the await, so repeated commands during a load do not
            // take the same range twice.
            if (!IsAddItemloading && !_isFullList)
            {
                IsAddItemloading = true;
                ///VERIFICAR LIMITE DE ITEMS
                if ((_start + _limitItems) >= MessagesSqliteList.Count){
                    _limitItems = MessagesSqliteList.Count-_start;
                    _isFullList = true;
                }
                var notificaiones = await Task.Run(()=> { return MessagesSqliteList.GetRange(_start,_limitItems); });

                if(notificaiones!=null)
                {
                    MoreMessageHeight = 0;
                    _lastItemIndexList = -1;
                    // New indexes continue from the last row's Index so they keep matching
                    // positions; this reads the last row, so the list must not be empty.
                    int indx = MessageList[MessageList.Count-1].Index;
                    _start += _limitItems;
                    foreach (var item in notificaiones)
                    {
                        item.Index = ++indx;
                        MessageList.Add(item);
                    }
                }
                // Each following page is five items larger.
                _limitItems += 5;
                IsAddItemloading = false;
            }
        }

        /// <summary>
        /// Formats as year-month-dayThour:minute:second with two-digit fields on a 24-hour clock,
        /// so month 3 becomes 03 and minute 7 becomes 07; the year is not padded.
        /// </summary>
        private string ConvertToServerDateString(DateTime dtime)
        {
            string month = dtime.Month.ToString().Length > 1 ? dtime.Month.ToString() : $"0{dtime.Month}";
            string day = dtime.Day.ToString().Length > 1 ? dtime.Day.ToString() : $"0{dtime.Day}";
            string hour = dtime.Hour.ToString().Length > 1 ? dtime.Hour.ToString() : $"0{dtime.Hour}";
            string min = dtime.Minute.ToString().Length > 1 ? dtime.Minute.ToString() : $"0{dtime.Minute}";
            string sec = dtime.Second.ToString().Length > 1 ? dtime.Second.ToString() : $"0{dtime.Second}";
            return $"{dtime.Year}-{month}-{day}T{hour}:{min}:{sec}";
        }
        #endregion
    }
}
