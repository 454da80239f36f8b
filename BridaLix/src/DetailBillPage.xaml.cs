/*
 * Sets up the bill details page by marking it as the current page on a new SectionService and
 * binding it to a view model built from the bill and Navigation.
 */
using BridaLix.Services;
using BridaLix.Helpers;
using BridaLix.Models;
using Xamarin.Forms;

namespace BridaLix
{
    public partial class DetailBillPage : ContentPage
    {
        SectionService Section;

        public DetailBillPage(BillModel bill)
        {
            // Loads the XAML layout for this page before anything else is set up.
            InitializeComponent();
            Section = new SectionService();
            Section.SetCurrentPage(AppPages.BillDetailsPage);
            BindingContext = new DetailBillPageViewModel(bill,Navigation);
        }
    }
}
