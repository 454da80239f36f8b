/*
 * Describes one selectable contribution or charge line. It combines plain data (month, year,
 * amount, family, charge flags) with a selection state that a view toggles through CheckedCommand.
 * The toggle is gated by CanEdit, so read-only lines ignore taps.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace BridaLix.Models
{
    public class PayContributionsModel : ObservableObject
    {
        public int Mes { get; set; }
        public string MesNombre { get; set; }
        public double Cantidad { get; set; }
        public string Color { get; set; }
        public bool Principal { get; set; }
        public string Descripcion { get; set; }
        public DateTime DeadlineDate { get; set; }
        public bool EsCargo { get; set; }

        public bool EsMensualidad { get; set; }

        public  Int64? CargosAportacionId { get; set; }

        public  bool EditarCargo { get; set; }

        public string Direccion { get; set; }

        private bool _select;
        public bool Select 
        {
            get => _select;
            set
            {
                // Assigned through the base class's SetProperty instead of directly.
                this.SetProperty(ref _select, value);
            }
        }
        public bool CanEdit { get; set; } 
        public ICommand CheckedCommand { get; set; }

        public string Familia { get; set; }
        public long FamiliaId { get; set; }

        public PayContributionsModel() : base(false)
        {
            // Created once here; Checked reads CanEdit at tap time and, when it is true, flips
            // Select, for example from false to true on the first tap.
            CheckedCommand = new Command(Checked);
        }

        private void Checked()
        {
            if (CanEdit)
                Select = !Select;
        }
        public string Imagen { get; set; }

        public int Anio { get; set; }

        public string Nota { get; set; }
        public bool CrearCargo { get; set; }
        
        public int TipoCargo { get; set; }
    }
}
