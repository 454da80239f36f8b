using System;
using System.ComponentModel;
using System.Globalization;
using Xamarin.Forms;

namespace BridaLix.Resx
{
    /// <summary>
    /// Looks up AppResources texts by key for the current culture. XAML binds to the indexer
    /// (path "[Key]"), so setting CurrentCulture refreshes those texts; view models built to
    /// listen get ObservableObject.OnCultureChanged. Listeners are held weakly.
    /// </summary>
    public class LocalizationResourceManager : INotifyPropertyChanged
    {
        private static readonly Lazy<LocalizationResourceManager> instance = new Lazy<LocalizationResourceManager>(() => new LocalizationResourceManager());
        private readonly WeakEventManager cultureChangedManager = new WeakEventManager();

        public static LocalizationResourceManager Instance => instance.Value;

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler CultureChanged
        {
            add { cultureChangedManager.AddEventHandler(value); }
            remove { cultureChangedManager.RemoveEventHandler(value); }
        }

        private LocalizationResourceManager()
        {
        }

        /// <summary>
        /// Unknown keys give the key itself, so a missing text shows its name instead of a blank.
        /// </summary>
        public string this[string key] => AppResources.ResourceManager.GetString(key, AppResources.Culture) ?? key;

        public CultureInfo CurrentCulture
        {
            get => AppResources.Culture ?? CultureInfo.CurrentUICulture;
            set
            {
                AppResources.Culture = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item[]"));
                cultureChangedManager.HandleEvent(this, EventArgs.Empty, nameof(CultureChanged));
            }
        }
    }
}
