/*
 * Stores and reads string values in the Xamarin.Forms Application.Current.Properties dictionary,
 * keyed by a location string, and persists the dictionary after each write. GetLocalData returns
 * null when a key is absent or cannot be read. The three clearing methods reuse SaveLocalData to
 * write null over fixed groups of keys. Every method catches and discards its errors, so callers
 * get no sign that a save or read failed.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BridaLix.Data
{
    public class LocalStorageManager
    {
         

        /// <summary>
        /// Setting the key and then awaiting SavePropertiesAsync persists the change. A null data
        /// value leaves the key present with a null value rather than removing it.
        /// </summary>
        public async Task SaveLocalData(string location, string data)
        {
            try
            {
               
                Application.Current.Properties[location] = data;
                await Xamarin.Forms.Application.Current.SavePropertiesAsync();

            }
            catch
            {

            }
        }

        /// <summary>
        /// Same body as SaveLocalData, but async void, so callers cannot await it and the save may
        /// still be running when they continue.
        /// </summary>
        public async void SaveLocalData2(string location, string data)
        {
            try
            {
                    Application.Current.Properties[location] = data;
                    await Xamarin.Forms.Application.Current.SavePropertiesAsync();
            }
            catch
            {

            }
        }



        public string GetLocalData(string location)
        {

            try
            {

                // A missing key throws KeyNotFoundException and a stored null throws on ToString;
                // both reach the catch and yield null.
                string testData = Application.Current.Properties[location].ToString();

                return testData;
                

            }
            catch
            {
                return null;
            }

        }

        public async Task LimpiarTodosRegistrosLocales()
        {
            try
            {
                // Keys are cleared one after another. SaveLocalData catches its own errors, so one
                // failed write does not stop the rest.
                await SaveLocalData("CodigoRegistro", null);
                await SaveLocalData("FacebookUserNombre", null);
                await SaveLocalData("FacebookUserApellido", null);
                await SaveLocalData("FacebookUserCode", null);
            }
            catch
            {

            }
        }


        public async Task LimpiarRegistrosLocales()
        {
            try
            {
                await SaveLocalData("UsuarioRegistro", null);
                await SaveLocalData("CodigoRegistro", null);
                await SaveLocalData("FacebookUserId", null);
                await SaveLocalData("FacebookUserNombre", null);
                await SaveLocalData("FacebookUserApellido", null);
                await SaveLocalData("FacebookUserCode", null);
                await SaveLocalData("PlayerId", null);
            }
            catch
            {

            }
        }

        public async Task LimpiarRegistrosLocalesFacebook()
        {
            try
            {
               
                await SaveLocalData("FacebookUserId", null);
                await SaveLocalData("FacebookUserNombre", null);
                await SaveLocalData("FacebookUserApellido", null);
                await SaveLocalData("FacebookUserCode", null);
                await SaveLocalData("FacebookTemporalToken", null);
            }
            catch
            {

            }
        }



    }
}
