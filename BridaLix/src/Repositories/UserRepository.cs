/*
 * Caches the user profile in UserData, which is loaded through a new UserProfileManager at
 * construction or whenever LoadData is called.
 */
using BridaLix.Data;
using BridaLix.Models;

namespace BridaLix.Repositories
{
    public class UserRepository
    {
        public UserFamilyModel UserData { get; set; }

        public UserRepository()
        {
            LoadData();
        }

        public void LoadData()
        {
            var manager = new UserProfileManager();
            UserData = manager.GetUserData();
        }

        public void SaveData(UserFamilyModel model)
        {
            var manager = new UserProfileManager();
            // Saving and clearing leave UserData unchanged, so call LoadData to refresh it.
            manager.SaveUserData(model);
        }

        public void ClearData()
        {
            var manager = new UserProfileManager();
            manager.ClearUserData();
        }
    }
}
