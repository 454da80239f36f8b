/*
 * Fetches the general notification settings once, at construction, into a plain list that has no
 * change notification.
 */
using System;
using System.Collections.Generic;
using System.Net;
using BridaLix.Models;
using BridaLix.Services;

namespace BridaLix
{
    public class ConfigGeneralNotificationPageViewModel
    {
        public List<GeneralNotificationModel> GeneralNotificationList { get; set; }

        public ConfigGeneralNotificationPageViewModel()
        {
            LoadData();
        }
        /// <summary>
        /// The list stays null unless the response status is OK; other statuses leave it untouched
        /// and are not reported.
        /// </summary>
        public async void LoadData()
        {
            var service = new HttpHelper<List<GeneralNotificationModel>>();

            var result = await service.GetRestServiceDataAsync("NotificacionesGenerales");

            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                GeneralNotificationList = result;
            }
        }
    }
}
