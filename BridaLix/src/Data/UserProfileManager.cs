/*
 * Saves, reads and clears the signed-in user's profile as eleven separate keys in
 * Application.Current.Properties, which SavePropertiesAsync writes to persistent storage.
 * SaveUserData and ClearUserData write the same set of keys, and GetUserData rebuilds a
 * UserFamilyModel from them. Clearing sets each key to null instead of removing it. That is why
 * GetUserData returns a model filled with defaults after a clear, rather than null.
 */
using BridaLix.Models;
using System;
using Xamarin.Forms;

namespace BridaLix.Data
{
    public class UserProfileManager
    {
        public UserProfileManager()
        {
        }
        /// <summary>
        /// As an async void method, this returns to the caller at the first await, before storage
        /// is written. The in-memory Properties are already updated by then.
        /// </summary>
        public async void SaveUserData(UserFamilyModel model)
        {
            Application.Current.Properties["UserName"] = model.Name;
            Application.Current.Properties["UserLastName"] = model.LastName;
            Application.Current.Properties["UserNickName"] = model.UserName;
            Application.Current.Properties["UserPhoto"] = model.Photo;
            Application.Current.Properties["UserFraccionamiento"] = model.Fraccionamiento;
            Application.Current.Properties["UserAddress"] = model.Address;
            Application.Current.Properties["UserChanges"] = model.Change;
            Application.Current.Properties["UserId"] = model.idUser;
            Application.Current.Properties["UserEmail"] = model.Email;
            Application.Current.Properties["UserPhono"] = model.Phono;
            Application.Current.Properties["UserLoginType"] = model.LoginType;

            // Writes the whole Properties dictionary, not just the keys set above.
            await Application.Current.SavePropertiesAsync();
        }
        public UserFamilyModel GetUserData()
        {
            UserFamilyModel model = null;

            try
            {
                // The Properties indexer throws when a key was never stored, so before the first
                // SaveUserData the method returns null. The (bool), (long) and (int) unboxing
                // casts also throw, with the same null result, when the stored value has another
                // type. After ClearUserData every key exists with null, giving empty strings,
                // Change false, idUser -1 and LoginType 1.
                model = new UserFamilyModel
                {
                    Name = Application.Current.Properties["UserName"] == null ? "" : Application.Current.Properties["UserName"].ToString(),
                    LastName = Application.Current.Properties["UserLastName"] == null ? "" : Application.Current.Properties["UserLastName"].ToString(),
                    UserName = Application.Current.Properties["UserNickName"] == null ? "" : Application.Current.Properties["UserNickName"].ToString(),
                    Address = Application.Current.Properties["UserAddress"] == null ? "" : Application.Current.Properties["UserAddress"].ToString(),
                    Fraccionamiento = Application.Current.Properties["UserFraccionamiento"] == null ? "" : Application.Current.Properties["UserFraccionamiento"].ToString(),
                    Photo = Application.Current.Properties["UserPhoto"] == null ? "" : Application.Current.Properties["UserPhoto"].ToString(),
                    Email = Application.Current.Properties["UserEmail"] == null ? "" : Application.Current.Properties["UserEmail"].ToString(),
                    Phono = Application.Current.Properties["UserPhono"] == null ? "" : Application.Current.Properties["UserPhono"].ToString(),
                    Change = Application.Current.Properties["UserChanges"] != null && (bool)Application.Current.Properties["UserChanges"],
                    idUser = Application.Current.Properties["UserId"] == null ? -1 : (long)Application.Current.Properties["UserId"],
                    LoginType = Application.Current.Properties["UserLoginType"] == null ? 1 : (int)Application.Current.Properties["UserLoginType"],
                };
            }
            catch
            {
                return null;
            }

            return model;
        }
        public async void ClearUserData()
        {
            Application.Current.Properties["UserName"] = null;
            Application.Current.Properties["UserLastName"] = null;
            Application.Current.Properties["UserNickName"] = null;
            Application.Current.Properties["UserPhoto"] = null;
            Application.Current.Properties["UserFraccionamiento"] = null;
            Application.Current.Properties["UserAddress"] = null;
            Application.Current.Properties["UserChanges"] = null;
            Application.Current.Properties["UserId"] = null;
            Application.Current.Properties["UserLoginType"] = null;
            Application.Current.Properties["UserEmail"] = null;
            Application.Current.Properties["UserPhono"] = null;

            await Application.Current.SavePropertiesAsync();
        }
    }
}
