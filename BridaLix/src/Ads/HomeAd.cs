using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BridaLix.Ads
{
    /// <summary>
    /// Common base of the items of the home lists; TemplateSelectorHomeAd picks the template by
    /// the subclass.
    /// </summary>
    public class HomeAd : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool ChangePropertyValue<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }
}
