/*
 * Describes a menu category for display: id, name, background color and image, its MenuModel
 * entries, an icon and an integer badge.
 */
using SkiaSharp;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BridaLix
{
    public class SampleCategory
    {
        public int Id { get; set; }

        public string Name { get; set; }
        public Color BackgroundColor { get; set; }
        public string BackgroundImage { get; set; }

        public List<MenuModel> SamplesList { get; set; }

        public string Icon { get; set; }

        public int Badge { get; set; }
    }
}
