/*
 * Keeps the guard's notification list by combining posts from the server with posts kept in local
 * storage. The last known message date in NotifyBadgeRepository decides from when the server is
 * asked for posts. New server posts are saved through NotifyRepository, so later loads can read
 * them locally. LoadData rebuilds the whole list, LoadServerData adds only the newer posts to the
 * top, and LoadLocalData reads storage without the network. The constructor subscribes to
 * MessagingCenter so other view models can start the server or local load. Selecting a post opens
 * a page chosen by its Category.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using BridaLix.Models;
using System;
using System.Collections.Generic;
using BridaLix.Repositories;
using System.Net.Http;
using Xamarin.Essentials;
using BridaLix.Services;
using System.Linq;
using System.Windows.Input;
using System.Net;

namespace BridaLix
{
    public class NotifyGuardListViewModel : ObservableObject
    {
        #region Properties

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
            set
            {
                SetProperty(ref _ShowItems, value);
            }
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }

        public ObservableCollection<Post> MessageList {
            get { return _MessageList; }
            set { SetProperty(ref _MessageList, value); }
        }

        public Post SelectedItem { get; set; }
        public Command<Post> ItemAppearingCommand { get; set; }
        public ICommand ReconectarCommand { get; set; }
        public ICommand ItemSelectedCommand { get; set; }

        #endregion

        #region Vars

        private ObservableCollection<Post> _MessageList;
        private bool _isLoading;
        private bool _ShowItems;
        private DateTime SearchDate;
        /// <summary>
        /// Gates ItemAppearing. It is set true after a successful load and false when the server
        /// returns 204 and storage is empty, so no reload starts from scrolling in that case.
        /// </summary>
        private bool _allowLoadData; 
        private bool _noconexion;
        private bool _showBadState;
        private bool _showEmptyState;
        private int index;
        /// <summary>
        /// ItemAppearing starts a full reload when the post whose Index equals this value (100)
        /// appears.
        /// </summary>
        private int MaxIndex = 100;
        /// <summary>
        /// Holds NotifyData.LastMessageDate, the point from which each server request asks for
        /// newer posts.
        /// </summary>
        private NotifyBadgeRepository _badgeRepository;
        private NotifyRepository _notifyRepository;

        #endregion

        #region Services

        public IConfigService _ConfigService { get; set; }
        public ISectionService _SectionService { get; set; }

        #endregion

        #region Design properties

        #endregion

        #region Navigation

        public INavigation Navigation { get; set; }

        #endregion

        #region Constructors

        public NotifyGuardListViewModel(INavigation navigation, IConfigService configService, ISectionService sectionService):base(false)
        {
            // This initial value lasts only until LoadData, started at the end of the constructor,
            // sets ShowItems to false before its request.
            ShowItems = true;
            Navigation = navigation;
            _ConfigService = configService;
            SearchDate = DateTime.Now;
            MessageList = new ObservableCollection<Post>();
            _allowLoadData = false;
            _SectionService = sectionService;
            _badgeRepository = new NotifyBadgeRepository();
            _notifyRepository = new NotifyRepository();

            //Guards Items
            ItemSelectedCommand = new Command(() => {
                ItemSelected();
            });
            ItemAppearingCommand = new Command<Post>((a) => {
                ItemAppearing(a);
            });
            ReconectarCommand = new Command(() =>
            {
                Reconectar();
            });

            //LoadData
            MessagingCenter.Subscribe<MainGuardPageViewModel, string>(this, "LoadMessages", (MainGuardPageViewModel sender, string arg) =>
            {
                LoadServerData();
            });
            MessagingCenter.Subscribe<GeneralNotificationPageViewModel, string>(this, "LoadMessages", (GeneralNotificationPageViewModel sender, string arg) =>
            {
                LoadServerData();
            });
            MessagingCenter.Subscribe<MainGuardPageViewModel, string>(this, "LoadLocalMessages", (MainGuardPageViewModel sender, string arg) =>
            {
                LoadLocalData();
            });
            LoadData();
        }

        #endregion

        #region Commands methods
        public void Reconectar()
        {
            LoadData();
        }

        public async void LoadData()
        {
            try
            {
                ShowItems = false;
                IsLoading = true;
                ShowEmptyState = false;
                Noconexion = false;
                ShowBadState = false;
                var service = new HttpHelper<ObservableCollection<Post>>();
                // The list is replaced, not cleared, so a full reload drops every post shown
                // before.
                MessageList = new ObservableCollection<Post>();
                var LastDate = _badgeRepository.NotifyData.LastMessageDate;
                // One second is added because the date string has whole-second precision; a stored
                // last date of 10:15:30 asks for posts from 10:15:31, so the last known post is
                // not fetched again.
                var list = await service.GetRestServiceDataAsync("NotificacionesGuardia/" + ConvertToServerDateString(LastDate.AddSeconds(1)));
                // Storage is read before the new server posts are saved below, so the posts just
                // received are not listed twice.
                var localMessages = _notifyRepository.GetNotifications();
                // This branch runs whenever storage holds posts, even if the request failed. As a
                // result, the Unauthorized, no-connection and bad-state branches are reached only
                // when storage is empty.
                if (service.StatusServer.StatusCode == HttpStatusCode.OK || localMessages.Count > 0)
                {
                    if (list != null && list.Count > 0)
                    {
                        // Agrega los mensajes traidos del servidor y los guarda en local
                        foreach (Post post in list)
                        {
                            MessageList.Add(post);
                        }
                        var orderPostList = new List<Post>(MessageList);
                        // Posts are saved oldest first by When, whatever order the server sent
                        // them in.
                        orderPostList = orderPostList.OrderBy(x => x.When).ToList();
                        _notifyRepository.SaveList(orderPostList);
                    }
                    // Agrega los mensajes almacenados en la base de datos local
                    if (localMessages != null)
                    {
                        foreach (Post post in localMessages)
                        {
                            MessageList.Add(post);
                        }
                    }
                    // The new last date comes from MessageList[0], which is the first server post
                    // if the server returned any, otherwise the first stored post.
                    var varTmp = MessageList[0];
                    _badgeRepository.NotifyData.LastMessageDate = varTmp.When;
                    _badgeRepository.UpdateLastDate();
                    _notifyRepository.SetAllMessagesSeen();
                    // Marking every stored post as seen and clearing the NotifySection badge
                    // together keep the badge in step with what is now shown.
                    _SectionService.ClearSectionBadge((int)MainSections.NotifySection);
                    ShowItems = true;
                    _allowLoadData = true;
                }
                else if (service.StatusServer.StatusCode == HttpStatusCode.NoContent && localMessages.Count == 0)
                {
                    if (MessageList.Count == 0)
                    {
                        ShowEmptyState = true;
                        ShowItems = false;
                    }
                    else
                    {
                        ShowItems = true;
                        ShowEmptyState = false;
                    }
                    _allowLoadData = false;
                }
                else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
                {
                    App.Logout.CheckToken(LoadData, ErrorToken);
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
            catch
            {
                ShowItems = false;
                IsLoading = false;
                ShowEmptyState = false;
                Noconexion = false;
                ShowBadState = true;
            }
        }

        /// <summary>
        /// Same mapping as the token check expects: 1 sets Noconexion, 2 sets ShowBadState, and
        /// other values leave the flags unchanged.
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
        /// Adds only the server posts newer than the stored date and keeps what is already shown.
        /// Each new post is inserted at index 0, so posts received as A, B, C appear as C, B, A
        /// above the older ones.
        /// </summary>
        public async void LoadServerData()
        {
            try
            {
                ShowItems = false;
                ShowEmptyState = false;
                IsLoading = true;
                ShowBadState = false;
                Noconexion = false;
                var service = new HttpHelper<ObservableCollection<Post>>();
                var LastDate = _badgeRepository.NotifyData.LastMessageDate;
                var list = await service.GetRestServiceDataAsync("NotificacionesGuardia/"+ ConvertToServerDateString(LastDate.AddSeconds(1)));
                if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                {
                    if (list != null)
                    {
                        List<Post> tempList = new List<Post>();
                        foreach (Post post in list)
                        {
                            // Agrega los mensajes traidos del servidor y los guarda en local
                            tempList.Add(post);
                            if (MessageList.Count == 0)
                            {
                                MessageList.Add(post);
                            }
                            else
                            {
                                MessageList.Insert(0, post);
                            }
                        }
                        var orderPostList = new List<Post>(tempList);
                        orderPostList = orderPostList.OrderBy(x => x.When).ToList();
                        // Only the posts from this response are saved, oldest first, because the
                        // list already shown holds posts that are stored already.
                        _notifyRepository.SaveList(orderPostList);
                        
                        // The last date comes from the first post of the response. When the body
                        // is null, the date, the seen marks and the stored posts are all left
                        // untouched, and only the flags below change.
                        var varTmp = list[0];
                        _badgeRepository.NotifyData.LastMessageDate = varTmp.When;
                        _badgeRepository.UpdateLastDate();
                        _notifyRepository.SetAllMessagesSeen();
                    }
                    ShowItems = true;
                    _allowLoadData = true;
                }
                else if (service.StatusServer.StatusCode == HttpStatusCode.NoContent)
                {
                    // On 204 the existing items stay visible.
                    if (MessageList.Count == 0)
                    {
                        ShowEmptyState = true;
                    }
                    else
                    {
                        ShowItems = true;
                    }
                }
                else
                {
                    // Every other status, Unauthorized included, lands here. This method never
                    // calls the token check: a status of 0 sets Noconexion and anything else sets
                    // the bad state.
                    if ((int)service.StatusServer.StatusCode == 0)
                    {
                        Noconexion = true;
                    }
                    else
                    {
                        ShowBadState = true;
                    }
                }
                IsLoading = false;
            }
            catch
            {
                ShowItems = false;
                IsLoading = false;
                ShowEmptyState = false;
                Noconexion = false;
                ShowBadState = true;
            }
        }

        /// <summary>
        /// Rebuilds the list from storage alone, with no network request. It shows the list and
        /// allows scroll reloads even when storage is empty, because ShowEmptyState is forced to
        /// false.
        /// </summary>
        public void LoadLocalData()
        {
            try
            {
                MessageList = new ObservableCollection<Post>();
                List<Post> list = _notifyRepository.GetNotifications();
                if (list != null)
                {
                    foreach (Post post in list)
                    {
                        MessageList.Add(post);
                    }
                }
                
                _notifyRepository.SetAllMessagesSeen();
                _SectionService.ClearSectionBadge((int)MainSections.NotifySection);
                Noconexion = false;
                ShowEmptyState = false;
                ShowBadState = false;
                IsLoading = false;
                ShowItems = true;
                _allowLoadData = true;
            }
            catch
            {
                ShowItems = false;
                IsLoading = false;
                ShowEmptyState = false;
                Noconexion = false;
                ShowBadState = true;
            }
        }

        /// <summary>
        /// Announcement and Information posts open a text page when they have no BackgroundImage
        /// and an image page otherwise. IncidentCommentReport pushes the incident details page, and
        /// Emergency opens the panic page, both with the post's NotifyId. Any other Category does
        /// nothing.
        /// </summary>
        public async void ItemSelected()
        {
            if (SelectedItem != null)
            {
                switch (SelectedItem.Category)
                {
                    case (int)MessageType.Announcement:
                    case (int)MessageType.Information:
                        if (SelectedItem.BackgroundImage == null)
                            await Navigation.PushModalAsync(new NotificationsItemTextView(SelectedItem), true);
                        else
                            await Navigation.PushModalAsync(new NotificationsItemView(SelectedItem), true);
                        break;
                    case (int)MessageType.IncidentCommentReport:
                        await Navigation.PushAsync(new IncidentsGuardDetails(SelectedItem.NotifyId), true);
                        break;
                    case (int)MessageType.Emergency:
                        await Navigation.PushModalAsync(new NotificationsItemPanicPage(SelectedItem.NotifyId), true);
                        break;
                }
            }                
        }

        /// <summary>
        /// Pads month, day, hour, minute and second to two digits, so hour 9 becomes "09" and
        /// minute 5 becomes "05". It returns year-month-dayThour:minute:second in 24-hour time,
        /// with no fraction of a second and no time zone.
        /// </summary>
        string ConvertToServerDateString(DateTime dtime)
        {
            var month = dtime.Month.ToString().Length > 1 ? dtime.Month.ToString() : $"0{dtime.Month}";
            var day = dtime.Day.ToString().Length > 1 ? dtime.Day.ToString() : $"0{dtime.Day}";
            var hour = dtime.Hour.ToString().Length > 1 ? dtime.Hour.ToString() : $"0{dtime.Hour}";
            var minute = dtime.Minute.ToString().Length > 1 ? dtime.Minute.ToString() : $"0{dtime.Minute}";
            var second = dtime.Second.ToString().Length > 1 ? dtime.Second.ToString() : $"0{dtime.Second}";
            return $"{dtime.Year}-{month}-{day}T{hour}:{minute}:{second}";
        }

        /// <summary>
        /// A full LoadData runs only when loading is allowed and the appearing post's Index equals
        /// MaxIndex, and that load replaces the whole list.
        /// </summary>
        public void ItemAppearing(Post post)
        {
            if (_allowLoadData)
            {
                if (post.Index == MaxIndex)
                {
                    LoadData();
                }
            }
        }

        #endregion

    }

}
