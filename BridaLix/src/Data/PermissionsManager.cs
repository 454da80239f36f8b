/*
 * Keeps Permissions rows in the shared SQLite file. Inserts add a row, GetPermissions reads the
 * first row, and SetNotifyPermission writes the notification flag, each through its own
 * connection.
 */
using BridaLix.Models;
using SQLite;

namespace BridaLix.Data
{
    public class  PermissionsManager
    {
        public int SaveData(Permissions model)
        {
            int res = 0;

            using (SQLiteConnection connection = new SQLiteConnection(App.FileNotifySqlitePath))
            {
                connection.CreateTable<Permissions>();
                res =  connection.Insert(model);
            }

            return res;
        }

        public Permissions GetPermissions()
        {

            Permissions permiss = null;

            using (var connection = new SQLiteConnection(App.FileNotifySqlitePath))
            {
                connection.CreateTable<Permissions>();
                // An empty table gives null, which LogOutHelper checks before updating the flag.
                permiss = connection.Table<Permissions>().FirstOrDefault();
                
                
                // Return the data stored in the table.

            }

            return permiss;
        }

        public int SetNotifyPermission(Permissions model)
        {
            int res = 0;

            using (SQLiteConnection connection = new SQLiteConnection(App.FileNotifySqlitePath))
            {
                connection.CreateTable<Permissions>();

                int numero = 0;
                // The bool is turned into 1 or 0 because the statement is built as text.
                if (model.Notifications ) {
                    numero = 1;
                }

                // With no WHERE clause, every Permissions row gets the flag. When the table is
                // empty, no row is created and the result is 0.
                res = connection.Execute(string.Format("UPDATE Permissions SET Notifications = {0}",numero));
            }

            return res;
        }

    }
}
