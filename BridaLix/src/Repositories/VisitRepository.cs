/*
 * Reads, saves and updates visit records through one VisitManager created with the repository.
 * GetVisit looks a record up by placa, and Update returns the manager's integer result.
 */
using BridaLix.Data;
using BridaLix.Models;

namespace BridaLix.Repositories
{
    public class VisitRepository
    {
        private VisitManager manager;

        public VisitRepository()
        {
            manager = new VisitManager();
        }

        public VisitRepo GetVisit(string placa)
        {
            return manager.GetLVisit(placa);
        }

        public void Save(VisitRepo visit)
        {
            manager.SaveData(visit);
        }

        public int Update(VisitRepo visit)
        {
            return manager.UpdateData(visit);
        }
    }
}
