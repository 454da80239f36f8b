/*
 * Shows a visit's details page whose bindings come from a VisitEmployedDetailsViewModel. When the
 * cached QR image finishes loading, the handler turns the image source into a URL and passes it to
 * a platform IGuardarImagen service. It first asks for a permission if one is not already granted.
 */
using FFImageLoading.Forms;
using BridaLix.ViewModels.Visits;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BridaLix.Models;
using BridaLix.Services;
using BridaLix.DependencyServices;
using Permissions = Xamarin.Essentials.Permissions;

namespace BridaLix.Views.Visits
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VisitEmployedDetails : ContentPage
    {
        public VisitEmployedDetails(VisitModel model, bool isNew)
        {
            InitializeComponent();
            DialogService _dialogService = new DialogService();
            // The view model gets this page's Navigation and a new DialogService, and isNew is
            // passed through unchanged.
            BindingContext = new VisitEmployedDetailsViewModel(Navigation, _dialogService, model, isNew);
        }
        private async void ImagenQR_Success(object sender, CachedImageEvents.SuccessEventArgs e)
        {
            try
            {
                string url = ImagenQR.Source.ToString();
                // The source's string form carries a "Uri:" prefix, and removing it and trimming
                // leaves the bare address the service expects.
                string urlQr = url.Replace("Uri:", "").Trim();
                PermissionStatus status = PermissionStatus.Unknown;
                // Android is treated as already granted, while platforms other than iOS and
                // Android stay Unknown and go to the prompt branch.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    status = await Permissions.CheckStatusAsync<Permissions.Phone>();
                }
                else if (Device.RuntimePlatform == Device.Android)
                {
                    status = PermissionStatus.Granted;
                }
                if (status == PermissionStatus.Granted)
                {
                    await DependencyService.Get<IGuardarImagen>().Show(urlQr);
                }
                else
                {
                    // The alert is awaited so it closes before the system permission request
                    // appears.
                    await DisplayAlert("Atención", "BridaLix necesita tener permisos para acceder a la memoria para compartir o guardar la invitación", "OK");

                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        await Permissions.RequestAsync<Permissions.Phone>();
                        // Status is checked again after the request instead of using the request's
                        // returned value.
                        status = await Permissions.CheckStatusAsync<Permissions.Phone>();
                    }
                    else if (Device.RuntimePlatform == Device.Android)
                    {
                        await Permissions.RequestAsync<Permissions.StorageWrite>();
                        status = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();
                    }

                    // If permission is still not granted, nothing is saved and no further message
                    // is shown.
                    if (status == PermissionStatus.Granted)
                    {
                        await DependencyService.Get<IGuardarImagen>().Show(urlQr);
                    }
                }

            }
            catch
            {
            }

        }
    }
}
