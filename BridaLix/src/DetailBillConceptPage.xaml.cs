/*
 * Loads the page's XAML layout, then binds it to a view model built from the given bills and this
 * page's Navigation.
 */
using System.Collections.Generic;
using FFImageLoading.Forms;
using BridaLix.Models;
using Xamarin.Forms;

namespace BridaLix
{
    public partial class DetailBillConceptPage : ContentPage
    {
        /// <summary>
        /// The page passes billList straight to the view model and does not check it for null.
        /// </summary>
        public DetailBillConceptPage(List<BillModel> billList)
        {
            InitializeComponent();
            BindingContext = new DetailBillConceptPageViewModel(billList, Navigation);
        }
    }
}
