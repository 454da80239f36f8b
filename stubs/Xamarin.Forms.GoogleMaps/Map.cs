// Stand-in for Xamarin.Forms.GoogleMaps' Map: a view that keeps its pins, circles, polylines and visible region.
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using SkiaSharp;

namespace Xamarin.Forms.GoogleMaps
{
    public class Map : View
    {
        public static readonly BindableProperty MyLocationEnabledProperty =
            BindableProperty.Create(nameof(MyLocationEnabled), typeof(bool), typeof(Map), false);

        public Map()
        {
            Pins = new ObservableCollection<Pin>();
            Circles = new ObservableCollection<Circle>();
            Polylines = new ObservableCollection<Polyline>();
        }

        public bool MyLocationEnabled
        {
            get { return (bool)GetValue(MyLocationEnabledProperty); }
            set { SetValue(MyLocationEnabledProperty, value); }
        }

        public ObservableCollection<Pin> Pins { get; }

        public ObservableCollection<Circle> Circles { get; }

        public ObservableCollection<Polyline> Polylines { get; }

        public MapSpan VisibleRegion { get; private set; }

        public void MoveToRegion(MapSpan mapSpan, bool animate = true)
        {
            // Sets VisibleRegion at once and ignores animate; in Xamarin.Forms.GoogleMaps,
            // VisibleRegion changes only after the native map's camera has moved, not inside this
            // call.
            VisibleRegion = mapSpan;
        }

        // A blank picture of the map's size: the stand-in draws no tiles.
        public Task<Stream> TakeSnapshot()
        {
            var width = Width > 0 ? (int)Width : 300;
            var height = Height > 0 ? (int)Height : 300;
            using (var bitmap = new SKBitmap(width, height))
            {
                bitmap.Erase(SKColors.White);
                using (var image = SKImage.FromBitmap(bitmap))
                using (var data = image.Encode(SKEncodedImageFormat.Png, 100))
                {
                    return Task.FromResult<Stream>(new MemoryStream(data.ToArray()));
                }
            }
        }
    }
}
