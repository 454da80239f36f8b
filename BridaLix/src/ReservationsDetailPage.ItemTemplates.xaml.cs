/*
 * Builds two DataTemplate factories that each wrap a freshly created row view in a ViewCell.
 */
using Xamarin.Forms;

namespace BridaLix
{
    /// <summary>
    /// Row layouts for the reservation detail page lists
    /// </summary>
    public partial class ReservationsDetailPage : ContentPage
    {
        private DataTemplate CreateScheduleItemTemplate()
        {
            // The lambda runs each time a row is created from this template, so every cell gets
            // its own view instance.
            return new DataTemplate(() =>
            {
                var view = new global::BridaLix.Views.Reservations.Templates.ReservationsSchedulePageItemTemplate();
                // ViewCell is the Cell type that can host an arbitrary View as its content.
                var tmp = new ViewCell();
                tmp.View = view;
                return tmp;
            });
        }

        private DataTemplate CreateDetailItemTemplate()
        {
            return new DataTemplate(() =>
            {
                // Same pattern as the schedule template, using the detail row view instead.
                var view = new global::BridaLix.ReservationsDetailPageItemTemplate();
                var tmp = new ViewCell();
                tmp.View = view;
                return tmp;
            });
        }
    }
}
