/*
 * Builds the invitation screen for one event and binds it to a view model that gets the page's
 * navigation and a new dialog service. On iOS phones, it reduces the margins when the digits in
 * the device model string form a number from 1 to 102.
 */
using BridaLix.Services;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvitationPage : ContentPage
    {
        public InvitationPage(EventModel @event)
        {
            InitializeComponent();
            var dialogService = new DialogService();
            BindingContext = new InvitationPageViewModel(Navigation, dialogService, @event);

            if (DeviceInfo.Idiom == DeviceIdiom.Phone && Device.RuntimePlatform == Device.iOS)
            {
                // All digits are joined in order, so "iPhone10,3" gives 103, which falls outside
                // the range and leaves the margins unchanged.
                var deviceModelNumber = ConvertStrintIntoInt(DeviceInfo.Model);
                if(deviceModelNumber > 0 && deviceModelNumber <= 102)
                {
                    this.grdBase.Margin = new Thickness(0, 10, 0, 0);
                    this.scrlBase.Margin = new Thickness(0, 0, 0, 0);
                }
            }
        }

        private int ConvertStrintIntoInt(string modelDevice)
        {
            string numberModel = string.Empty;
            int resultModel = 0;
            for (int i = 0; i < modelDevice.Length; i++) 
            {
                if (Char.IsDigit(modelDevice[i])) 
                {
                    numberModel += modelDevice[i].ToString();
                }
            }
            // A model string with no digits returns 0, which the range check excludes.
            if (numberModel.Length > 0) 
            {
                resultModel = int.Parse(numberModel);
            }

            return resultModel;
        }
    }
}
