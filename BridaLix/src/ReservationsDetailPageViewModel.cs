/*
 * Drives the detail screen for booking one shared area, either by hour range or as a whole day.
 * LoadData fetches the area, seeds a default slot, then starts in parallel the weekly schedule
 * fetch, the booked-slot lookup, and an availability check. The page raises "Cambio" or
 * "CambioDiaCompleto" through MessagingCenter after the user edits the dates, which re-runs that
 * check and refreshes TiempoTotalRenta. Reservar and ReservarDiaCompleto post the booking and, on
 * success, swap this page for the reservations list. Every server call shares Indicador as a busy
 * flag, retries through App.Logout.CheckToken on 401, and sets Noconexion when no status arrives.
 */
using System; using System.Collections.Generic; using System.Threading.Tasks; using BridaLix.Models; using BridaLix.Services; using BridaLix.Resx; using Xamarin.Forms; using System.Windows.Input; using System.IO; using System.Net;using Newtonsoft.Json; using System.Linq; namespace BridaLix.ViewModels.Reservations {
public class ReservationsDetailPageViewModel : ObservableObject {
private ReservationsModel _reservacion;
public ReservationsModel Reservacion { get { return _reservacion; } set { SetProperty(ref _reservacion, value); } }
private DateTime _hoy;
public DateTime Hoy { get { return _hoy; } set { SetProperty(ref _hoy, value); } }
private HorasTotal _tiempoTotalRenta;
public HorasTotal TiempoTotalRenta { get { return _tiempoTotalRenta; } set { SetProperty(ref _tiempoTotalRenta, value); } }
private List<ReservationsModel> _horariosOcupados;
public List<ReservationsModel> HorariosOcupados { get { return _horariosOcupados; } set { SetProperty(ref _horariosOcupados, value); } }
private List<HorariosDisponibles> _horarioDisponible;
public List<HorariosDisponibles> HorarioDisponible { get { return _horarioDisponible; } set { SetProperty(ref _horarioDisponible, value); } }
/// <summary>
/// One weekly opening window; only the time-of-day part of the two DateTime values is filled in, on
/// 1/1/0001.
/// </summary>
public class HorariosDisponibles { public string Dia { get; set; } public DateTime HoraInicioDisponible { get; set; } public DateTime HoraFinDisponible { get; set; } public bool EsVisibleHorario { get; set; } }
public Command EnviarReservacionCommand { get; set; }
public Command EnviarReservacionDiaCompletoCommand { get; set; }
public ICommand ImageComprobanteCommand { get; set; }
public INavigation Navigation { get; set; }
public IDialogService Dialog { get; set; }
/// <summary>
/// Keys follow DayOfWeek numbering, so 0 is Sunday; ObtenerHorario parses the server's day string
/// into one of these keys.
/// </summary>
private Dictionary<int, string> diasSemana = new Dictionary<int, string> { [1] = AppResources.Mon, [2] = AppResources.Tue, [3] = AppResources.Wed, [4] = AppResources.Thu, [5] = AppResources.Fri, [6] = AppResources.Sat, [0] = AppResources.Son };
public bool Noconexion { get { return _noconexion; } set { SetProperty(ref _noconexion, value); } }
private bool _noconexion;
public bool EsVisible { get { return _esVisible; } set { SetProperty(ref _esVisible, value); } }
private bool _esVisible;
public bool EsDiaCompleto { get { return _esDiaCompleto; } set { SetProperty(ref _esDiaCompleto, value); } }
private bool _esDiaCompleto;
public int Altura { get { return _altura; } set { SetProperty(ref _altura, value); } }
private int _altura;
public int AlturaHorario { get { return _alturaHorario; } set { SetProperty(ref _alturaHorario, value); } }
private int _alturaHorario;
public bool Indicador { get { return _indicador; } set { SetProperty(ref _indicador, value); } }
private bool _indicador;
/// <summary>
/// Result shown under the date pickers; EsVisibleTotal is true only when CalcularCostoTotal filled
/// in a duration and a price, otherwise TiempoRenta carries a status message.
/// </summary>
public class HorasTotal { public bool EsVisibleTotal { get; set; } public string TiempoRenta { get; set; } public string TotalPagar { get; set; } }
HorariosDisponibles horarioDisponibleDiaElegido;
/// <summary>
/// Price parsed from the area's Costo text in LoadData.
/// </summary>
double costoDouble;
/// <summary>
/// Indicador starts true so the reserve commands are ignored until LoadData's finally block clears
/// it.
/// </summary>
public ReservationsDetailPageViewModel(ReservationsModel model, INavigation navigation, IDialogService dialog) : base(false) {
Indicador = true;
Reservacion = model;
Navigation = navigation;
Dialog = dialog;
LoadData();
HorarioDisponible = new List<HorariosDisponibles>();
Hoy = DateTime.Today;
EnviarReservacionCommand = new Command(() => { Reservar(); });
ImageComprobanteCommand = new Command(() => ImagePreview());
EnviarReservacionDiaCompletoCommand = new Command(() => { ReservarDiaCompleto(); });
// The page publishes these messages after the user changes a date or time, so the availability
// check re-runs against the new values.
Xamarin.Forms.MessagingCenter.Subscribe<ReservationsDetailPage, string>(this, "Cambio", (sender, arg) => { Cambio(); });
Xamarin.Forms.MessagingCenter.Subscribe<ReservationsDetailPage, string>(this, "CambioDiaCompleto", (sender, arg) => { CambioDiaCompleto(); });
}
async void ImagePreview()
{
try
{
// Skips the preview when there is no image name; any navigation exception is swallowed.
if (Reservacion.Imagen != null && Reservacion.Imagen != "")
await Navigation.PushModalAsync(new PreviewPage(Reservacion.Imagen));
}
catch(Exception _ex){}
}
async void LoadData() {
try {
Noconexion = false;
Indicador = true;
HttpHelper<ReservationsModel> service = new HttpHelper<ReservationsModel>();
// The returned model replaces Reservacion at the end, so Id must already be set on the model
// passed in.
var JsonResult = await service.GetRestServiceDataAsync("AreasCompartidas/" + Reservacion.Id.ToString());
if(service.StatusServer.StatusCode == HttpStatusCode.OK)
{
ReservationsModel data = JsonResult;
data.FechaHoraInicio = DateTime.Today;
data.FechaHoraFin = DateTime.Today;
// Default slot is the next whole hour for one hour: at 14:35 the start is 15:00 and the end is
// 16:00.
data.HoraInicio = new TimeSpan(DateTime.Now.AddHours(1).Hour, 0, 0);
data.HoraFin = new TimeSpan(DateTime.Now.AddHours(2).Hour, 0, 0);
if (data.Tipo == 3) EsDiaCompleto = true;
// Near midnight the next hour wraps to 0 (at 23:10 the start is 0; at 22:10 the end is 0), so the
// default moves to tomorrow 01:00–02:00.
if(data.HoraInicio.Hours == 0 || data.HoraFin.Hours == 0) {
data.FechaHoraInicio = DateTime.Today.AddDays(1);
data.FechaHoraFin = DateTime.Today.AddDays(1);
data.HoraInicio = new TimeSpan(1,0, 0);
data.HoraFin = new TimeSpan(2,0, 0);
}
if(!string.IsNullOrEmpty(data.Costo)) {
// Drops the first character, such as a currency sign, before parsing; "$150" becomes 150 and is
// re-formatted as currency with two decimals in the current culture.
costoDouble = Convert.ToDouble(data.Costo.Remove(0,1));
data.Costo = costoDouble.ToString("C2");
}
data.Costo = data.Costo;
if (data.Imagen != null) { data.ExisteImagen = true;}
// Bare file names are turned into a full address under a fixed image path; values that already
// hold that base are left as they are.
if (data.Imagen != null && !data.Imagen.Contains("https://app.example"))
data.Imagen = "https://app.example/areasCompartidasImages/" + data.Imagen;
if (Reservacion.Imagen != null && Reservacion.Imagen != "")
data.IsVisibleImagen = true;
Reservacion = data;
// Both calls are async void and not awaited, so they run alongside the availability check below
// and may finish in any order.
ObtenerHorario();
VerificarReservaciones();
if (EsDiaCompleto)
CambioDiaCompleto();
else
Cambio();
}else{
if(service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
{
// CheckToken gets a retry callback that re-runs this method and an error callback that reports the
// failure state.
App.Logout.CheckToken(()=> LoadData(), (int state)=> ErrorToken(state));
}
else if(service.StatusServer.StatusCode.ToString() == "0")
{
Noconexion = true;
}
}
}
catch (Exception _ex) { }
finally { Indicador = false; }
}
/// <summary>
/// Combines each date with its time, rejects a start already past or not before the end, then asks
/// the server about the slot and shows either a status text or the priced total.
/// </summary>
async void Cambio(){
try{
Indicador = true;
HorasTotal datos = new HorasTotal();
DateTime inicio = new DateTime(Reservacion.FechaHoraInicio.Year, Reservacion.FechaHoraInicio.Month,Reservacion.FechaHoraInicio.Day, Reservacion.HoraInicio.Hours, Reservacion.HoraInicio.Minutes, 0);
DateTime fin = new DateTime(Reservacion.FechaHoraFin.Year, Reservacion.FechaHoraFin.Month, Reservacion.FechaHoraFin.Day, Reservacion.HoraFin.Hours, Reservacion.HoraFin.Minutes, 0);
// Compares with DateTime.Now, so a start earlier today is rejected.
if (inicio < DateTime.Now)
{
datos.EsVisibleTotal = false;
datos.TiempoRenta = AppResources.PastDate;
TiempoTotalRenta = datos;
Indicador = false;
return;
}
if (inicio >= fin)
{
datos.EsVisibleTotal = false;
datos.TiempoRenta = AppResources.OverEndDate;
TiempoTotalRenta = datos;
Indicador = false;
return;
}
ReservationsModel reservationtemp = new ReservationsModel();
reservationtemp.AreaCompartidaId = Reservacion.Id;
reservationtemp.Fecha = Reservacion.Fecha;
reservationtemp.FechaHoraInicio = inicio;
reservationtemp.FechaHoraFin = fin;
HttpHelper<ReservationsModel> service = new HttpHelper<ReservationsModel>();
var JsonResult = await service.PostServiceDataAsync("AreasCompartidas/VerificarEstadoAreaCompartida/", reservationtemp);
if (service.StatusServer.StatusCode == HttpStatusCode.OK)
{
ReservationsModel data = JsonResult;
// Estado 1 means no area, 2 means the slot is taken, 3 means it is free and CostoTotal carries the
// price.
if (data.Estado == 1){
datos.EsVisibleTotal = false;
datos.TiempoRenta = AppResources.NotAvailable;
TiempoTotalRenta = datos;
return;
}
if (data.Estado == 2){
datos.EsVisibleTotal = false;
datos.TiempoRenta = AppResources.BusyTime;
TiempoTotalRenta = datos;
return;
}
if(data.Estado == 3){
CalcularCostoTotal(data.CostoTotal);
return;
}
}else{
if(service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
{
App.Logout.CheckToken(()=> Cambio(), (int state)=> ErrorToken(state));
}
else if(service.StatusServer.StatusCode.ToString() == "0")
{
Noconexion = true;
}
}
}
catch (Exception ex){ Indicador = false; }
finally {Indicador = false;}
}
/// <summary>
/// Whole-day version of Cambio: only the start date matters, and the server reply is reduced to one
/// status text.
/// </summary>
async void CambioDiaCompleto()
{
try
{
Indicador = true;
DateTime inicio = new DateTime(Reservacion.FechaHoraInicio.Year, Reservacion.FechaHoraInicio.Month, Reservacion.FechaHoraInicio.Day, Reservacion.HoraInicio.Hours, Reservacion.HoraInicio.Minutes, 0);
HorasTotal datos = new HorasTotal();
// Compares with Today rather than Now, so today itself is still bookable.
if (inicio < DateTime.Today)
{
datos.EsVisibleTotal = false;
datos.TiempoRenta = AppResources.PastDate;
TiempoTotalRenta = datos;
Indicador = false;
return;
}
ReservationsModel reservationtemp = new ReservationsModel();
reservationtemp.AreaCompartidaId = Reservacion.Id;
// The date is sent in Fecha; no start or end pair is posted for whole-day checks.
reservationtemp.Fecha = inicio;

HttpHelper<ReservationsModel> service = new HttpHelper<ReservationsModel>();
var JsonResult = await service.PostServiceDataAsync("AreasCompartidas/VerificarEstadoAreaCompartidaDiaCompleto/", reservationtemp);
if (service.StatusServer.StatusCode == HttpStatusCode.OK)
{
ReservationsModel data = JsonResult;
if (data.Estado == 1)// no area
datos.TiempoRenta = AppResources.NotAvailable;
else if (data.Estado == 2) // ocupado
datos.TiempoRenta = AppResources.BusyTime;
else if (data.Estado == 3) // disponible
datos.TiempoRenta = AppResources.DayAvailable;
TiempoTotalRenta = datos;
}else{
if(service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
{
App.Logout.CheckToken(()=> CambioDiaCompleto(), (int state)=> ErrorToken(state));
}
else if(service.StatusServer.StatusCode.ToString() == "0")
{
Noconexion = true;
}
}
Indicador = false;
}
catch (Exception ex)
{
Indicador = false;
}
finally
{
Indicador = false;
}
}
/// <summary>
/// Hours are rounded up: 14:00 to 15:30 is 1.5, giving "2" with the plural word. Duration makes the
/// span positive whatever the order. With a zero span TiempoRenta stays null. The price comes from
/// the server and is not multiplied here.
/// </summary>
void CalcularCostoTotal(double precio)
{
HorasTotal Totaldatos = new HorasTotal();
DateTime startDate = new DateTime(Reservacion.FechaHoraInicio.Year, Reservacion.FechaHoraInicio.Month, Reservacion.FechaHoraInicio.Day, Reservacion.HoraInicio.Hours, Reservacion.HoraInicio.Minutes, 0);
DateTime endDate = new DateTime(Reservacion.FechaHoraFin.Year, Reservacion.FechaHoraFin.Month, Reservacion.FechaHoraFin.Day, Reservacion.HoraFin.Hours, Reservacion.HoraFin.Minutes, 0);
TimeSpan ts = endDate - startDate;
TimeSpan tsAbs = ts.Duration();
var hrs = Math.Ceiling(tsAbs.TotalHours);
if (hrs != 0)
{
if (hrs == 1)
Totaldatos.TiempoRenta += hrs + " " + AppResources.Hour;
else
Totaldatos.TiempoRenta += hrs + " " + AppResources.Hours;
}
Totaldatos.TotalPagar = precio.ToString("C2");
Totaldatos.EsVisibleTotal = true;
TiempoTotalRenta = Totaldatos;
}
/// <summary>
/// Re-checks the dates, posts the booking with the price last shown, and on success opens the
/// reservations list.
/// </summary>
async void Reservar(){
// Ignores the command while any operation has the busy flag on, which also blocks double taps.
if (Indicador == true)
return;
Indicador = true;
DateTime reservebegin = new DateTime(Reservacion.FechaHoraInicio.Year, Reservacion.FechaHoraInicio.Month,Reservacion.FechaHoraInicio.Day, Reservacion.HoraInicio.Hours, Reservacion.HoraInicio.Minutes, 0);
DateTime reserveend = new DateTime(Reservacion.FechaHoraFin.Year, Reservacion.FechaHoraFin.Month, Reservacion.FechaHoraFin.Day, Reservacion.HoraFin.Hours, Reservacion.HoraFin.Minutes, 0);
if (reservebegin < DateTime.Now)
{
// TiempoTotalRenta is replaced as a whole here, as elsewhere, so it raises a property change even
// when no earlier check has set it.
TiempoTotalRenta = new HorasTotal { EsVisibleTotal = false, TiempoRenta = AppResources.PastDate };
Indicador = false;
await Dialog.ShowMessage(AppResources.PastDate, AppResources.MessageDialogTitle);
return;
}
if (reservebegin >= reserveend)
{
TiempoTotalRenta = new HorasTotal { EsVisibleTotal = false, TiempoRenta = AppResources.OverEndDate };
Indicador = false;
await Dialog.ShowMessage(AppResources.OverEndDate, AppResources.MessageDialogTitle);
return;
}
double precio = 0;
try
{
// Reads back the displayed total by stripping "$"; if no total was computed or parsing fails, the
// price sent is 0.
precio = Convert.ToDouble(TiempoTotalRenta.TotalPagar.Replace("$", ""));
}catch(Exception ex){}
ReservationsModel reservationtemp = new ReservationsModel();
reservationtemp.AreaCompartidaId = Reservacion.Id;
reservationtemp.Fecha = Reservacion.Fecha;
reservationtemp.FechaHoraInicio = reservebegin;
reservationtemp.FechaHoraFin = reserveend;
reservationtemp.CostoTotal = precio;
HttpHelper<ReservationsModel> service = new HttpHelper<ReservationsModel>();
var JsonResult = await service.PostServiceDataAsync("AreasCompartidas/ReservarAreaCompartida/", reservationtemp);
if (service.StatusServer.StatusCode == HttpStatusCode.OK)
{
ReservationsModel data = JsonResult;
HorasTotal datos = new HorasTotal();
if (data.Estado == 1){
datos.EsVisibleTotal = false;
datos.TiempoRenta = AppResources.NotAvailable;
TiempoTotalRenta = datos;
await Dialog.ShowMessage(AppResources.NotTimeAvailable, AppResources.MessageDialogTitle);
}else if (data.Estado == 2){
datos.EsVisibleTotal = false;
datos.TiempoRenta = AppResources.BusyTime;
TiempoTotalRenta = datos;
await Dialog.ShowMessage(AppResources.BusyTime, AppResources.MessageDialogTitle);
}else if (data.Estado == 3){
// The list page is pushed before the detail page is removed, so the stack is never left without
// this flow's page underneath.
await Navigation.PushAsync(new MyReservations());
RemovePage(typeof(ReservationsDetailPage));
}else if (data.Estado == 4)
{
await Dialog.ShowMessage(AppResources.OverEndDate, AppResources.MessageDialogTitle);
}
}else{
if(service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
{
App.Logout.CheckToken(()=> Reservar(), (int state)=> ErrorToken(state));
}
else if(service.StatusServer.StatusCode.ToString() == "0")
{
Noconexion = true;
}
}
Indicador = false;
}
/// <summary>
/// Same flow as Reservar but for the whole day: only the start date, with its time dropped, is
/// sent.
/// </summary>
async void ReservarDiaCompleto() {
if (Indicador == true)
return;
Indicador = true;
// The time part is dropped, so the comparison below allows today.
DateTime reservebegin = new DateTime(Reservacion.FechaHoraInicio.Year, Reservacion.FechaHoraInicio.Month, Reservacion.FechaHoraInicio.Day);
if (reservebegin < DateTime.Today) {
TiempoTotalRenta = new HorasTotal { EsVisibleTotal = false, TiempoRenta = AppResources.PastDate };
Indicador = false;
await Dialog.ShowMessage(AppResources.PastDate, AppResources.MessageDialogTitle);
return;
}
ReservationsModel reservationtemp = new ReservationsModel();
reservationtemp.AreaCompartidaId = Reservacion.Id;
reservationtemp.Fecha = reservebegin;
HttpHelper<ReservationsModel> service = new HttpHelper<ReservationsModel>();
var JsonResult = await service.PostServiceDataAsync("AreasCompartidas/ReservarAreaCompartidaDiaCompleto/", reservationtemp);
if (service.StatusServer.StatusCode == HttpStatusCode.OK) {
ReservationsModel data = JsonResult;
HorasTotal datos = new HorasTotal();
if (data.Estado == 1) {
datos.EsVisibleTotal = false;
datos.TiempoRenta = AppResources.NotAvailable;
TiempoTotalRenta = datos;
await Dialog.ShowMessage(AppResources.NotTimeAvailable, AppResources.MessageDialogTitle);
}
else if (data.Estado == 2) {
datos.EsVisibleTotal = false;
datos.TiempoRenta = AppResources.BusyTime;
TiempoTotalRenta = datos;
await Dialog.ShowMessage(AppResources.BusyTime, AppResources.MessageDialogTitle);
}
else if (data.Estado == 3) {
await Navigation.PushAsync(new MyReservations());
RemovePage(typeof(ReservationsDetailPage));
}
} else {
if(service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
{
App.Logout.CheckToken(()=> ReservarDiaCompleto(), (int state)=> ErrorToken(state));
}
else if(service.StatusServer.StatusCode.ToString() == "0")
{
Noconexion = true;
}
}
Indicador = false;
}
/// <summary>
/// Builds the area's weekly opening windows from the server and replaces HorarioDisponible as a
/// whole, which raises the change notification.
/// </summary>
async void ObtenerHorario(){
try{
List<HorariosDisponibles> listaHorariosDisponibles = new List<HorariosDisponibles>();
HttpHelper<List<ReservationsModel>> serviceDisponible = new HttpHelper<List<ReservationsModel>>();
var JsonResultServiceDisponible = await serviceDisponible.GetRestServiceDataAsync($"AreasCompartidas/Horario/{Reservacion.Id}");
if(serviceDisponible.StatusServer.StatusCode == HttpStatusCode.OK)
{
List<ReservationsModel> DataDisponible = JsonResultServiceDisponible;
foreach (ReservationsModel c in DataDisponible)
{
listaHorariosDisponibles.Add(new HorariosDisponibles
{
HoraInicioDisponible = new DateTime(1, 1, 1, c.HoraInicio.Hours, c.HoraInicio.Minutes, c.HoraInicio.Seconds),
HoraFinDisponible = new DateTime(1, 1, 1, c.HoraFin.Hours, c.HoraFin.Minutes, c.HoraFin.Seconds),
Dia = diasSemana[int.Parse(c.Dia)],
EsVisibleHorario = true
});
}
}
// Fixed height for the schedule list, whatever the number of windows.
AlturaHorario = (95);
HorarioDisponible.Clear();
HorarioDisponible = listaHorariosDisponibles;
}    catch (Exception ex)
{
}
}
/// <summary>
/// Loads the booked slots for the start date and, when the range spans several dates, adds those of
/// each later date through VerificarReservacionesFin.
/// </summary>
async void VerificarReservaciones(){
try{
ReservationsModel model = new ReservationsModel();
model.Id = Reservacion.Id;
model.Fecha = Reservacion.FechaHoraInicio;
HttpHelper<ReservationsModel> service = new HttpHelper<ReservationsModel>();
// The raw JSON is returned and deserialized here rather than by the helper.
string JsonResult = await service.PostServiceReturnJsonAsync("AreasCompartidas/HorariosApartados/", model);
if (service.StatusServer.StatusCode == HttpStatusCode.OK)
{
if (JsonResult != null)
{
var HorariosOcupadosData = JsonConvert.DeserializeObject<List<ReservationsModel>>(JsonResult);
if (HorariosOcupadosData != null){
// Start and end already differ in time on the same day, so this branch also runs for single-day
// ranges; VerificarReservacionesFin then adds nothing.
if (Reservacion.FechaHoraInicio != Reservacion.FechaHoraFin){
List<ReservationsModel> lista = await VerificarReservacionesFin();
if (lista != null) HorariosOcupadosData.AddRange(lista);
}
// Height of the booked list grows with rows: 1 row gives 50, 2 give 100, and 0 or 3 or more give
// 125.
if(HorariosOcupadosData.Count == 1)Altura = 50;
else if(HorariosOcupadosData.Count == 2) Altura = 100;
else Altura = 125;
HorariosOcupados = HorariosOcupadosData;
if (HorariosOcupados.Count == 0)
EsVisible = false;
else
EsVisible = true;
}
else {
EsVisible = false;
}
}
}else if(service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
{
App.Logout.CheckToken(()=> VerificarReservaciones(), (int state)=> ErrorToken(state));
}
}
catch(Exception ex) {}
}
/// <summary>
/// Walks each date after the start date through the end date, one request per date: a start on the
/// 10th and an end on the 12th queries the 11th and the 12th. Dates whose request does not return
/// OK are skipped.
/// </summary>
async Task<List<ReservationsModel>> VerificarReservacionesFin(){
DateTime diaSiguiente = Reservacion.FechaHoraInicio.AddDays(1);
// Rebuilt from the date parts so the loop compares midnight to midnight.
DateTime fechaIncrementadaRevisar = new DateTime(diaSiguiente.Year, diaSiguiente.Month, diaSiguiente.Day);
DateTime fechaFinRevisar = new DateTime(Reservacion.FechaHoraFin.Year, Reservacion.FechaHoraFin.Month, Reservacion.FechaHoraFin.Day);
List<ReservationsModel> listaReservados= new List<ReservationsModel>();
while (fechaIncrementadaRevisar <= fechaFinRevisar){
ReservationsModel reservacionFechaInicio = new ReservationsModel();
reservacionFechaInicio.Id = Reservacion.Id;
reservacionFechaInicio.Fecha = fechaIncrementadaRevisar;
HttpHelper<ReservationsModel> service = new HttpHelper<ReservationsModel>();
string JsonResult = await service.PostServiceReturnJsonAsync("AreasCompartidas/HorariosApartados/", reservacionFechaInicio);
if ( service.StatusServer.StatusCode == HttpStatusCode.OK) {
var HorariosOcupadosData = JsonConvert.DeserializeObject<List<ReservationsModel>>(JsonResult);
listaReservados.AddRange(HorariosOcupadosData);
}
fechaIncrementadaRevisar = fechaIncrementadaRevisar.AddDays(1);
}
return listaReservados;
}
/// <summary>
/// Error callback for CheckToken; state 1 is shown as no connection, other states change nothing.
/// </summary>
public void ErrorToken(int state) {
if (state == 1) {
Noconexion = true;
}
}
/// <summary>
/// Removes the first page on the main navigation stack whose exact type matches.
/// </summary>
public void RemovePage(Type Page){
int count =  Application.Current.MainPage.Navigation.NavigationStack.Count;
INavigation navigation =  Application.Current.MainPage.Navigation;
if (count > 0){
for (int i = 0; i < count; i++){
if (navigation.NavigationStack[i].GetType() == Page){
navigation.RemovePage(navigation.NavigationStack[i]);
// Stops after one removal, since removing shifts the indexes and count would no longer match the
// stack.
break;
}
}
}
}
}
}
