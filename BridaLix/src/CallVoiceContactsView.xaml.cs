/*
 * Hosts a list bound to a view model. The view builds its two services once, then replaces the
 * view model each time OnAppearingView runs; until that first call the view model is null.
 */
using System;
using BridaLix.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CallVoiceContactsView : ContentView
    {
       private DialogService dialogService;
       private ConfigService configService;
       private CallVoiceContactsViewModel VideModel;

        public CallVoiceContactsView()
        {
            InitializeComponent();
            dialogService = new DialogService();
            configService = new ConfigService();
        }

        public void OnAppearingView()
        {
            // Each call discards the previous view model and shares the same services and this
            // view's Navigation with the new one.
            VideModel = new CallVoiceContactsViewModel(dialogService, configService, Navigation);
            BindingContext = VideModel;
        }

        public void UnSelectItemList()
        {
            lstContacts.SelectedItem = null;
        }

        void OnRefreshing(object sender, EventArgs e)
        {
            // This needs OnAppearingView to have run first. EndRefresh stops the list's refresh
            // indicator as soon as LoadData returns.
            VideModel.LoadData();
            lstContacts.EndRefresh();
        }
    }
}
