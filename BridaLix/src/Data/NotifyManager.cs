/*
 * Stores Post notifications in the shared SQLite file, opening a short-lived connection per call
 * and creating the Post table if needed before any query. Callers insert single posts or batches.
 * They can read them whole, deduplicated, in pages or filtered to unseen ones. They can then mark
 * posts seen, assign a user to rows without one, delete by NotifyId and Category, or clear the
 * table. Methods that change rows return the row count SQLite reports.
 */
using System.Collections;
using System.Collections.Generic;
using Xamarin.Forms;
using BridaLix.Models;
using SQLite;

namespace BridaLix.Data
{
    public class NotifyManager
    {

        public int SaveData(Post model)
        {
            int responseData = 0;

            using (var connection = new SQLiteConnection(App.FileNotifySqlitePath))
            {
                connection.CreateTable<Post>();
                // Insert returns the number of rows added, 1 on success.
                responseData = connection.Insert(model);

            }

            return responseData;
        }


        public int SaveAllData(IEnumerable models)
        {
            int responseData = 0;

            using (var connection = new SQLiteConnection(App.FileNotifySqlitePath))
            {
                connection.CreateTable<Post>();
                // Passing true runs all inserts in one transaction, so a failure partway through
                // rolls back the whole batch.
                responseData = connection.InsertAll(models, true);
            }

            return responseData;
        }

        

        public List<Post> GetNotifies()
        {

            List<Post> Data = null;

            using (var connection = new SQLiteConnection(App.FileNotifySqlitePath))
            {
                connection.CreateTable<Post>();
                // ROW_NUMBER numbers the rows within each NotifyId and Category pair, and only
                // number 1 is kept, so posts sharing both values come back once. The ordering
                // column is also a partition column, so which copy survives is not fixed.
                Data = connection.Query<Post>("WITH DEDUPE AS " +
                    "(" +
                    "    SELECT * , " +
                    "    ROW_NUMBER() OVER(PARTITION BY NotifyId, Category ORDER BY Category) " +
                    "    AS OCCURENCE " +
                    "    FROM Post " +
                    ") " +
                    "SELECT * FROM DEDUPE WHERE OCCURENCE = 1");
            }

            return Data;

        }

        public List<Post> GetNotifiesSimpleList()
        {

            List<Post> Data = null;

            using (var connection = new SQLiteConnection(App.FileNotifySqlitePath))
            {
                connection.CreateTable<Post>();
                // Returns every row in table order, with no filter or limit.
                Data = connection.Query<Post>("SELECT * FROM Post");
            }

            return Data;

        }

        public List<Post> GetLast()
        {

            List<Post> Data = null;

            using (var connection = new SQLiteConnection(App.FileNotifySqlitePath))
            {
                connection.CreateTable<Post>();
                // Runs the same query as GetNotifiesSimpleList, returning all rows rather than
                // one.
                Data = connection.Query<Post>("SELECT * FROM Post");
            }

            return Data;

        }



        public List<Post> GetNotifiesLimit(int limit)
        {

            List<Post> Data = null;

            using (var connection = new SQLiteConnection(App.FileNotifySqlitePath))
            {
                connection.CreateTable<Post>();
                // Newest first by Id: a limit of 5 returns the five highest Ids. A negative limit
                // means no limit in SQLite.
                Data = connection.Query<Post>(string.Format("SELECT * FROM Post ORDER BY Id DESC LIMIT {0}", limit));

            }

            return Data;

        }

        public List<Post> GetNotifiesLimitCount(int limit, long start)
        {

            List<Post> Data = null;

            using (var connection = new SQLiteConnection(App.FileNotifySqlitePath))
            {
                connection.CreateTable<Post>();
                // Forward paging by Id. With start 20 and limit 10, it returns at most ten rows
                // with Ids above 20 in ascending order. Passing the last Id of one page as start
                // fetches the next page.
                Data = connection.Query<Post>(string.Format("SELECT * FROM Post WHERE Id > {0} ORDER BY Id LIMIT {1}",start,limit));
            }

            return Data;

        }

        public List<Post> GetLimitMessages(int limit)
        {

            List<Post> Data = null;

            using (var connection = new SQLiteConnection(App.FileNotifySqlitePath))
            {
                connection.CreateTable<Post>();
                // Oldest first by Id, at most limit rows come back.
                Data = connection.Query<Post>("SELECT * FROM Post ORDER BY Id ASC LIMIT ?", limit);
            }

            return Data;

        }

        public List<Post> GetUnSeenMessages()
        {

            List<Post> Data = null;

            using (var connection = new SQLiteConnection(App.FileNotifySqlitePath))
            {
                connection.CreateTable<Post>();
                // View = 0 marks a post unseen; SetMessagesSeen and SetMessageSeen set it to 1.
                Data = connection.Query<Post>("SELECT * FROM Post WHERE View = 0");
            }

            return Data;

        }


        public int SetMessagesSeen()
        {
            int number = 0;

            using (var connection = new SQLiteConnection(App.FileNotifySqlitePath))
            {
                connection.CreateTable<Post>();
                // Returns how many rows changed from unseen to seen, or 0 when none were unseen.
                number = connection.Execute("UPDATE Post SET View = 1 WHERE View = 0");
            }

            return number;

        }

        public int SetUser(string user)
        {
            int number = 0;

            using (var connection = new SQLiteConnection(App.FileNotifySqlitePath))
            {
                connection.CreateTable<Post>();
                // Only rows whose User is NULL are assigned, so rows already tagged keep their
                // user.
                number = connection.Execute("UPDATE Post SET User = ? WHERE User IS NULL", user);
            }

            return number;

        }

        public int SetMessageSeen(Post post)
        {
            int number = 0;

            using (var connection = new SQLiteConnection(App.FileNotifySqlitePath))
            {
                connection.CreateTable<Post>();
                // Marks every row with this NotifyId and Category pair as seen, including
                // duplicates that GetNotifies hides.
                number = connection.Execute(string.Format("UPDATE Post SET View = 1 WHERE NotifyId = {0} AND Category = {1}", post.NotifyId, post.Category));
            }

            return number;

        }

        public int DeleteMessage(long Notifyid, int Category)
        {
            int number = 0;

            using (var connection = new SQLiteConnection(App.FileNotifySqlitePath))
            {
                connection.CreateTable<Post>();
                // Deletes all rows with the pair, duplicates included, and returns how many were
                // removed.
                number = connection.Execute(string.Format("DELETE FROM Post WHERE NotifyId = {0} AND Category = {1}", Notifyid, Category));
            }

            return number;
        }

        public void ClearTable()
        {
            using (var connection = new SQLiteConnection(App.FileNotifySqlitePath))
            {
                connection.CreateTable<Post>();
                connection.DeleteAll<Post>();
            }
        }


    }
}
