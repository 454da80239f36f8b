/*
 * Applies a theme by adding its resource dictionary to the application's merged dictionaries.
 * Index 1 is LightTheme, 2 is BlackboardTheme, and 3 follows the theme the operating system
 * requests.
 */
using Xamarin.Forms;

namespace BridaLix.Helpers
{
    public class ThemeManager
    {
        public static void ChangeTheme(int themeIndex)
        {
            // Dictionaries are only added here and never removed, so each call grows the
            // collection.
            var theme = Application.Current.Resources.MergedDictionaries;

            // Any index other than 1, 2 or 3 adds nothing.
            switch (themeIndex)
            {
                case 1:

                    theme.Add(new LightTheme());
                    break;

                case 2:
                    theme.Add(new BlackboardTheme());
                    break;

                case 3:

                    // For index 3, Dark selects BlackboardTheme, while Light and Unspecified both
                    // select LightTheme.
                    var currentTheme = Application.Current.RequestedTheme;

                    if (currentTheme == OSAppTheme.Dark)
                    {
                        theme.Add(new BlackboardTheme());
                    }
                    else
                    {
                        if (currentTheme == OSAppTheme.Light)
                        {
                            theme.Add(new LightTheme());
                        }
                        else
                        {
                            theme.Add(new LightTheme());
                        }
                    }
                    break;
            }

        }
    }
}
