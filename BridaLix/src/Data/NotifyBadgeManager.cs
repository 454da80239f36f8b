/*
 * Persists NotifyBadgeModel rows in the SQLite file at App.FileNotifySqlitePath. Each call opens
 * its own connection and runs CreateTable first, so it works even on a database that has no table
 * yet. Reads return only the first row.
 */
using BridaLix.Models;
using SQLite;
using System.Linq;

namespace BridaLix.Data
{
    public class NotifyBadgeManager
    {
        public void SaveNotifyBadgeData(NotifyBadgeModel model) {

            using (var connection = new SQLiteConnection(App.FileNotifySqlitePath))
            {
                connection.CreateTable<NotifyBadgeModel>();
                connection.Insert(model);

            }
        }

        public NotifyBadgeModel GetNotifyBadgeData()
        {
            try
            {
                NotifyBadgeModel weather = null;

                using (var connection = new SQLiteConnection(App.FileNotifySqlitePath))
                {
                    connection.CreateTable<NotifyBadgeModel>();
                    // ToList loads every row before the first one is taken. An empty table gives
                    // null.
                    weather = connection.Table<NotifyBadgeModel>().ToList().FirstOrDefault();
                }

                return weather;

            }
            catch
            {
                return null;
            }
        
        }

        public void UpdateLasDate(NotifyBadgeModel model) {

            using (var connection = new SQLiteConnection(App.FileNotifySqlitePath))
            {
                connection.CreateTable<NotifyBadgeModel>();

                // Update matches rows by the model's primary key, so the model should be one read
                // back from the table. When no row matches, nothing changes.
                connection.Update(model);
            }
        }

        public void ClearTable()
        {
            using (var connection = new SQLiteConnection(App.FileNotifySqlitePath))
            {
                connection.CreateTable<NotifyBadgeModel>();
                // DeleteAll empties the table but keeps its schema.
                connection.DeleteAll<NotifyBadgeModel>();
            }
        }

    }
}
