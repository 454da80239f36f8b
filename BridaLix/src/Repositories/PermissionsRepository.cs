/*
 * Reads and saves permission settings through one PermissionsManager and turns the integer results
 * of its write methods into success flags.
 */
using BridaLix.Data;
using BridaLix.Models;

namespace BridaLix.Repositories
{
    public class PermissionsRepository
    {
        private PermissionsManager manager;

        public PermissionsRepository()
        {
            manager = new PermissionsManager();
        }

        public Permissions GetPermissions()
        {
            return manager.GetPermissions();
        }

        public bool SavePermissions(Permissions permissions)
        {
            // A result of 0 or less gives false, and 1 or more gives true; SetNotifyPermission
            // uses the same rule.
            if (manager.SaveData(permissions) < 1)
                return false;
            else
                return true;
        }

        public bool SetNotifyPermission(Permissions permissions)
        {
            if (manager.SetNotifyPermission(permissions) < 1)
                return false;
            else
                return true;
        }
    }
}
