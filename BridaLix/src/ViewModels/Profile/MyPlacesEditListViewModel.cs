/*
 * Lets the user edit the list of linked accounts. LoadData fetches "perfilUsuario/MultiAccount"
 * into MyPlacesList, and Save posts the whole edited list back to the same path. Items carry a
 * State value. After a successful save, items in state 2 are removed and the rest are reset to 0.
 * Both methods toggle IsLoading and NoContent, and Save sends "UpdateUserProfile" through
 * MessagingCenter when it finishes.
 */
using System;
using System.Net;
using System.Timers;
using System.Collections.Generic;
using Xamarin.Essentials;
using BridaLix.Models;
using BridaLix.Services;
using BridaLix.Resx;
using Newtonsoft.Json;
using BridaLix.Repositories;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.Linq;

namespace BridaLix.ViewModels.Profile
{
    public class MyPlacesEditListViewModel : ObservableObject
    {
        ObservableCollection<MulticuentasModel> _myPlacesList;
        bool _noContent;
        bool _isLoading;


        public bool IsLoading { get => _isLoading; set => SetProperty(ref _isLoading, value); }

        public bool NoContent { get => _noContent; set => SetProperty(ref _noContent, value); }

        /// <summary>
        /// Replaced as a whole on each load but changed item by item on save, so removals arrive as
        /// the collection's own change events.
        /// </summary>
        public ObservableCollection<MulticuentasModel> MyPlacesList { get => _myPlacesList;
            set => SetProperty(ref _myPlacesList, value);
        }


        public System.Windows.Input.ICommand SaveCommand { get; set; }

        public IDialogService Dialog { get; set; }

        public MyPlacesEditListViewModel(IDialogService dialog) : base(false)
        {
            Dialog = dialog;
            SaveCommand = new Command(Save);

            // Not awaited, so the constructor returns before the list arrives.
            LoadData();
        }

        public async void LoadData()
        {
            try
            {
                NoContent = false;
                IsLoading = true;
                HttpHelper<ObservableCollection<MulticuentasModel>> service = new HttpHelper<ObservableCollection<MulticuentasModel>>();
                var myPlaces =  await service.GetRestServiceDataAsync("perfilUsuario/MultiAccount");
                // Only OK and NoContent change anything; other statuses and any exception leave
                // the previous list in place.
                if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                {
                    // OrderByDescending is stable, so items with equal CuentaActual values keep
                    // the server's order.
                    MyPlacesList = new ObservableCollection<MulticuentasModel>(myPlaces.OrderByDescending(x => x.CuentaActual));

                    foreach (var item in MyPlacesList)
                    {
                        // CheckCurrentAccount is called on each item after sorting, before the
                        // view sees the finished list.
                        item.CheckCurrentAccount();
                    }
                }
                else if(service.StatusServer.StatusCode == HttpStatusCode.NoContent)
                {
                    NoContent = true;
                }

            }
            catch
            {

            }
            finally
            {
                IsLoading = false;
            }
        }

        public async void Save()
        {
            try
            {
                try
                {
                    NoContent = false;
                    IsLoading = true;
                    var service = new HttpHelper<List<MulticuentasModel>>();
                    DataModel model;

                    // The collection is copied into a List for the post. The returned DataModel's
                    // Error and Message drive the dialogs below.
                    model = await service.PostServiceDataModelAsync("perfilUsuario/MultiAccount", MyPlacesList.ToList());

                    if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                    {
                        if (!model.Error)
                        {
                            // Walks from the end so that removing an item does not shift the
                            // indexes still to be visited. With three items where index 1 has
                            // State 2: index 2 is reset, index 1 is removed, and index 0 is reset.
                            for (int index = MyPlacesList.Count - 1; index >= 0; index--)
                            {
                                MulticuentasModel item = MyPlacesList[index];
                                if (item != null && item.State == 2)
                                {
                                    MyPlacesList.Remove(item);
                                }
                                else
                                {
                                    item.State = 0;
                                }
                            }
                            // Deleting every item shows the no-content panel without another
                            // request.
                            if (MyPlacesList.Count == 0)
                            {
                                NoContent = true;
                            }
                        }

                        // The server message is shown whether Error is true or false. When Error
                        // is true, the list and its states stay as the user edited them.
                        await Dialog.ShowMessage(model.Message, AppResources.MessageDialogTitle);
                    }
                    else
                    {
                        await Dialog.ShowMessage(model.Message, AppResources.MessageDialogTitle);
                    }

                }
                catch
                {
                    // Any exception from the post or the dialogs ends here with the generic error
                    // message.
                    await Dialog.ShowMessage(AppResources.UnExpectedError, AppResources.MessageDialogTitle);
                }
            }
            finally
            {
                IsLoading = false;
                // Sent after every save attempt, whether it succeeded or failed.
                MessagingCenter.Send(this, "UpdateUserProfile", "");
            }
        }

    }
}
