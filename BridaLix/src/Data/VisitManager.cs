/*
 * Stores visit records in a VisitRepo table of the app's SQLite file, opening a separate
 * connection for each call. Records are looked up by their Placas value and updated by Id.
 */
using BridaLix.Models;
using SQLite;
using System.Collections.Generic;

namespace BridaLix.Data
{
    public class VisitManager
    {
        public int SaveData(VisitRepo model)
        {
            int retval = 0;
            using (SQLiteConnection db = new SQLiteConnection(App.FileNotifySqlitePath, true))
            {
                db.CreateTable<VisitRepo>();
                retval = db.Insert(model);
            }
            return retval;
        }
        public VisitRepo GetLVisit(string placa)
        {
            List<VisitRepo> visits = new List<VisitRepo>();

            using (SQLiteConnection db = new SQLiteConnection(App.FileNotifySqlitePath, true))
            {
                db.CreateTable<VisitRepo>();
                // Several rows can share a Placas value; only the first is returned, and null when
                // there is no match.
                visits = db.Query<VisitRepo>("SELECT * FROM VisitRepo WHERE Placas = ?", placa);
            }
            if (visits.Count <= 0)
            {
                return null;
            }
            return visits[0];
        }
        public int UpdateData(VisitRepo model)
        {
            int retval = 0;
            // Unlike the other two methods, this one does not call CreateTable, so the table must
            // already exist. Returns the count of rows changed, which is 0 for an unknown Id.
            using (SQLiteConnection db = new SQLiteConnection(App.FileNotifySqlitePath, true))
            {
                string sql = "UPDATE VisitRepo SET Name = ?, Placas = ?, Vehiculo = ?, Color = ?, Description = ?, TipoVisita = ? WHERE Id = ?";
                retval = db.Execute(sql, model.Name, model.Placas, model.Vehiculo, model.Color, model.Description, model.TipoVisita, model.Id);
            }
            return retval;
        }
    }
}
