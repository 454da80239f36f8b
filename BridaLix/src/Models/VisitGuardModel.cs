/*
 * Groups a guard's visit data: an observable visit record, the QR visits and the access entries.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace BridaLix.Models
{
    public class VisitGuardModel 
    {
        public ObservableCollection<VisitModel> GuardVisitRecord { get; set; }
        public List<VisitModel> VisitQR { get; set; }
        public List<AccesosModel> Access { get; set; }
    }
}
