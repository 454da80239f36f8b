/*
 * Shows an event's guests through a view model built from this page's navigation, a new dialog
 * service and the event.
 */
using System;
using Xamarin.Forms;

namespace BridaLix
{
    public partial class EventGuestsPage : ContentPage
    {
        public EventGuestsPage(EventModel @event)
        {
            InitializeComponent();

            var dialogService = new Services.DialogService();
            BindingContext = new EventGuestsPageViewModel(Navigation,dialogService,@event);   

            // Only "UnSelectListGuest" messages sent by an EventGuestsPageViewModel with a string
            // argument reach this handler, which clears the guest list's selection.
            MessagingCenter.Subscribe<EventGuestsPageViewModel,string>(this, "UnSelectListGuest", (sender,arg) => 
            {

                lstGuest.SelectedItem = null;
            
            });
        
        }
    }

}
