/*
 * Builds the voice call screen, hosting a view made for the given call.
 */
using Plugin.Media;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BridaLix.Models;

namespace BridaLix
{
    public partial class CallVoicePage : ContentPage
    {
        public CallVoicePage(UserCall userCall)
        {
            // Must run first so grdCall exists before the view is added.
            InitializeComponent();

            BindingContext = new CallVoiceViewmodel(Navigation);
            var mainFrame = new CallVoiceView(userCall);
            grdCall.Children.Add(mainFrame);
        }
    }
}
