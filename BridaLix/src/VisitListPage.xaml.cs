/*
 * Displays a visit list: the XAML and services are set up once, on the first OnAppearingView call,
 * and a new view model is created and bound on every later call. Selecting a row in any of the
 * three lists casts the item to a visit and runs a permission check. If the permission is not
 * granted, the check shows a message, requests access and reads the status again. Size changes
 * record the orientation as 1 for landscape or 2 for portrait.
 */
using System;
using BridaLix.Services;
using BridaLix.ViewModels.Visits;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Permissions.Abstractions;
using Plugin.Permissions;
using Xamarin.Essentials;
using BridaLix.Models;
using PermissionStatus = Plugin.Permissions.Abstractions.PermissionStatus;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VisitListPage : ContentView
    {
        /// <summary>
        /// Guards the one-time setup, which is deferred from the constructor to the first
        /// OnAppearingView call.
        /// </summary>
        bool IsInit;
        DialogService _DialogService;
        VisitListPageViewModel viewModel;
        ConfigService configService;
        int posicion;
        int _oldPosicion;
        public VisitListPage()
        {
            IsInit = false;
        }

        /// <summary>
        /// Must run before any selection handler fires, because PedirPermisos uses _DialogService,
        /// which is only created here. The services are kept across appearances, but the view model
        /// is replaced each time.
        /// </summary>
        public void OnAppearingView()
        {
            if (!IsInit)
            {
                InitializeComponent();
                IsInit = true;
                configService = new ConfigService();
                _DialogService = new DialogService();
            }
            UnSelectTables();
            viewModel = new VisitListPageViewModel(Navigation, configService, _DialogService);
            BindingContext = viewModel;
        }
        public void UnSelectTables()
        {
        }

        void DataGrid_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // A cleared selection casts to null and is passed on; an item of another type
                // throws, and the empty catch swallows it.
                VisitModel itemModel = (VisitModel)e.SelectedItem;
                PedirPermisos(itemModel);

            }
            catch { }
        }

        void Tabla_ItemSelected_Favoritos(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                VisitModel itemModel = (VisitModel)e.SelectedItem;
                PedirPermisos(itemModel);
            }
            catch { }
        }

        void Tabla_ItemSelected_Mes(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                VisitModel itemModel = (VisitModel)e.SelectedItem;
                PedirPermisos(itemModel);
            }
            catch { }
        }

        async void PedirPermisos(VisitModel itemModel)
        {

            // On platforms other than iOS and Android the status stays Unknown, which is not
            // Granted, so the message is shown but nothing is requested.
            var status = PermissionStatus.Unknown;
            if (Device.RuntimePlatform == Device.iOS)
                status = await CrossPermissions.Current.CheckPermissionStatusAsync<PhonePermission>();
            else if (Device.RuntimePlatform == Device.Android)
                status = await CrossPermissions.Current.CheckPermissionStatusAsync<StoragePermission>();

            if (status != PermissionStatus.Granted)
            {

                await _DialogService.Message("Mensaje", "Es necesario conceder permisos para poder utilizar los códigos QR");
                if (Device.RuntimePlatform == Device.iOS)
                    await CrossPermissions.Current.RequestPermissionsAsync(Permission.Photos);
                else if (Device.RuntimePlatform == Device.Android)
                    await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);

                if (Device.RuntimePlatform == Device.iOS)
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<PhonePermission>();
                else if (Device.RuntimePlatform == Device.Android)
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<StoragePermission>();
            }
        }

        /// <summary>
        /// For example, width 800 and height 480 give 1, while equal sides give 2.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            if (width > height)
            {
                posicion = 1;
            }
            else
            {
                posicion = 2;
            }


            var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
            var ScaleWidth = mainDisplayInfo.Width;
            var ScaleHeight = mainDisplayInfo.Density;

            // Passes with zero width are skipped. Because _oldPosicion starts at 0, the first
            // allocation with a real width always stores the orientation.
            if (_oldPosicion != posicion && width > 0)
            {
                _oldPosicion = posicion;
            }
        }

    }
}
