/*
 * Describes one scheduled time slot of a round and, through NavigateToRondaPageCommand, runs
 * checks before starting it. A finished slot only shows a notice. Otherwise location permission is
 * checked and requested if needed, with a message when it ends up refused. The owner must assign
 * both Navigation and _DialogService before the command runs.
 */
using System;
using Xamarin.Forms;

namespace BridaLix.Models
{
    public class RondaSchedule
    {
        public int Id { get; set; }
        public int RondaId { get; set; }
        public int Dia { get; set; }
        public string Latitud { get; set; }
        public string Longitud { get; set; }
        public int Radio { get; set; }
        public TimeSpan Inicio { get; set; }
        public TimeSpan Fin { get; set; }
        public bool Done { get; set; }
        public Command NavigateToRondaPageCommand { get; set; }
        public INavigation Navigation { get; set; }
        public BridaLix.Services.IDialogService _DialogService { get; set; }

        public RondaSchedule()
        {
            NavigateToRondaPageCommand = new Command(() => { NavigateToRondaPage(); });
        }

        public async void NavigateToRondaPage()
        {
            // Without Navigation the command does nothing at all, not even the Done notice.
            if (Navigation != null)
            {
                try
                {
                    if (Done)
                    {
                        await _DialogService.ShowMessage("Ronda terminada", "Aviso");
                        return;
                    }

                    var statusLocation = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync<Plugin.Permissions.LocationPermission>();
                    if (statusLocation !=   Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        // The rationale message appears only when the platform says one should be
                        // shown, and always before the request.
                        if (await Plugin.Permissions.CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Plugin.Permissions.Abstractions.Permission.LocationWhenInUse))
                        {
                            await _DialogService.ShowMessage("El permiso de localización es necesario", "Aviso");
                        }

                        statusLocation = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionAsync<Plugin.Permissions.LocationPermission>();
                    }

                    // Granted and Unknown end with no message; every other status, such as Denied,
                    // shows the refusal notice.
                    switch (statusLocation)
                    {
                        case Plugin.Permissions.Abstractions.PermissionStatus.Granted:
		           break;
                        case Plugin.Permissions.Abstractions.PermissionStatus.Unknown:
                            {
                                break;
                            }
                        default:
                            await _DialogService.ShowMessage("El permiso de localización fue denegado", "Aviso");
                            break;
                    }
                }
                catch
                {
                    // Any failure in the permission calls or dialogs above ends here with a
                    // generic error message.
                    await _DialogService.ShowMessage("Localización denegada", "Error");
                }
            }
        }
    }
}
