using Xamarin.Forms;

namespace BridaLix
{
    public static class ResourceHelper
    {
        /// <summary>
        /// Returns the resource as T, unwrapping OnPlatform&lt;T&gt; to the current platform's
        /// value; default(T) when missing or mismatched.
        /// </summary>
        public static T FindResource<T>(string resourceKey)
        {
            if (Application.Current?.Resources != null &&
                Application.Current.Resources.TryGetValue(resourceKey, out var resource))
            {
                if (resource is T t)
                {
                    return t;
                }

                if (resource is OnPlatform<T> platformValue)
                {
                    return platformValue;
                }
            }

            return default(T);
        }
    }
}
