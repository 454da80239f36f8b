/*
 * Holds one linked resident account and tracks in State whether it is untouched, edited or marked
 * for deletion. The constructor binds DeleteCommand and TextChangedCommand to Delete and
 * TextChanged, so a bound view can drive these state changes. CheckCurrentAccount must be called
 * after CuentaActual is set, because it computes ShowDeleteButton once and does not follow later
 * changes to the flag.
 */
using Xamarin.Forms;
using System.Windows.Input;

namespace BridaLix.Models
{
    public class MulticuentasModel : ObservableObject
    {
        public long ResidenteId { get; set; }
        public string Usuario { get; set; }
        public string IdentityUserId { get; set; }
        public string Agrupador { get; set; }
        public string Fraccionamiento { get; set; }
        public string Direccion { get; set; }
        public bool CuentaActual { get; set; }
        public long Id { get; set; }
        public System.DateTime AddedDate { get; set; }
        public System.DateTime ModifiedDate { get; set; }
        public bool Enabled { get; set; }
        public ErrorModel Error { get; set; }
        public int State { get; set; }

        private bool _showDeleteButton;
        public bool ShowDeleteButton
        {
            get => _showDeleteButton;
            set => SetProperty(ref _showDeleteButton, value);
        }

        private double _controlOpacity;
        public double ControlOpacity
        {
            get => _controlOpacity;
            set => SetProperty(ref _controlOpacity, value);
        }

        private bool _editEnabled;
        public bool EditEnabled
        {
            get => _editEnabled;
            set => SetProperty(ref _editEnabled, value);
        }

        public ICommand DeleteCommand { get; set; }
        public ICommand TextChangedCommand { get; set; }


        /// <summary>
        /// Starts fully opaque and editable with State None, so an account that no command touches
        /// keeps 0.
        /// </summary>
        public MulticuentasModel() : base(false)
        {
            ControlOpacity = 1;
            EditEnabled = true;
            State = (int)ObjectStateEnum.None; // 0
            DeleteCommand = new Command(Delete);
            TextChangedCommand = new Command(TextChanged);
        }

        /// <summary>
        /// Sets Modified on every call without checking the current State.
        /// </summary>
        public void TextChanged()
        {
            State = (int)ObjectStateEnum.Modified; // 1
        }

        /// <summary>
        /// Only dims the row to half opacity, disables editing and flags it Deleted; nothing is
        /// removed here.
        /// </summary>
        public void Delete()
        {
            ControlOpacity = 0.5;
            EditEnabled = false;
            State = (int)ObjectStateEnum.Deleted; // 2
        }

        /// <summary>
        /// The current account never shows a delete button; every other account does.
        /// </summary>
        public void CheckCurrentAccount()
        {
            if(CuentaActual)
            {
                ShowDeleteButton = false;
                return;
            }
            ShowDeleteButton = true;
        }
    }
}
