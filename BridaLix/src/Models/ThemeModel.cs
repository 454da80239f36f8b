/*
 * Carries a single integer theme id.
 */
namespace BridaLix.Models
{
    public class ThemeModel
    {
        public int themeId { get; set; }
    }
}
