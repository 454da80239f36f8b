// Stand-in for UXDivers.Grial's LinearGradient and GradientColor: a gradient (angle and colour stops) used as a background.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace UXDivers.Grial
{
    [ContentProperty(nameof(Colors))]
    public class LinearGradient
    {
        public double Angle { get; set; }

        public IList<GradientColor> Colors { get; } = new List<GradientColor>();

        internal Brush ToBrush()
        {
            var radians = Angle * Math.PI / 180.0;
            var dx = Math.Cos(radians) / 2.0;
            var dy = Math.Sin(radians) / 2.0;
            var brush = new LinearGradientBrush
            {
                StartPoint = new Point(0.5 - dx, 0.5 - dy),
                EndPoint = new Point(0.5 + dx, 0.5 + dy)
            };
            for (int i = 0; i < Colors.Count; i++)
            {
                var stop = Colors[i];
                var offset = stop.Position >= 0 ? stop.Position : (Colors.Count > 1 ? (double)i / (Colors.Count - 1) : 0);
                brush.GradientStops.Add(new GradientStop(stop.Color.MultiplyAlpha(stop.Opacity), (float)offset));
            }
            return brush;
        }
    }

    public class GradientColor
    {
        public Color Color { get; set; }

        public double Opacity { get; set; } = 1;

        public double Position { get; set; } = -1;
    }
}
