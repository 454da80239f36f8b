// Stand-in for Plugin.Geolocator (CrossGeolocator, IGeolocator): the position is the one the phone stand-in sets.
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator.Abstractions
{
    public class GeoPosition
    {
        public GeoPosition(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public interface IGeolocator
    {
        double DesiredAccuracy { get; set; }
        Task<GeoPosition> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false);
    }
}

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static IGeolocator Current { get; } = new GeolocatorImplementation();
    }

    public class GeolocatorImplementation : IGeolocator
    {
        private volatile GeoPosition position;

        public double DesiredAccuracy { get; set; } = 100;

        /// <summary>Where the phone is now (null: no fix).</summary>
        public GeoPosition Position
        {
            get => position;
            set => position = value;
        }

        /// <summary>
        /// DesiredAccuracy and includeHeading are ignored in this stub, which only waits until
        /// Position is set, whereas the plugin asks the device's location service for a fix.
        /// </summary>
        public async Task<GeoPosition> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false)
        {
            var limit = DateTime.UtcNow + (timeout ?? TimeSpan.FromSeconds(30));
            var cancel = token ?? CancellationToken.None;
            while (position == null)
            {
                cancel.ThrowIfCancellationRequested();
                if (DateTime.UtcNow >= limit)
                {
                    throw new TaskCanceledException("No position within the timeout.");
                }
                await Task.Delay(50, cancel).ConfigureAwait(false);
            }
            // A fresh fix takes the receiver a moment, so a reading is never ready at once.
            await Task.Delay(200, cancel).ConfigureAwait(false);
            return position;
        }
    }
}
