/*
 * Declares map control: placing, selecting and removing pins by index, setting region and zoom,
 * drawing a radius circle and route lines, plus an async current location with a timeout and a
 * snapshot stream.
 */
using BridaLix.Models;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace BridaLix.Services
{
    public interface IMapService
    {
        void SetPins(List<PinMapModel> pinMapModels);
        void SetRegion(LocationModel Coordinates, double Zoom);
        void SetCircleAreaRadius(double radius);
        void SetPin(int PinIndex);
        void RemovePin(int PinIndex);
        void RemoveCircle();
        void SelectPin(int PinIndex);
        void DrawLinesRide(List<LocationModel> locations);
        Task< LocationModel> GetCurrentLocation(double timeout);
        Task<Stream> GetSnapShot();
    }
}
