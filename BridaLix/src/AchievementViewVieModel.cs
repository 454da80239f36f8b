/*
 * Loads one list of posts from the server's "Notificaciones/seleccion/3" endpoint as soon as the
 * view model is built, and shows a busy flag meanwhile.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using BridaLix.Models;
using BridaLix.Services;

namespace BridaLix
{
    public class AchievementViewVieModel: ObservableObject
    {
        private List<Post> _MessageList;
        public List<Post> MessageList
        {
            get => _MessageList;
            set => SetProperty(ref _MessageList, value);
        }

        private bool _isLoading;
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);

        }
    

        public AchievementViewVieModel()
        {
          
            LoadData();

        }

        /// <summary>
        /// The constructor cannot await this async void method, so the list arrives later.
        /// IsLoading is cleared only when the request returns normally.
        /// </summary>
        public async void LoadData()
        {
            IsLoading = true;
            MessageList = await new HttpHelper<List<Post>>().GetRestServiceDataAsync("Notificaciones/seleccion/3");
            IsLoading = false;
        }
    }
}
