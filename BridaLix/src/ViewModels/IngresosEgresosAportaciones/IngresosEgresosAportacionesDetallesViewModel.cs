/*
 * Holds the income and expense entries of a contributions model for a details page, with each list
 * sorted newest first when the view model is built. Both lists are set once in the constructor and
 * exposed through properties that raise change notifications.
 */
using BridaLix.Models;
using BridaLix.Views.IngresosEgresosAportaciones;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace BridaLix.ViewModels.IngresosEgresosAportaciones
{
    public class IngresosEgresosAportacionesDetallesViewModel : ObservableObject
    {
        #region ATRIBUTOS PRIVADOS
        INavigation Navigation;

        private List<IngresoAportacionModel> _listaIngresosAportacion;
        private List<EgresoAportacionModel> _listaEgresosAportacion;
        #endregion

        #region ATRIBUTOS PUBLICOS
        public List<IngresoAportacionModel> ListaIngresosAportacion
        {
            get => _listaIngresosAportacion;
            set
            {
                SetProperty(ref _listaIngresosAportacion, value);
            }
        }
        public List<EgresoAportacionModel> ListaEgresosAportacion
        {
            get => _listaEgresosAportacion;
            set
            {
                SetProperty(ref _listaEgresosAportacion, value);
            }
        }
        #endregion

        #region CONSTRUCTOR
        public IngresosEgresosAportacionesDetallesViewModel(INavigation navigation, IngresosEgresosAportacionesModel ingresosEgresosAportaciones) : base(false)
        {
            Navigation = navigation;
            // OrderByDescending followed by ToList builds a new list, so the view binds to a
            // sorted copy while the model's own lists keep their order. Entries with an equal
            // Fecha keep their original relative order because the sort is stable.
            ListaIngresosAportacion = ingresosEgresosAportaciones.ListaIngresos.OrderByDescending(t => t.Fecha).ToList();
            ListaEgresosAportacion = ingresosEgresosAportaciones.ListaEgresos.OrderByDescending(t => t.Fecha).ToList();
        }
        #endregion
    }
}
