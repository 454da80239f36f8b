// Stand-in for UXDivers.Grial's TranslateExtension: the app's localized string for a key, optionally upper-cased.
using System;
using System.Reflection;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace UXDivers.Grial
{
    public enum TranslateMode
    {
        None,
        Uppercase,
        Lowercase
    }

    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension<string>
    {
        public string Text { get; set; }

        public TranslateMode Mode { get; set; }

        public string ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
                return string.Empty;
            var value = Lookup(Text) ?? Text;
            switch (Mode)
            {
                case TranslateMode.Uppercase:
                    return value.ToUpperInvariant();
                case TranslateMode.Lowercase:
                    return value.ToLowerInvariant();
                default:
                    return value;
            }
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }

        static string Lookup(string key)
        {
            object strings = null;
            if (Application.Current != null && Application.Current.Resources.TryGetValue("DefaultStringResources", out var found))
                strings = found;
            if (strings == null)
                return null;
            var type = strings as Type ?? strings.GetType();
            var property = type.GetProperty("ResourceManager", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
            var manager = property?.GetValue(null) as ResourceManager;
            return manager?.GetString(key);
        }
    }
}
