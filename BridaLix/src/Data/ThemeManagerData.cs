    /*
     * Saves and reads the chosen theme number in Application.Current.Properties under
     * "ThemeIndex", falling back to theme 1 when nothing usable is stored.
     */
    using BridaLix.Models;
using SQLite;
using System;
using Xamarin.Forms;

namespace BridaLix.Data
{
    public class ThemeManagerData
    {
        /// <summary>
        /// Declared async void, so the persist may finish after the caller moves on.
        /// </summary>
        public async void SaveData(ThemeModel model)
        {
            Application.Current.Properties["ThemeIndex"] = model.themeId;
            await Xamarin.Forms.Application.Current.SavePropertiesAsync();

        }

        public ThemeModel GetData()
        {
            try
            {

                // A missing key throws and a non-int value fails the cast. Both reach the catch
                // and give theme 1; a stored null gives 1 directly.
                return new ThemeModel {

                    themeId = Application.Current.Properties["ThemeIndex"] == null ? 
                            1 : (int)Application.Current.Properties["ThemeIndex"] 
                };

            }
            catch
            {
                return new ThemeModel { themeId = 1};
            }

        }
    }
}
