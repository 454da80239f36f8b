/*
 * Pairs an icon value with its label text.
 */
namespace BridaLix.Models
{
    public class IconsModel
    {
        public string IconLabel { get; set; }
        public string Icon { get; set; }
    }
}
