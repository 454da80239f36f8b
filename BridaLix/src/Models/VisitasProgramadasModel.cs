/*
 * Bundles scheduled, favorite and monthly visit lists as observable collections, together with a
 * device state.
 */
using System.Collections.ObjectModel;

namespace BridaLix.Models
{
    public class VisitasProgramadasModel
    {
        public ObservableCollection<VisitModel> Programadas { get; set; }
        public ObservableCollection<VisitModel> Favoritos { get; set; }
        public ObservableCollection<VisitModel> Mes { get; set; }
        public DeviceStateModel DeviceState { get; set; }
    }
}
