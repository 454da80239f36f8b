// Stand-in for Xamarin.Forms.GoogleMaps' map values: Position, Distance, MapSpan, Pin, PinType, Circle and Polyline.
using System.Collections.Generic;

namespace Xamarin.Forms.GoogleMaps
{
    public struct Position
    {
        /// <summary>
        /// Stores both values as given in this stub; the library's Position clamps latitude to ±90
        /// and longitude to ±180.
        /// </summary>
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }

    public struct Distance
    {
        Distance(double meters)
        {
            Meters = meters;
        }

        public double Meters { get; }

        public static Distance FromMeters(double meters)
        {
            return new Distance(meters);
        }
    }

    public class MapSpan
    {
        MapSpan(Position center, Distance radius)
        {
            Center = center;
            Radius = radius;
        }

        public Position Center { get; }

        public Distance Radius { get; }

        /// <summary>
        /// Only keeps the center and radius; the library's span also works out latitude and
        /// longitude degrees from the radius.
        /// </summary>
        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            return new MapSpan(center, radius);
        }
    }

    public enum PinType
    {
        Generic,
        Place,
        SavedPin,
        SearchResult
    }

    public class Pin
    {
        public PinType Type { get; set; }

        public string Label { get; set; }

        public Position Position { get; set; }
    }

    public class Circle
    {
        public Position Center { get; set; }

        public Distance Radius { get; set; }

        public Color StrokeColor { get; set; }

        public float StrokeWidth { get; set; }

        public Color FillColor { get; set; }
    }

    public class Polyline
    {
        public IList<Position> Positions { get; } = new List<Position>();

        public bool IsClickable { get; set; }

        public Color StrokeColor { get; set; }

        public float StrokeWidth { get; set; }
    }
}
