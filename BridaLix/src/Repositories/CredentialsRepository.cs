/*
 * Stores and reads the user's credentials by passing each call straight to one
 * UserCrendetialsManager created with the repository, with no caching or checks of its own.
 */
using BridaLix.Data;
using BridaLix.Models;

namespace BridaLix.Repositories
{
    public class CredentialsRepository
    {
        private UserCrendetialsManager userCrendetialsManager;

        public CredentialsRepository()
        {
            userCrendetialsManager = new UserCrendetialsManager();
        }

        public void SaveUserCrdentails(UserCredentials model)
        {
            userCrendetialsManager.SaveData(model);
        }

        public UserCredentials getUserCredentails()
        {
            return userCrendetialsManager.GetCredentials();
        }
    }
}
