/*
 * Keeps badge notification data in NotifyData, which is loaded when the repository is built and
 * replaced by each save; every method creates its own NotifyBadgeManager.
 */
using BridaLix.Data;
using BridaLix.Models;

namespace BridaLix.Repositories
{
    public class NotifyBadgeRepository
    {
        public NotifyBadgeModel NotifyData { get; set; }

        public NotifyBadgeRepository()
        {
            LoadData();
        }

        public void LoadData()
        {
            var manager = new NotifyBadgeManager();
            NotifyData = manager.GetNotifyBadgeData();
        }

        public void SaveData(NotifyBadgeModel model)
        {
            var manager = new NotifyBadgeManager();
            manager.SaveNotifyBadgeData(model);
            NotifyData = model;
        }

        public void UpdateLastDate()
        {
            var manager = new NotifyBadgeManager();
            // Sends the cached NotifyData, so it reflects the last load or save.
            manager.UpdateLasDate(NotifyData);
        }

        public void ClearData()
        {
            var manager = new NotifyBadgeManager();
            // NotifyData keeps its old values after the table is cleared.
            manager.ClearTable();
        }
    }
}
