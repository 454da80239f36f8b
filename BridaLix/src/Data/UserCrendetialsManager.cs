/*
 * Keeps the user's saved credentials in a UserCredentials table of the app's SQLite file. Each
 * method opens and disposes its own connection on App.FileNotifySqlitePath and calls CreateTable
 * first, so any method can be the first one used. Reads treat the table as holding a single entry,
 * because GetCredentials returns only the first row.
 */
using BridaLix.Models;
using SQLite;
using System.Collections.Generic;

namespace BridaLix.Data
{
    public class UserCrendetialsManager
    {
        public int SaveData(UserCredentials model)
        {
            int retval = 0;
            using (SQLiteConnection db = new SQLiteConnection(App.FileNotifySqlitePath, true))
            {
                db.CreateTable<UserCredentials>();
                // Adds a row on every call, and older rows stay until ClearTable runs. Returns the
                // count that Insert reports.
                retval = db.Insert(model);
            }
            return retval;
        }
        public UserCredentials GetCredentials()
        {
            UserCredentials credentials = null;

            using (SQLiteConnection db = new SQLiteConnection(App.FileNotifySqlitePath, true))
            {
                db.CreateTable<UserCredentials>();
                List<UserCredentials> credentialList = db.Table<UserCredentials>().ToList();

                // Returns null when the table is empty.
                if (credentialList.Count > 0)
                {
                    credentials = credentialList[0];
                }
            }
            return credentials;
        }
        public int UpDateCredentials(UserCredentials model)
        {
            int retval = 0;
            using (SQLiteConnection db = new SQLiteConnection(App.FileNotifySqlitePath, true))
            {
                db.CreateTable<UserCredentials>();
                // Returns the number of rows changed, which is 0 when no row has model.Id.
                retval = db.Execute("UPDATE UserCredentials SET UserName = ?, Password = ? WHERE Id = ?", model.UserName, model.Password, model.Id);
            }
            return retval;
        }
        public void ClearTable()
        {
            using (SQLiteConnection db = new SQLiteConnection(App.FileNotifySqlitePath, true))
            {
                db.CreateTable<UserCredentials>();
                db.DeleteAll<UserCredentials>();
            }
        }
    }
}
