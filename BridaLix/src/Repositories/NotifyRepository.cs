/*
 * Reads, filters and updates stored notification posts through a NotifyManager. Most read methods
 * first replace the held manager with a new NotifyManager. SaveUser, SaveList, the seen-marking
 * methods, badge count and clearing use whichever instance is held at that moment. User-facing
 * lists keep posts whose User equals the given user or is null, newest first by When.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BridaLix.Data;
using BridaLix.Models;
using Xamarin.Essentials;

namespace BridaLix.Repositories
{
    public class NotifyRepository
    {
        private NotifyManager manager;

        public NotifyRepository()
        {
            this.manager = new NotifyManager();
        }

        /// <summary>
        /// Gets all the notifications
        /// </summary>
        /// <returns>The notifications.</returns>
        public List<Post> GetNotifications(string user = null)
        {
            try
            {
                manager = new NotifyManager();
                var data = new List<Post>();
                // On an iPhone the model identifier chooses the list source. "iPhone8,1" becomes
                // "8.1", which is at most 9.4, so the simple list is used. "iPhone12,1" gives
                // 12.1, so the normal list is used. An identifier that does not parse also uses
                // the simple list. Other iOS devices and all other platforms use the normal list.
                if (DeviceInfo.Platform == DevicePlatform.iOS)
                    {
                    if (DeviceInfo.Model.Contains("iPhone"))
                    {
                        //Get the iPhone Version
                        string newV = DeviceInfo.Model.Replace("iPhone", "").Replace(",", ".");
                        //Evaluate if the Value is a double
                        if (double.TryParse(newV, NumberStyles.Float, CultureInfo.InvariantCulture, out double result))
                        {
                            //Older iPhone models use the simple list
                            if (result <= 9.4)
                            {
                                //Get the list
                                data = manager.GetNotifiesSimpleList();
                            }
                            else
                            {
                                //Get the normal list
                                data = manager.GetNotifies();
                            }
                        }
                        else
                        {
                            //Get the list in list mode
                            data = manager.GetNotifiesSimpleList();
                        }
                    }
                    else
                    {
                        //Get the normal list
                        data = manager.GetNotifies();
                    }
                }
                else
                {
                    //Get the normal list
                    data = manager.GetNotifies();
                }
                // When user is left null, both conditions test for null, so only posts whose User
                // is null remain.
                data = data.Where(x => x.User == user || x.User == null).OrderByDescending(x => x.When).ToList();
                return data;
            }
            catch (Exception)
            {
                // Any exception from the device lookup or the manager yields an empty list instead
                // of propagating.
                return new List<Post>();
            }
        }

        /// <summary>
        /// Gets the notifications limited.
        /// </summary>
        /// <returns>The limit notifications.</returns>
        /// <param name="limit">Limit of notifies to fetch</param>
        public List<Post> GetLimitNotifications(int limit, string user)
        {
            manager = new NotifyManager();
            // The manager applies the limit before the user filter, so fewer than limit posts can
            // come back.
            var data = manager.GetNotifiesLimit(limit)
                .Where(x => x.User == user || x.User == null)
                .OrderByDescending(x => x.When);
            return data.ToList();
        }

        public List<Post> GetLimitNotificationsCount(int limit, long start)
        {
            manager = new NotifyManager();
            return manager.GetNotifiesLimitCount(limit, start);
        }

        /// <summary>
        /// Gets the last notifications
        /// </summary>
        /// <returns>The last notification.</returns>
        public Post GetLastNotify(string user)
        {
            manager = new NotifyManager();
            // Returns the newest matching post from the simple list, or null when none match.
            var data = manager.GetNotifiesSimpleList()
                .Where(x => x.User == user || x.User == null)
                .OrderByDescending(x=> x.When).FirstOrDefault();
            return data;
        }

        public void SaveUser(string UserName)
        {
            this.manager.SetUser(UserName);
        }

        public List<Post> GetLimitNotifications()
        {
            manager = new NotifyManager();
            // Always asks the manager for two messages, with no user filter or reordering here.
            return manager.GetLimitMessages(2);
        }

        public int Delete(long notifyId, int category)
        {
            manager = new NotifyManager();
            return this.manager.DeleteMessage(notifyId, category);
        }

        public void SaveList(List<Post> posts)
        {
            this.manager.SaveAllData(posts);
        }

        public void SetAllMessagesSeen()
        {
            manager.SetMessagesSeen();
        }

        public void SetMessageSeen(Post post)
        {
            manager.SetMessageSeen(post);
        }

        public int GetBadgeCount()
        {
            // The badge count is the number of posts the manager reports as unseen.
            var data = manager.GetUnSeenMessages().Count;
            return data;
        }

        public void ClearAllData()
        {
            manager.ClearTable();
        }
    }
}
