/*
 * Sets the admin page's web address from RutaBase.rutaServidorBridalix and makes sure a
 * notification badge record exists. The constructor runs InitBadgeRepository, which saves a
 * starting record only when the repository has none.
 */
using BridaLix.Models;
using BridaLix.Repositories;
using BridaLix.Services;

namespace BridaLix
{
    public class MainAdminPageViewModel : ObservableObject
    {
        private string _webBridalixUrl;

        public string WebBridalixUrl
        {
            get { return _webBridalixUrl; }
            set
            {
                SetProperty(ref _webBridalixUrl, value);
            }
        }

        private bool _allowReciveNotification;

        PermissionsRepository permissionsRepo;

        private NotifyBadgeRepository _badgeRepository;

        public MainAdminPageViewModel()
        {
            WebBridalixUrl = RutaBase.rutaServidorBridalix;

            InitBadgeRepository();
        }

        public void InitBadgeRepository()
        {
            _badgeRepository = new NotifyBadgeRepository();

            // A null NotifyData means no record is stored yet; the new one gets both dates set to
            // now and both counts at zero, and an existing record is left as it is.
            if (_badgeRepository.NotifyData == null)
            {
                _badgeRepository.SaveData(new NotifyBadgeModel()
                {
                    Joindate = System.DateTime.Now,
                    LastMessageDate = System.DateTime.Now,
                    MessegeNoViewCount = 0,
                    MessegeViewCount = 0
                });
            }
        }
    }
}
