/*
 * Runs a route of check-in points on a map. LoadData fetches the points for the ronda id, turns
 * them into pins and centres the map, while a polling loop started in the constructor reads the
 * device position every 4 seconds. The commands only set shared flags (_initRide, CheckPoint,
 * IsPause) or move _pinIndex; on its next pass the loop uses those flags to accept a check-in
 * within 10 m of the current pin, advance to the next pin and add up distance and seconds. EndRide
 * requires a minimum share of checked pins, posts a history record, uploads a map snapshot under
 * the returned id and closes the page. The loop ends once _allowLoopRide is cleared by closing,
 * finishing or repeated failures to read the position.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using BridaLix.Models;
using BridaLix.Services;
using Xamarin.Forms;

namespace BridaLix
{
    /// <summary>
    /// Ronda page view model
    /// </summary>
    public class RondaPageViewModel : ObservableObject
    {
        #region "Attributes"
        /// <summary>
        /// Points as returned by the server; _pinList holds the same points as map pins in the same
        /// order, so one pin index addresses both.
        /// </summary>
        List<RondaPointsModel> _rondaPointsList;
        /// <summary>
        /// Positions recorded on the current leg; they are drawn as a line at each check-in and
        /// then cleared.
        /// </summary>
        List<LocationModel> _rideLocations;
        List<PinMapModel> _pinList;
        /// <summary>
        /// _LastLocation is the last accepted position and stays null until the first check-in
        /// succeeds, which is how the loop tells the first check-in from later ones; StarLocation
        /// is the start point used to frame the map.
        /// </summary>
        LocationModel _LastLocation, StarLocation;
        /// <summary>
        /// RideStart is stamped when the first pin is checked and RideEnd at each later check-in,
        /// so RideEnd holds the most recent one; EndRide sends both.
        /// </summary>
        DateTime RideStart, RideEnd;
        /// <summary>
        /// _circleRaduis is the check-in radius in metres, compared against the haversine distance;
        /// _totalPin stays 0 until LoadData succeeds, which keeps CheckingPoint and Pause from
        /// starting a check-in before pins exist.
        /// </summary>
        int _circleRaduis, _totalPin;
        bool _isPauseEnabled, _isPuase,_checkPoint, _indicador, _noconexion, _showItems, _showBadRequest, _showEmptyState;
        string _pauseLabel, _pinCount;
        /// <summary>
        /// _tiemRideTemp counts seconds, 4 per tracked poll, and _RecDistance counts metres; both
        /// are reset when the first pin is accepted and are copied to TimeRide and Distance at each
        /// later check-in. _radio is the map region radius.
        /// </summary>
        double _tiemRideTemp, _timeRide, _RecDistance, _radio, _distance, _pinCountPorcent;
        /// <summary>
        /// Loop guard read at the top of each polling pass; clearing it lets the current pass
        /// finish before the loop stops.
        /// </summary>
        bool _allowLoopRide;
        /// <summary>
        /// _pinIndex is the index of the next pin to check, so it equals the number of pins
        /// checked; _goLocatorGetIntents counts consecutive failed position reads and is reset by
        /// any successful read.
        /// </summary>
        int _pinIndex, _goLocatorGetIntents;
        /// <summary>
        /// True while the loop should track movement and process check-ins; CheckingPoint sets it,
        /// and a failed first check-in or a pause clears it.
        /// </summary>
        bool _initRide;
        string _puntos;
        long _rondaId;
        #endregion
        #region "Propierties"
        public bool ShowEmptyState
        {
            get { return _showEmptyState; }
            set
            {
                SetProperty(ref _showEmptyState, value);
            }
        }

        public bool ShowItems
        {
            get { return _showItems; }
            set
            {
                SetProperty(ref _showItems, value);
            }
        }

        public bool ShowBadRequest
        {
            get { return _showBadRequest; }
            set
            {
                SetProperty(ref _showBadRequest, value);
            }
        }

        public bool Indicador
        {
            get { return _indicador; }
            set
            {
                SetProperty(ref _indicador, value);
            }
        }
        public bool Noconexion
        {
            get { return _noconexion; }
            set
            {
                SetProperty(ref _noconexion, value);
            }
        }
        
        /// <summary>
        /// Turned on by the loop after the first pin is accepted; Pause does nothing while it is
        /// false.
        /// </summary>
        public bool IsPauseEnabled
        {
            get { return _isPauseEnabled; }
            set
            {
                SetProperty(ref _isPauseEnabled, value);
            }
        }

        public string PauseLabel
        {
            get { return _pauseLabel; }
            set
            {
                SetProperty(ref _pauseLabel, value);
            }
        }

        /// <summary>
        /// While true, _initRide is false, so the loop only polls the position and tracks nothing
        /// until Pause confirms the current pin.
        /// </summary>
        public bool IsPause
        {
            get { return _isPuase; }
            set
            {
                SetProperty(ref _isPuase, value);
            }
        }

        /// <summary>
        /// Seconds counted since the first check-in in 4 s steps; it is copied from _tiemRideTemp
        /// only at check-in time, so it does not tick between check-ins.
        /// </summary>
        public double TimeRide
        {
            get { return _timeRide; }
            set
            {
                SetProperty(ref _timeRide, value);
            }
        }

        public double Distance
        {
            get { return _distance; }
            set
            {
                SetProperty(ref _distance, value);
            }
        }

        /// <summary>
        /// Number of positions recorded on the current leg, as text.
        /// </summary>
        public string Puntos
        {
            get { return _puntos; }
            set
            {
                SetProperty(ref _puntos, value);
            }
        }

        /// <summary>
        /// Integer percentage of pins checked, computed with integer division: 2 of 3 pins gives
        /// 200 / 3 = 66.
        /// </summary>
        public double PinCountPorcent
        {
            get { return _pinCountPorcent; }
            set
            {
                SetProperty(ref _pinCountPorcent, value);
            }
        }

        /// <summary>
        /// Set to an empty string while a check-in is pending and back to the checked count when it
        /// resolves.
        /// </summary>
        public string PinCount
        {
            get { return _pinCount; }
            set
            {
                SetProperty(ref _pinCount, value);                
            }
        }

        /// <summary>
        /// Raised by CheckingPoint to ask the loop to test the current position against the current
        /// pin on its next pass; the loop clears it whether the test passes or fails.
        /// </summary>
        public bool CheckPoint
        {
            get { return _checkPoint; }
            set
            {
                SetProperty(ref _checkPoint, value);
            }
        }

        public RondaSchedule RondaScheduleSelect { get; set; }

        public List<RondaPointsModel> RondaPointsList
        {
            get { return _rondaPointsList; }
            set
            {
                SetProperty(ref _rondaPointsList, value);
            }
        }

        public ICommand CheckPointCommand { get; set; }
        public ICommand EndRideCommand { get; set; }
        public ICommand PauseCommand { get; set; }
        public ICommand OnCloseButtonCommand { get; set; }
        #endregion
        #region "Services"
        public IConfigService _ConfigService { get; set; }
        public IDialogService _DialogService { get; set; }
        public INavigation Navigation { get; set; }
        public IMapService GMapService;
        #endregion
        /// <summary>
        /// Sets the initial counters, wires the commands to their handlers and starts both LoadData
        /// and the position loop without awaiting either, so the loop may already be polling before
        /// any pins exist.
        /// </summary>
        public RondaPageViewModel(RondaModel ronda, INavigation navigation, IMapService mapService, IDialogService dialogService, IConfigService configService) : base(false)
        {
            // Check-in radius of 10 m.
            _circleRaduis = 10;
            _tiemRideTemp = 0;
            _RecDistance =0;
            _pinIndex = 0;
            _allowLoopRide = true;
            _initRide =  false;
            _goLocatorGetIntents = 0;

            IsPauseEnabled = false;
            PauseLabel = "Pausar";
            IsPause = false;
            TimeRide = 0;
            PinCount = "0";
            Puntos = "0";
            Distance = 0;
            PinCountPorcent = 0;
            CheckPoint = false;
            // Only the id of the passed ronda is kept; LoadData fetches its points again.
            _rondaId = ronda.Id;
            

            GMapService = mapService;
            Navigation = navigation;
            _DialogService = dialogService;
            _ConfigService = configService;

            _rideLocations = new List<LocationModel>();
            // Each command only forwards to its handler; the handlers are async void, so a tap
            // returns before their awaited work ends.
            CheckPointCommand = new Command(() => CheckingPoint());
            EndRideCommand = new Command(() => EndRide());
            PauseCommand = new Command(() => Pause());
            OnCloseButtonCommand = new Command(() => OnCloseButton());

            LoadData();
            // iOS runs the loop on a worker thread, which is why that loop uses a blocking sleep
            // and marshals dialogs to the main thread; the Android loop runs from the
            // constructor's thread and waits between polls without blocking it.
            if (Device.RuntimePlatform == "iOS")
            {
                Task.Run(async () => await CheckingMapIos());
            }
            else
            {
                CheckingMapAndroid();
            }

        }

        /// <summary>
        /// Fetches the route for _rondaId and sets the view flags from the HTTP status. It is async
        /// void, so callers cannot await it and do not receive its exceptions.
        /// </summary>
        public async void LoadData()
        {
            // The first indicator state follows the stored connection state: when the server was
            // last seen as not responding, the page shows the offline view instead of the spinner.
            if (!_ConfigService.GetConection().IsServerResponding)
            {
                Noconexion = true;
                Indicador = false;
            }
            else
            {
                Noconexion = false;
                Indicador = true;
            }

            ShowItems = false;
            ShowBadRequest = false;
            ShowEmptyState = false;
            var service = new HttpHelper<RondaModel>();
            // Coordinates and radius arrive as strings with a '.' decimal point, whatever the device
            // culture.
            var request = await service.GetRestServiceDataAsync($"Rondas/Puntos/{_rondaId}");


            if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.OK)
            {
                // Each point becomes a "Place" pin; Double.Parse throws on a coordinate that is
                // not a number.
                RondaPointsList = request.RondaPoints;
                _pinList = new List<PinMapModel>();
                // The pin count comes from the point list, which has the same length as _pinList.
                _totalPin = RondaPointsList.Count;

                foreach (var item in RondaPointsList)
                {
                    _pinList.Add(
                        new PinMapModel
                        {
                            PinLabel = item.Punto,
                            Coordinate = new LocationModel { Latitude = Double.Parse(item.Latitud, CultureInfo.InvariantCulture), Longitude = Double.Parse(item.Longitud, CultureInfo.InvariantCulture) },
                            PinType = "Place"
                        });
                }

                StarLocation = new LocationModel { Latitude = Double.Parse(request.Latitud, CultureInfo.InvariantCulture), Longitude = Double.Parse(request.Longitud, CultureInfo.InvariantCulture) };

                _radio = 0;
                // A missing or empty radius falls back to 100 for the map region; otherwise a
                // value such as "250.5" parses to 250.5 whatever the device culture.
                if (request.Radio == "" || request.Radio == null)
                {
                    _radio = 100;
                }
                else
                {
                    _radio = Convert.ToDouble(request.Radio, CultureInfo.InvariantCulture);
                }
                
                // The pin area circle keeps the map service's own radius unless the server sends a
                // positive value.
                if(request.PinAreaRadio > 0)
                {
                    GMapService.SetCircleAreaRadius(request.PinAreaRadio);
                }

                // Pins must be set before SelectPin, which highlights pin 0 at the start of a
                // route.
                GMapService.SetPins(_pinList);
                GMapService.SelectPin(_pinIndex);
                
                Noconexion = false;
                ShowItems = true;
                // The stored state is what the next LoadData reads at its start.
                _ConfigService.SetConectionState(true);

                // One-shot timer: returning false stops it after the first tick, so the region is
                // set once, one second after the pins.
                Device.StartTimer(TimeSpan.FromMilliseconds(1000), () => {
                    GMapService.SetRegion(StarLocation, _radio);
                    return false;
                });
            }
            else if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                // On 401 the token check reruns this whole load on success, or passes a failure
                // state to ErrorToken.
                App.Logout.CheckToken(() => { this.LoadData(); }, ErrorToken);
            }
            else if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.NoContent)
            {
                Noconexion = false;
                ShowEmptyState = true;
                _ConfigService.SetConectionState(true);
                
            }
            else if ((int)service.StatusServer.StatusCode == 0)
            {
                Noconexion = true;
                _ConfigService.SetConectionState(false);
                await Task.Delay(TimeSpan.FromSeconds(4));
                LoadData();
            }
            else
            {
                Noconexion = false;
                ShowBadRequest = true;
                _ConfigService.SetConectionState(true);
            }

            // Runs after every branch, including right after a retry has been started.
            Indicador = false;
        }

        /// <summary>
        /// Stops the loop after its current pass and closes the modal page.
        /// </summary>
        public async void OnCloseButton()
        {
            _allowLoopRide = false;
            await Navigation.PopModalAsync();
        }

        /// <summary>
        /// Toggles a pause. Pausing stops tracking and moves _pinIndex back one, so the last
        /// checked pin reappears; continuing takes one position read and resumes only when it lies
        /// within _circleRaduis of that pin. Example: with 3 pins checked, pausing sets _pinIndex
        /// to 2 and restores pin 2; continuing at that pin removes it again and sets _pinIndex back
        /// to 3.
        /// </summary>
        public async void Pause()
        {
            
            // After the last pin, pausing is refused and the user is told to end the ronda.
            if (_pinIndex < _totalPin)
            {
                if (IsPauseEnabled)
                {
                    if (!IsPause)
                    {
                        _initRide = false;
                        PauseLabel = "Continuar";
                        // Before any check-in there is no pin to step back to, so only the label
                        // and the flag change.
                        if (_pinIndex > 0)
                        {
                            _pinIndex = _pinIndex - 1;
                            // Dropping the leg's points makes the line drawn at the next check-in
                            // start from the re-checked pin, and movement while paused is not
                            // counted.
                            _rideLocations.Clear();
                            GMapService.SetPin(_pinIndex);
                            GMapService.SelectPin(_pinIndex);
                        }

                        IsPause = true;
                    }
                    else
                    {
                        CheckPoint = true;
                        PinCount = "";
                        // Unlike the loop, this reads the position directly, once per tap.
                        var loc_S = await GMapService.GetCurrentLocation(4);
                        var _loc_aux = _pinList[_pinIndex].Coordinate;

                        // Distance from the pin in metres is 1000 × km. Copies are passed because
                        // the distance method overwrites their latitudes with radians.
                        if ((1000 * DistanceInKmBetweenEarthCoordinates(new LocationModel { Latitude = _loc_aux.Latitude, Longitude = _loc_aux.Longitude }, new LocationModel { Latitude = loc_S.Latitude, Longitude = loc_S.Longitude })) < _circleRaduis)
                        {
                            // Resetting _LastLocation to the resume point keeps the distance
                            // walked while paused out of _RecDistance.
                            _LastLocation = new LocationModel { Latitude = loc_S.Latitude, Longitude = loc_S.Longitude };
                            _rideLocations.Add(_LastLocation);
                            GMapService.RemovePin(_pinIndex);
                            if(_pinIndex < _pinList.Count){
                                GMapService.SelectPin(_pinIndex);
                            }else{
                                GMapService.RemoveCircle();
                            }
                            _pinIndex = _pinIndex + 1;
                            PinCount = ((_pinIndex)).ToString();
                            GMapService.SelectPin(_pinIndex);
                            PauseLabel = "Pausar";
                            IsPause = false;
                            CheckPoint = false;
                            // Turns tracking back on, so the loop starts adding distance and time
                            // again from this point.
                            _initRide = true;
                        }
                        else
                        {
                            // Out of range: the page stays paused and the user can tap again.
                            await _DialogService.ShowMessage("Aún está lejos del punto, por favor verifique que esté dentro del área marcada", "Aviso");
                            CheckPoint = false;
                            PinCount = ((_pinIndex)).ToString();
                        }
                            
                            
                    }
                }
            }
            else
            {
                await _DialogService.ShowMessage("Ronda terminada", "Por favor pulse en el botón de terminar");
            }
            
        }

        /// <summary>
        /// Finishes the ronda. Below 40% of pins checked it refuses; from 40% up to but not
        /// including 100% it asks for confirmation and marks the record with state 2 instead of 1.
        /// It then posts a history record and, only if that succeeds, uploads a map snapshot under
        /// the returned record id before closing the page.
        /// </summary>
        public async void EndRide()
        {
            try
            {
                int _estado = 1;
                if (_pinIndex < _totalPin)
                {
                    // Integer percentage: 1 of 3 pins gives 33 and is refused, while 2 of 5 gives
                    // exactly 40 and reaches the confirmation.
                    if ((_pinIndex * 100 / _totalPin) < 40)
                    {
                        await _DialogService.ShowMessage("Es necesario checar más puntos", "Aviso");
                        return;
                    }
                    else
                    {

                        var result = await _DialogService.ShowMessageConfirm("El recorrido está incompleto. ¿Está seguro que desea terminar la ronda?", "Aviso", "Aceptar", "Cancelar", null);

                        if (result)
                        {
                            _estado = 2;
                        }
                        else
                        {
                            return;
                        }
                    }
                }

                // The map is framed back on the start area before the snapshot is taken.
                GMapService.SetRegion(StarLocation, _radio);
                var service = new HttpHelper<RondaScheduleHistoryModel>();
                // Distance, in metres, is rounded to two decimals; Puntos is the checked count and
                // TotalPuntos the size of the route.
                var requestHistory = new RondaScheduleHistoryModel
                {
                    DistanciaRecorrida = Math.Round(_distance, 2),
                    FechaInicio = RideStart,
                    FechaFin = RideEnd,
                    Puntos = _pinIndex,
                    TotalPuntos = _totalPin,
                    Estado = _estado,
                    RondaId = _rondaId
                };

                var result_hitory = await service.PostServiceDataAsync("Rondas/GuardarHistorial", requestHistory);

                if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    // The upload result is read from ResponseMessage rather than StatusServer,
                    // which still holds the status of the history post.
                    var stream = await GMapService.GetSnapShot();
                    var response = await service.PostServiceStreamFileAsync($"Rondas/ImagenRecorrido/{result_hitory.Id.ToString()}", stream, "RondaImage.jpg");
                    if (service.ResponseMessage.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        // The loop stops only after both the record and the image are stored; on
                        // any other outcome the page stays open so the user can try again.
                        _allowLoopRide = false;
                        await Navigation.PopModalAsync();
                    }
                    else if ((int)service.ResponseMessage.StatusCode == 0)
                    {
                        _ConfigService.SetConectionState(false);
                        await _DialogService.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                    }
                    else
                    {
                        await _DialogService.ShowMessage("Ocurrió un error inesperado, por favor inténtelo más tarde", "Error");
                    }
                }
                else if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    // On 401 the token check reruns EndRide, which repeats the percentage checks
                    // and the confirmation dialog.
                    App.Logout.CheckToken(() => { this.EndRide(); }, ErrorToken2);
                }
                else if ((int)service.StatusServer.StatusCode == 0)
                {
                    _ConfigService.SetConectionState(false);
                    await _DialogService.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                }
                else
                {
                    await _DialogService.ShowMessage("Ocurrió un error inesperado, por favor inténtelo más tarde", "Error");
                }

            }
            catch (Exception)
            {
                // Any exception in the flow, including a failed snapshot or upload, ends in the
                // generic error message.
                await _DialogService.ShowMessage("Ocurrió un error inesperado, por favor inténtelo más tarde", "Error");
            }
        }

        /// <summary>
        /// Starts a check-in by turning tracking on and raising CheckPoint for the polling loop,
        /// which makes the actual position test on its next pass, up to about 4 s later. Refused
        /// once every pin is checked.
        /// </summary>
        public async void CheckingPoint()
        {
            if (_pinIndex < _totalPin)
            {
                PinCount = "";
                _initRide = true;
                CheckPoint = true;
            }
            else
            {
                await _DialogService.ShowMessage("Por favor pulse en el botón de terminar", "Ronda terminada");
            }
        }

        /// <summary>
        /// Android polling loop. Each pass reads the position; when tracking is on it either
        /// handles the first check-in, while _LastLocation is still null, or adds movement and
        /// handles later check-ins, then waits 4 s. The pin index, counters and flags are shared
        /// with Pause and the commands.
        /// </summary>
        public async void CheckingMapAndroid()
        {
            while (_allowLoopRide)
            {
                try
                {
                    // GetCurrentLocation can end in TaskCanceledException, which the catch below
                    // handles; other exceptions are not caught here.
                    var loc_S = await GMapService.GetCurrentLocation(4);
                    _goLocatorGetIntents = 0;
                    if (_initRide)
                    {
                        // Branch for check-ins after the first, when _LastLocation is set.
                        if (_LastLocation != null)
                        {
                            var _recorridoReal = (1000 * DistanceInKmBetweenEarthCoordinates(new LocationModel { Latitude = _LastLocation.Latitude, Longitude = _LastLocation.Longitude }, new LocationModel { Latitude = loc_S.Latitude, Longitude = loc_S.Longitude }));
                            _LastLocation = new LocationModel { Latitude = loc_S.Latitude, Longitude = loc_S.Longitude };

                            // Moves of 2 m or less are not added, yet _LastLocation still
                            // advances, so small steps never sum up: three 1.5 m steps add 0 m.
                            if (_recorridoReal > 2.0)
                            {
                                _RecDistance = _RecDistance + _recorridoReal;
                                _rideLocations.Add(_LastLocation);
                                
                                Puntos = (_rideLocations.Count).ToString();
                            }
                            //Una vez este cerca del punto aprieta checar
                            if (CheckPoint)
                            {
                                // Same 10 m test as in Pause, against the pin at _pinIndex.
                                var _loc_aux = _pinList[_pinIndex].Coordinate;

                                if ((1000 * DistanceInKmBetweenEarthCoordinates(new LocationModel { Latitude = _loc_aux.Latitude, Longitude = _loc_aux.Longitude }, new LocationModel { Latitude = loc_S.Latitude, Longitude = loc_S.Longitude })) < _circleRaduis)
                                {
                                    _LastLocation = new LocationModel { Latitude = loc_S.Latitude, Longitude = loc_S.Longitude };
                                    _rideLocations.Add(_LastLocation);
                                    Puntos = (_rideLocations.Count).ToString();
                                    GMapService.RemovePin(_pinIndex);
                                    
                                    _pinIndex = _pinIndex + 1;
                                    if (_pinIndex < _pinList.Count)
                                    {
                                        GMapService.SelectPin(_pinIndex);
                                    }
                                    else
                                    {
                                        GMapService.RemoveCircle();
                                    }
                                    // Draws the leg from the previous check-in to this one,
                                    // including this point, before the list is cleared for the
                                    // next leg.
                                    GMapService.DrawLinesRide(_rideLocations);
                                    CheckPoint = false;
                                    // Distance and TimeRide are cumulative since the first
                                    // check-in, because _RecDistance and _tiemRideTemp are reset
                                    // only there.
                                    Distance = _RecDistance;
                                    TimeRide = _tiemRideTemp;
                                    PinCount = ((_pinIndex)).ToString();
                                    PinCountPorcent = _pinIndex * 100 / _totalPin;

                                    // The first accepted pin stamps the start; each later one
                                    // overwrites the end time.
                                    if (_pinIndex == 1)
                                    {
                                        RideStart = DateTime.Now;
                                    }else if(_pinIndex > 1)
                                    {
                                        RideEnd = DateTime.Now;
                                    }

                                    _rideLocations.Clear();
                                }
                                else
                                {
                                    // Awaiting the dialog holds the loop until it is dismissed;
                                    // tracking stays on, so the user can walk closer and tap
                                    // again.
                                    await _DialogService.ShowMessage("Por favor verifique que esté dentro del área marcada.", "Aviso: Aún está lejos del punto");
                                    CheckPoint = false;
                                    PinCount = ((_pinIndex)).ToString();
                                }
                            }
                        }
                        else
                        {
                            // First check-in: no distance is counted before it.
                            if (CheckPoint)
                            {
                                var _loc_aux = _pinList[_pinIndex].Coordinate;

                                if ((1000 * DistanceInKmBetweenEarthCoordinates(new LocationModel { Latitude = _loc_aux.Latitude, Longitude = _loc_aux.Longitude }, new LocationModel { Latitude = loc_S.Latitude, Longitude = loc_S.Longitude })) < _circleRaduis)
                                {
                                    _LastLocation = new LocationModel { Latitude = loc_S.Latitude, Longitude = loc_S.Longitude };
                                    _rideLocations.Add(_LastLocation);
                                    Puntos = (_rideLocations.Count).ToString();
                                    GMapService.RemovePin(_pinIndex);
                                    
                                    _pinIndex = _pinIndex + 1;
                                    if (_pinIndex < _pinList.Count)
                                    {
                                        GMapService.SelectPin(_pinIndex);
                                    }
                                    else
                                    {
                                        GMapService.RemoveCircle();
                                    }
                                    // Pausing becomes possible only once a pin has been checked.
                                    IsPauseEnabled = true;

                                    if (_pinIndex == 1)
                                    {
                                        RideStart = DateTime.Now;
                                    }
                                    else if (_pinIndex > 1)
                                    {
                                        RideEnd = DateTime.Now;
                                    }

                                    PinCount = ((_pinIndex)).ToString();
                                    PinCountPorcent = _pinIndex * 100 / _totalPin;
                                    // Distance and time start from zero at the first pin.
                                    _RecDistance = 0;
                                    _tiemRideTemp = 0;
                                    TimeRide = _tiemRideTemp;
                                }
                                else
                                {
                                    await _DialogService.ShowMessage("Por favor verifique que esté dentro del área marcada.", "Aviso: Aún está lejos del punto");
                                    CheckPoint = false;
                                    PinCount = ((_pinIndex)).ToString();
                                    // A failed first check-in turns tracking off again, so time
                                    // does not accrue until the user taps check again.
                                    _LastLocation = null;
                                    _initRide = false;                                    
                                }
                                
                                CheckPoint = false;
                            }
                            
                        }

                        

                        // Time grows by the nominal 4 s per poll rather than by measured clock
                        // time, which the wait below keeps close.
                        _tiemRideTemp = _tiemRideTemp + 4;
                    }
                    // The wait runs only after a successful read; a cancelled read goes straight
                    // to the next attempt.
                    await Task.Delay(TimeSpan.FromSeconds(4));
                }
                catch (TaskCanceledException)
                {
                    // Five cancelled reads in a row, when the counter passes 4, show a message,
                    // close the page and stop the loop.
                    _goLocatorGetIntents = _goLocatorGetIntents + 1;
                    if(_goLocatorGetIntents > 4)
                    {
                        await _DialogService.ShowMessage("No se pudo obtener acceso a su ubicación actual, por favor verifique que la ubicación esté activada en su dispositivo", "Error");
                        await Navigation.PopModalAsync();
                        _allowLoopRide = false;
                    }
                    
                }
            }
        }

        /// <summary>
        /// iOS version of the Android loop with the same state changes. Its dialogs are posted to
        /// the main thread without being awaited, so CheckPoint is cleared at once and the loop
        /// does not wait for the user.
        /// </summary>
        public async Task CheckingMapIos()
        {
            while (_allowLoopRide)
            {
                try
                {
                    var loc_S = await GMapService.GetCurrentLocation(4);
                    _goLocatorGetIntents = 0;
                    if (_initRide)
                    {
                        if (_LastLocation != null)
                        {
                            var _recorridoReal = (1000 * DistanceInKmBetweenEarthCoordinates(new LocationModel { Latitude = _LastLocation.Latitude, Longitude = _LastLocation.Longitude }, new LocationModel { Latitude = loc_S.Latitude, Longitude = loc_S.Longitude }));
                            _LastLocation = new LocationModel { Latitude = loc_S.Latitude, Longitude = loc_S.Longitude };

                            if (_recorridoReal > 2.0)
                            {
                                _RecDistance = _RecDistance + _recorridoReal;
                                _rideLocations.Add(_LastLocation);

                                Puntos = (_rideLocations.Count).ToString();
                            }
                            //Una vez este cerca del punto aprieta checar
                            if (CheckPoint)
                            {
                                var _loc_aux = _pinList[_pinIndex].Coordinate;

                                if ((1000 * DistanceInKmBetweenEarthCoordinates(new LocationModel { Latitude = _loc_aux.Latitude, Longitude = _loc_aux.Longitude }, new LocationModel { Latitude = loc_S.Latitude, Longitude = loc_S.Longitude })) < _circleRaduis)
                                {
                                    _LastLocation = new LocationModel { Latitude = loc_S.Latitude, Longitude = loc_S.Longitude };
                                    _rideLocations.Add(_LastLocation);
                                    Puntos = (_rideLocations.Count).ToString();
                                    GMapService.RemovePin(_pinIndex);
                                    
                                    _pinIndex = _pinIndex + 1;
                                    if (_pinIndex < _pinList.Count)
                                    {
                                        GMapService.SelectPin(_pinIndex);
                                    }
                                    else
                                    {
                                        GMapService.RemoveCircle();
                                    }
                                    GMapService.DrawLinesRide(_rideLocations);
                                    CheckPoint = false;
                                    Distance = _RecDistance;
                                    TimeRide = _tiemRideTemp;
                                    PinCount = ((_pinIndex)).ToString();
                                    PinCountPorcent = _pinIndex * 100 / _totalPin;
                                    

                                    if (_pinIndex == 1)
                                    {
                                        RideStart = DateTime.Now;
                                    }
                                    else if (_pinIndex > 1)
                                    {
                                        RideEnd = DateTime.Now;
                                    }

                                    _rideLocations.Clear();
                                }
                                else
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await _DialogService.ShowMessage("Por favor verifique que esté dentro del área marcada.", "Aviso: Aún está lejos del punto");
                                    });
                                    CheckPoint = false;
                                    PinCount = ((_pinIndex)).ToString();
                                }
                            }
                        }
                        else
                        {
                            if (CheckPoint)
                            {
                                var _loc_aux = _pinList[_pinIndex].Coordinate;

                                if ((1000 * DistanceInKmBetweenEarthCoordinates(new LocationModel { Latitude = _loc_aux.Latitude, Longitude = _loc_aux.Longitude }, new LocationModel { Latitude = loc_S.Latitude, Longitude = loc_S.Longitude })) < _circleRaduis)
                                {
                                    _LastLocation = new LocationModel { Latitude = loc_S.Latitude, Longitude = loc_S.Longitude };
                                    _rideLocations.Add(_LastLocation);
                                    Puntos = (_rideLocations.Count).ToString();
                                    GMapService.RemovePin(_pinIndex);
                                    
                                    _pinIndex = _pinIndex + 1;
                                    if (_pinIndex < _pinList.Count)
                                    {
                                        GMapService.SelectPin(_pinIndex);
                                    }
                                    else
                                    {
                                        GMapService.RemoveCircle();
                                    }
                                    IsPauseEnabled = true;

                                    if (_pinIndex == 1)
                                    {
                                        RideStart = DateTime.Now;
                                    }
                                    else if (_pinIndex > 1)
                                    {
                                        RideEnd = DateTime.Now;
                                    }

                                    PinCount = ((_pinIndex)).ToString();
                                    PinCountPorcent = _pinIndex * 100 / _totalPin;
                                    _RecDistance = 0;
                                    _tiemRideTemp = 0;
                                    TimeRide = _tiemRideTemp;
                                }
                                else
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await _DialogService.ShowMessage("Por favor verifique que esté dentro del área marcada.", "Aviso: Aún está lejos del punto");
                                    });
                                    CheckPoint = false;
                                    PinCount = ((_pinIndex)).ToString();
                                    _LastLocation = null;
                                    _initRide = false;
                                }
                                
                                CheckPoint = false;
                            }

                        }



                        _tiemRideTemp = _tiemRideTemp + 4;
                    }

                    System.Threading.Thread.Sleep(TimeSpan.FromSeconds(4));
                }
                catch (TaskCanceledException)
                {
                    _goLocatorGetIntents = _goLocatorGetIntents + 1;
                    if(_goLocatorGetIntents > 4)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await _DialogService.ShowMessage("No se pudo obtener acceso a su ubicación actual, por favor verifique que la ubicación esté activada en su dispositivo", "Error");
                            await Navigation.PopModalAsync();
                        });
                        // Set without waiting for the posted dialog and navigation, so the loop
                        // ends at once.
                        _allowLoopRide = false;
                    }
                }
            }
        }

        /// <summary>
        /// Failure callback for the token check in LoadData: 1 shows the offline view and 2 the
        /// bad-request view; other values change nothing.
        /// </summary>
        public void ErrorToken(int state)
        {
            switch (state)
            {
                case 1:
                    Noconexion = true;
                    break;
                case 2:
                    ShowBadRequest = true;
                    break;
            }
        }
        /// <summary>
        /// Failure callback for the token check in EndRide; it shows a dialog instead of setting a
        /// view flag, and other values show nothing.
        /// </summary>
        public async void ErrorToken2(int state)
        {
            switch (state)
            {
                case 1:
                    await _DialogService.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                    break;
                case 2:
                    await _DialogService.ShowMessage("Ocurrió un error inesperado, por favor inténtelo más tarde", "Error");
                    break;
            }
        }
        /// <summary>
        /// Great-circle distance by the haversine formula, with a 6371 km Earth radius. It
        /// overwrites the Latitude of both arguments with radians, so callers pass fresh copies.
        /// Example: (0, 0) to (1, 0) gives dLat ≈ 0.017453 rad, c ≈ 0.017453 and about 111.19 km.
        /// </summary>
        public double DistanceInKmBetweenEarthCoordinates(LocationModel location1, LocationModel location2)
        {
            var earthRadiusKm = 6371;

            var dLat = DegreeToRadian(location2.Latitude - location1.Latitude);
            var dLon = DegreeToRadian(location2.Longitude - location1.Longitude);

            location1.Latitude = DegreeToRadian(location1.Latitude);
            location2.Latitude = DegreeToRadian(location2.Latitude);

            // a is the haversine of the central angle; c turns it into the angle in radians, which
            // the radius scales to kilometres.
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Sin(dLon / 2) * Math.Sin(dLon / 2) * Math.Cos(location1.Latitude) * Math.Cos(location2.Latitude);
            var c = 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));

            return earthRadiusKm * c;
        }

        private double DegreeToRadian(double angle)
        {
            return Math.PI * angle / 180.0;
        }

        private List<RondaPointsModel> GetPints()
        {
            return new List<RondaPointsModel>
            {
                new RondaPointsModel
                {
                    Punto = "1",
                    Index = 0,
                    Longitud = "-100.000100",
                    Latitud = "20.000100"
                },
                new RondaPointsModel
                {
                    Punto = "2",
                    Index = 1,
                    Longitud = "-100.000200",
                    Latitud = "20.000200"
                },
                new RondaPointsModel
                {
                    Punto = "3",
                    Index = 2,
                    Longitud = "-100.000300",
                    Latitud = "20.000300"
                }
            };
        }

        
    }
}
