/*
 * Reads application resources by key with a typed fallback; ThemeColor builds on FindResource.
 */
using Xamarin.Forms;

namespace BridaLix
{
    public static class ResourceHelper
    {
        public static T FindResource<T>(string resourceKey)
        {
            if (Application.Current?.Resources != null &&
                Application.Current.Resources.TryGetValue(resourceKey, out var resource))
            {
                if (resource is T t)
                {
                    return t;
                }

                // OnPlatform<T> converts implicitly to T, giving the running platform's value.
                if (resource is OnPlatform<T> platformValue)
                {
                    return platformValue;
                }
            }

            // Reached with no current application, no such key or a value of another type.
            return default(T);
        }

        /// <summary>
        /// The theme's color under the key; the fallback when the theme has none.
        /// </summary>
        public static Color ThemeColor(string resourceKey, Color fallback)
        {
            // Asking for object accepts any stored value, so only a stored Color passes; an
            // OnPlatform<Color> entry gives the fallback.
            return FindResource<object>(resourceKey) is Color color ? color : fallback;
        }
    }
}
