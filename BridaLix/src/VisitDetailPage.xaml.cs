/*
 * Shows a visit's detail page bound to a VisitDetailPageViewModel, then passes the QR image's
 * address to the platform IGuardarImagen service. The constructor sets the binding context and
 * starts GuardarImagen without awaiting it, so construction finishes while the permission check
 * and save run. If the permission is not granted, GuardarImagen shows an alert, requests it once
 * and saves only if the new status is granted.
 */
using BridaLix.ViewModels.Visits;
using BridaLix.DependencyServices;
using BridaLix.Models;
using BridaLix.Services;
using BridaLix.Views.Visits;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading;
using Xamarin.Essentials;
using System;
using Permissions = Xamarin.Essentials.Permissions;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VisitDetailPage : ContentPage
    {
        public VisitDetailPage(VisitModel model, bool isNew)
        {
            InitializeComponent();
            VisitModel _model = model;
            DialogService dialogService = new DialogService();
           this.BindingContext = new VisitDetailPageViewModel(this.Navigation, dialogService, _model, isNew);

            // Called after InitializeComponent so that ImagenQR exists; because the method is
            // async void, its failures never reach this constructor.
            GuardarImagen();
        }

       private async void GuardarImagen()
        {
            try
            {
                string Link = ImagenQR.Source.ToString();
                // The "Uri:" prefix is removed and the text trimmed, so "Uri: a/q.png" becomes
                // "a/q.png".
                string Qr = Link.Replace("Uri:", "").Trim();

                //Revisar si se tienen los permisos
                PermissionStatus status = PermissionStatus.Unknown;

                // On any platform other than iOS or Android the status stays Unknown, so the alert
                // is shown, no request is made and nothing is saved.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    // Status Permssions iOS
                    status = await Permissions.CheckStatusAsync<Permissions.Phone>();
                }
                else if (Device.RuntimePlatform == Device.Android)
                {

                    // Status Permssions Android
                    status = PermissionStatus.Granted;
                }

                if (status == PermissionStatus.Granted)
                {

                    await DependencyService.Get<IGuardarImagen>().Show(Qr);
                    // Returning here skips the alert and the permission request.
                    return;
                }

                await DisplayAlert("Atención", "BridaLix necesita tener permisos para acceder a la memoria para compartir o guardar la invitación", "OK");

                if (Device.RuntimePlatform == Device.iOS)
                {
                    // Request Permssions iOS
                    await Permissions.RequestAsync<Permissions.Phone>();
                    status = await Permissions.CheckStatusAsync<Permissions.Phone>();
                }
                else if (Device.RuntimePlatform == Device.Android)
                {

                    // Request Permssions Android
                    await Permissions.RequestAsync<Permissions.StorageWrite>();
                    status = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();
                }

                // The status is read again after the request, and if it is still not granted the
                // method ends silently.
                if (status == PermissionStatus.Granted)
                {
                    await DependencyService.Get<IGuardarImagen>().Show(Qr);
                }

            }
            catch { }
        }
    }
}
