/*
 * Fills IconList with one IconsModel per public static string field of LineAwesomeFont. The field
 * name becomes the label and the field value becomes the icon. The constructor starts from an
 * empty list and loads it once, and each later LoadData call appends a duplicate set.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BridaLix.Models;

namespace BridaLix
{
    public class LinearIconListView : ObservableObject
    {

        private List<IconsModel> _IconList;

        public List<IconsModel> IconList
        {
            get { return _IconList; }
            set { SetProperty(ref _IconList, value); }
        }

        public LinearIconListView()
        {
            IconList = new List<IconsModel>();
            LoadData();
        }

        public void LoadData()
        {
            LineAwesomeFont font = new LineAwesomeFont();
            var fieldValues = GetFieldValues(font);

            foreach (var field in fieldValues)
            {
                IconList.Add(new IconsModel() { Icon = field.Value, IconLabel = field.Key });
            }
        }


        /// <summary>
        /// Reads static fields with a null target, so obj serves only to supply the type.
        /// Non-string fields are skipped.
        /// </summary>
        public Dictionary<string, string> GetFieldValues(object obj)
        {
            return obj.GetType()
                .GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(f => f.FieldType == typeof(string))
                .ToDictionary(f => f.Name, f => (string)f.GetValue(null));
        }

    }
}
