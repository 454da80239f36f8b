/*
 * Lets pages switch and badge the tabs of a Grial TabControl and read or set the app-wide current
 * page held in App.CurrentStringPage.
 */
using System;
using Xamarin.Forms;
using UXDivers.Grial;
using BridaLix.Helpers;

namespace BridaLix.Services
{
    public class SectionService : ISectionService
    {

        public UXDivers.Grial.TabControl TabMain { get; set; }

        public SectionService(UXDivers.Grial.TabControl tabControl)
        {
            TabMain = tabControl;
        }
      /// <summary>
      /// TabMain stays null with this constructor; SelectSection and ClearSectionBadge then do
      /// nothing, while SetSectionBadge and GetSelectedSection throw.
      /// </summary>
      public SectionService()
        {

        }

        public void SelectSection(int Index)
        {
            {
                if (TabMain != null)
                {
                    TabMain.SelectedIndex = Index;
                }
            }
        }

        public void SetSectionBadge(int section, int badge)
        {
            {
                // Zero or a negative count clears the badge, e.g. 3 shows "3" and 0 hides it.
                if (badge > 0)
                {
                    TabMain.Tabs[section].BadgeText = badge.ToString();
                }
                else
                {
                    TabMain.Tabs[section].BadgeText = null;
                }
            }
        }

        public void ClearSectionBadge(int section)
        {
          
            {
                if (TabMain != null)
                {
                    TabMain.Tabs[section].BadgeText = null;
                }
            }
           
        }

        public int GetSelectedSection()
        {
            return TabMain.SelectedIndex;
            
        }

        /// <summary>
        /// Reads static App state, so every SectionService instance sees the same page, including
        /// ones built without a TabControl.
        /// </summary>
        public AppPages GetCurrentPage()
        {
            return App.CurrentStringPage;
        }

        public void SetCurrentPage(AppPages page)
        {
            App.CurrentStringPage = page;
        }
    }
}
