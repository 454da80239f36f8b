/*
 * On resume, reloads the login token if a status exists and asks subscribers via MessagingCenter
 * to refresh the badge; on HomePage only, it also sends GetPin and RestoreAccessControl.
 */
using BridaLix.Helpers;
using Xamarin.Forms;

namespace BridaLix.ShereClass
{
    public class ShereLifeCycle
    {
        public void OnResume()
        {
            if (App.LoginUserStatus != null)
            {
                App.LoginUserStatus.LoadToken();
            }
            //For Badge push
            MessagingCenter.Send(this, "CargarBadge", "");

            if (App.CurrentStringPage == AppPages.HomePage)
            {
                MessagingCenter.Send(this, "GetPin", "");
                MessagingCenter.Send(this, "RestoreAccessControl", "");
            }
        }
    }
}
