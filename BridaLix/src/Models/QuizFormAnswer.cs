/*
 * Represents one answer option of a quiz question. Tapping either the option or its label
 * broadcasts a message so that QuizFormModel instances re-check which answer is selected.
 */
using Xamarin.Forms;

namespace BridaLix.Models
{
    public class QuizFormAnswer: ObservableObject
    {
        private bool seleccion;

        public int Id { get; set; }
        public string Respuesta { get; set; }
        public bool Seleccion {
            get
            {
                return seleccion;
            }
            set
            {
                // Set through the base SetProperty; Tapped itself never changes this value, it
                // only announces the tap.
                this.SetProperty(ref seleccion, value);
            }
        }
        public int Votos { get; set; }
        public double TotalEntriesPorcent { get; set; }
        public Command TappedCommand { get; set; }
        public Command TappedLabelCommand { get; set; }

        public QuizFormAnswer() : base(false)
        {
            TappedCommand = new Command(()=> { Tapped(); });

            TappedLabelCommand = new Command(() => { Tapped(); });

        }

        public void Tapped()
        {
            MessagingCenter.Send<QuizFormAnswer, string>(this, "CheckSelectionChaged", "");
        }
    }
}
