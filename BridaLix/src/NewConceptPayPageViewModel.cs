/*
 * Backs the modal page where one charge concept is chosen from the rate list passed in and its
 * amount is confirmed. Selecting a rate copies its price into Cantidad, which the user may still
 * edit. Save copies the rate's title and flags into Bill, parses the amount and, only if it
 * parses, sends Bill under "AddBillConcept" before closing the modal.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using BridaLix.Models;
using BridaLix.Services;
using Xamarin.Forms;

namespace BridaLix
{
    public class NewConceptPayPageViewModel : ObservableObject
    {
        private List<RatesModel> _ratesLIst;
        private string _cantidad;

        public string Cantidad
        {
            get { return _cantidad; }
            set { SetProperty(ref _cantidad, value); }
        }

        public RatesModel SelectedRate { get; set; }

        public List<RatesModel> RatesLIst
        {
            get { return _ratesLIst; }
            set { SetProperty(ref _ratesLIst, value); }
        }

        public BillModel Bill { get; set; }

        public INavigation Navigation { get; set; }

        public ICommand CloseCommand { get; set; }

        public ICommand SaveCommand { get; set; }

        public ICommand ItemSelectedCommand { get; set; }

        public IDialogService Dialog { get; set; }

        public NewConceptPayPageViewModel(INavigation navigation, IDialogService dialog, List<RatesModel> rates)
        {
            // One BillModel per page instance; Save fills and sends this same object.
            Bill = new BillModel();
            RatesLIst = rates;
            Navigation = navigation;
            Dialog = dialog;

            SaveCommand = new Command(() => { Save(); });
            CloseCommand = new Command(() => { Close(); });
            ItemSelectedCommand = new Command(() => { ItemSelected(); });
        }

        /// <summary>
        /// Only prefills the amount; Cantidad stays editable and is parsed again in Save.
        /// </summary>
        public void ItemSelected()
        {
            if (SelectedRate != null)
            {
                Cantidad = SelectedRate.Precio.ToString();
            }
        }

        public async void Save()
        {
            if (SelectedRate != null)
            {
                Bill.Descripcion = SelectedRate.Titulo;
                Bill.CrearCargo = SelectedRate.CrearCargo;
                Bill.Principal = SelectedRate.Principal;

                double cantidad = 0;

                // The message is sent only when the amount parses; otherwise the page stays open
                // and shows an error.
                if (Double.TryParse(Cantidad, out cantidad))
                {
                    Bill.Cantidad = cantidad;
                    // The subscriber on the receipt page appends this Bill to its list, and the
                    // send happens before the modal is popped.
                    MessagingCenter.Send<NewConceptPayPageViewModel, BillModel>(this, "AddBillConcept", Bill);
                    await Navigation.PopModalAsync();
                }
                else
                {
                    await Dialog.ShowMessage("La cantidad tiene un formato incorrecto, por favor introduzca solo números", "Aviso");
                }
                
            }
            else
            {
                await Dialog.ShowMessage("Por favor seleccione un concepto", "Aviso");
            }
        }

        public async void Close()
        {
            await Navigation.PopModalAsync();
        }
    }
}
