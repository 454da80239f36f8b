/*
 * Drives one Google Maps control: the constructor adds a 10-metre highlight circle and prepares a
 * purple route line, SetPins turns PinMapModel records into pins kept in Pins, and the other pin
 * methods index into that list to show, hide or highlight them. DrawLinesRide grows the route,
 * while SetRegion, GetCurrentLocation and GetSnapShot move the camera, read the device position
 * and capture the map image. SetPins has to run with a non-empty list before RemovePin, SelectPin
 * or SetPin, since Pins stays null until then.
 */
using Xamarin.Forms.GoogleMaps;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.IO;
using System;
using BridaLix.Models;
using Color = Xamarin.Forms.Color;
using Position = Xamarin.Forms.GoogleMaps.Position;

namespace BridaLix.Services
{
    public class MapService : IMapService
    {
        public Map Mapa { get; set; }

        public List<Pin> Pins { get; set; }

        /// <summary>
        /// The single highlight circle; SelectPin re-adds this same instance after RemoveCircle
        /// clears the map's circles, so a radius set earlier is kept.
        /// </summary>
        Circle circle;

        /// <summary>
        /// Collects every position passed to DrawLinesRide across calls and is shown only once it
        /// holds at least two points.
        /// </summary>
        Polyline RutaLineal;

      public MapService(Map mapa)
        {
            Mapa = mapa;

            circle = new Circle
            {
                Radius = Distance.FromMeters(10.0),
                StrokeColor = Color.Purple,
                StrokeWidth = 2f,
                FillColor = Color.FromRgba(0, 0, 255, 32)
            };
            Mapa.Circles.Add(circle);

            RutaLineal = new Polyline();
            RutaLineal.IsClickable = false;
            RutaLineal.StrokeColor = Color.FromHex("#8601a0");
            RutaLineal.StrokeWidth = 5f;

        }



        public async Task<LocationModel> GetCurrentLocation(double timeout)
        {

            IGeolocator Locator = CrossGeolocator.Current;
            // Plugin.Geolocator takes accuracy in metres.
            Locator.DesiredAccuracy = 1;

            // timeout is in seconds; only latitude and longitude are copied into the returned
            // model.
            var position = await Locator.GetPositionAsync(TimeSpan.FromSeconds(timeout), null, true);

            //Covertir a model BridaLix
            LocationModel data = new LocationModel { Latitude = position.Latitude, Longitude = position.Longitude };

            return data;
        }



        public void SetCircleAreaRadius(double radius)
        {
            circle.Radius = Distance.FromMeters(radius);
        }

        public void RemovePin(int PinIndex)
        {
            // Removes the pin from the map but keeps it in Pins, so indexes stay the same and
            // SetPin with that index puts it back.
            Mapa.Pins.Remove(Pins[PinIndex]);
        }

        public void SelectPin(int PinIndex)
        {
           

            if (Mapa.Pins.Count > 0)
            {
                // An index past the end of Pins hides the highlight by clearing every circle; a
                // negative index throws from the list indexer.
                if (PinIndex < Pins.Count)
                {

                    if (Mapa.Circles.Count > 0)
                    {
                        // Circle 0 is taken to be the highlight, as it is the only circle this
                        // class adds.
                        Mapa.Circles[0].Center = Pins[PinIndex].Position;
                    }
                    else
                    {
                        Mapa.Circles.Add(circle);
                        Mapa.Circles[0].Center = Pins[PinIndex].Position;
                    }
                }
                else
                {
                    Mapa.Circles.Clear();
                }
            }
        }

        public void SetPin(int PinIndex)
        {
            Mapa.Pins.Add(Pins[PinIndex]);
        }

        public void SetPins(List<PinMapModel> pinMapModels)
        {
            // An empty list changes nothing; a non-empty one replaces Pins, while pins added to
            // the map by earlier calls stay on it.
            if (pinMapModels.Count > 0)
            {
                Pins = new List<Pin>();

                foreach (var data in pinMapModels)
                {
                    PinType _pinType = PinType.Generic;


                    Position _pinPosition = new Position();
                    _pinPosition = new Position(data.Coordinate.Latitude, data.Coordinate.Longitude);

                    // Any type name other than Place, SavedPin or SearchResult falls back to
                    // Place, so the Generic starting value is overwritten in every case.
                    switch (data.PinType)
                    {
                        case "Place":
                            _pinType = PinType.Place;
                            break;
                        case "SavedPin":
                            _pinType = PinType.SavedPin;
                            break;
                        case "SearchResult":
                            _pinType = PinType.SearchResult;
                            break;
                        default:

                            _pinType = PinType.Place;
                            break;
                    }

                    Pins.Add(new Pin { Type = _pinType, Label = data.PinLabel, Position = _pinPosition });
                }

                foreach (var pin in Pins)
                {
                    Mapa.Pins.Add(pin);
                }



            }
        }

        public void SetRegion(LocationModel Coordinates, double Zoom)
        {
            var position = new Position(Coordinates.Latitude, Coordinates.Longitude);
            // Zoom is the span radius in metres, e.g. 500 shows about half a kilometre around the
            // point; the move is not animated.
            Mapa.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromMeters(Zoom)), false);
        }

        public void DrawLinesRide(List<LocationModel> locations)
        {
            foreach (var data in locations)
            {
                RutaLineal.Positions.Add(new Position(data.Latitude, data.Longitude));
            }

            if (Mapa.Polylines != null)
            {
                // Every polyline on the map is removed, not only the route, before the route is
                // added again.
                Mapa.Polylines.Clear();
            }

            // One point cannot form a line, so a first call with a single location draws nothing
            // and the next call adding one more draws the segment.
            if (RutaLineal.Positions.Count >= 2)
            {
                Mapa.Polylines.Add(RutaLineal);
            }
        }

        public void RemoveCircle()
        {
            Mapa.Circles.Clear();
        }

        public Task<Stream> GetSnapShot()
        {
            return Mapa.TakeSnapshot();
        }
    }
}
