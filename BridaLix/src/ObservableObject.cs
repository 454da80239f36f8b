using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using BridaLix.Resx;

namespace BridaLix
{
    /// <summary>
    /// Base of the view models and bindable models: raises PropertyChanged when SetProperty
    /// stores a new value. Built with listenCultureChanges true (the parameterless constructor),
    /// it also gets OnCultureChanged when LocalizationResourceManager switches the language.
    /// </summary>
    public class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableObject() : this(true)
        {
        }

        public ObservableObject(bool listenCultureChanges)
        {
            if (listenCultureChanges)
            {
                LocalizationResourceManager.Instance.CultureChanged += OnCultureChangedHandler;
            }
        }

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnCultureChanged(CultureInfo culture)
        {
        }

        private void OnCultureChangedHandler(object sender, EventArgs e)
        {
            OnCultureChanged(LocalizationResourceManager.Instance.CurrentCulture);
        }
    }
}
