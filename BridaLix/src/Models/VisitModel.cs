/*
 * Holds one visit's data and turns its numeric codes into display text. GenerateGuardFields,
 * GenerateScheduleFields and GenerateFutureVisitFields each read stored values (TipoRegistro,
 * TipoVisita, EntradaSalida, TipoInvitacion, remaining counts and dates). They write the same
 * shared fields: Subject1–3, Content1–3, RegistroTipo, VisitaTipo, the footer colours and the date
 * flags. The last method called decides what those fields hold, and each should run after its
 * source properties are filled. A code that a method does not match leaves the earlier values in
 * place.
 */
using SQLite;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BridaLix.Models
{
    public class VisitModel
    {
        public long Id { get; set; }
        public long VisitasProgramadasId { get; set; }
        public string Name { get; set; }
        public string Placas { get; set; }
        public string Description { get; set; }
        public string Empresa { get; set; }
        public string Vehiculo { get; set; }
        public string Color { get; set; }
        public bool Favorito { get; set; }
        public string CodigoQR { get; set; }
        public DateTime Fecha { get; set; }
        public TimeSpan HoraInicio { get; set; }
        public bool VisibleQR { get; set; }
        public bool VisibleLinkAcceso { get; set; }
        public string Calle { get; set; }
        public string Direccion { get; set; }
        public string ApellidosFamilia { get; set; }
        public long FamiliaId { get; set; }
        public long? ResidenteId { get; set; }
        public bool FamiliaMorosa { get; set; }
        public bool UsoEntrada { get; set; }
        public bool UsoSalida { get; set; }
        public DateTime FechaEntrada { get; set; }
        public DateTime FechaSalida { get; set; }
        public DateTime FechaCaducidad { get; set; }
        public string RFID { get; set; }
        public string ImagenIdentificacion { get; set; }
        public string ImagenPlacas { get; set; }
        public int NumeroUsosQR { get; set; }
        public int EntradasRestantes { get; set; }
        public int SalidasRestantes { get; set; }
        public int NumeroMaximoUsos { get; set; }
        public bool MostrarAgregarFavorito { get; set; }
        public bool MostrarBorrar { get; set; }
        public int TipoRegistro { get; set; }
        public string RutaQr { get; set; }
        public int TipoIdentificacion { get; set; }
        public int TipoVisita { get; set; }
        public string Identificacion { get; set; }
        public int EntradaSalida { get; set; }
        public int EstadoCancelar { get; set; }
        public ErrorModel Error { get; set; }
        public string RegistroTipo { get; set; }
        public string VisitaTipo { get; set; }
        public string Foto { get; set; }
        public List<HorarioVisitaModel> HorarioVisita { get; set; }
        /// <summary>
        /// These are generic heading/value pairs. The Generate methods put a heading or a
        /// LineAwesomeFont value in each SubjectN and the matching value in ContentN, so one layout
        /// can show any kind of visit.
        /// </summary>
        public string Subject1 { get; set; }
        public string Subject2 { get; set; }
        public string Subject3 { get; set; }
        public string Content1 { get; set; }
        public string Content2 { get; set; }
        public string Content3 { get; set; }
        public string FooterColor { get; set; }
        public string FooterTextColor { get; set; }
        public bool ShowDateOut { get; set; }
        public bool ShowDateIn { get; set; }
        public string TokenHash { get; set; }
        public bool Cancelado { get; set; }
        public int TipoInvitacion { get; set; }

        /// <summary>
        /// Sets the labels from TipoRegistro, then VisitaTipo from TipoVisita, then the entry and
        /// exit date flags from EntradaSalida and FechaEntrada.
        /// </summary>
        public void GenerateGuardFields()
        {
            // A TipoRegistro outside 1–5 matches no case, so RegistroTipo, Subject1/2 and
            // Content1/2 keep whatever they held before.
            switch (TipoRegistro)
            {
                case 1:
                    RegistroTipo = "Vehicular manual";
                    Subject1 = "Visitante";
                    Subject2 = "Familia";
                    // Example: with TipoVisita 5, Empresa "X" and Name "Y", Content1 is "X, Y";
                    // any other TipoVisita gives just "Y".
                    Content1 = TipoVisita != 5 ? Name : Empresa + ", " + Name;
                    Content2 = ApellidosFamilia;
                    break;
                case 2:
                    RegistroTipo = "Vehicular con foto";
                    Subject1 = "Residente";
                    Subject2 = "Descripción";
                    Content1 = ApellidosFamilia;
                    Content2 = Description;
                    break;
                case 3:
                    RegistroTipo = "Vehicular con Qr";
                    Subject1 = "Visitante";
                    Subject2 = "Familia";
                    Content1 = Name;
                    Content2 = ApellidosFamilia;
                    break;
                case 4:
                    RegistroTipo = "Peatonal";
                    Subject1 = "Visitante";
                    Subject2 = "Familia";
                    Content1 = Name;
                    Content2 = ApellidosFamilia;
                    break;
                case 5:
                    RegistroTipo = "Proveedor";
                    Subject1 = "Visitante";
                    Subject2 = "Direccion";
                    // Here the company goes in parentheses after the name, as "Y (X)".
                    Content1 = Name + " (" + Empresa + ")";
                    Content2 = Direccion;
                    break;

            }

            // TipoVisita 5, and any value outside 0–4, falls to default, so VisitaTipo keeps its
            // previous value.
            switch (TipoVisita)
            {
                case 0:
                    VisitaTipo = "Normal";
                    break;
                case 1:
                    VisitaTipo = "Empleado";
                    break;
                case 2:
                    VisitaTipo = "Transporte";
                    break;
                case 3:
                    VisitaTipo = "Comida";
                    break;
                case 4:
                    VisitaTipo = "Paqueteria";
                    break;
                default:
                    break;

            }

            // EntradaSalida 1 shows only the entry date. Any other value shows the exit date, and
            // shows the entry date only if one was recorded.
            if (EntradaSalida == 1)
            {
                ShowDateIn = true;
                ShowDateOut = false;
            }
            else
            {
                ShowDateOut = true;
                // A year above 1990 counts as a recorded entry; an unset DateTime (year 1) hides
                // the entry date.
                if (FechaEntrada.Year > 1990)
                {
                    ShowDateIn = true;
                }
                else
                {
                    ShowDateIn = false;
                }
            }


        }
        /// <summary>
        /// Sets fixed headings and the footer colours, then chooses Content1 and VisitaTipo by
        /// TipoVisita. RegistroTipo is always "Vehicular manual", whatever TipoRegistro holds.
        /// </summary>
        public void GenerateScheduleFields()
        {
            RegistroTipo = "Vehicular manual";
            Subject1 = "Visitante";
            Subject2 = "Residente";
            Subject3 = "Direccion";

            Content2 = ApellidosFamilia;
            Content3 = Direccion;

            // The footer turns grey when no entries and no exits remain, or when FechaCaducidad is
            // earlier than local DateTime.Now. For example, EntradasRestantes 0, SalidasRestantes
            // 2 and a future FechaCaducidad keep the blue footer.
            if((EntradasRestantes == 0 && SalidasRestantes == 0) || FechaCaducidad < DateTime.Now)
            {
                FooterColor = "#e3e4e8";
                FooterTextColor = "#666c6e";
            }else
            {
                FooterColor = "#3b9dc1";
                FooterTextColor = "#fafafa";
            }

            // TipoVisita 0, 3 or above 5 matches no case and leaves Content1 and VisitaTipo
            // unchanged. Only case 4 uses Empresa instead of Name.
            switch (TipoVisita)
            {
                case 1:
                    Content1 = Name;
                    VisitaTipo = "Visita programada";
                    break;
                case 2:
                    Content1 = Name;
                    VisitaTipo = "Uber/Didi";
                    break;
                case 4:
                    Content1 = Empresa;
                    VisitaTipo = "Proveedor";
                    break;
                case 5:
                    Content1 = Name;
                    VisitaTipo = "Recurrente";
                    break;

            }

        }

        /// <summary>
        /// Subject1 and Subject2 get LineAwesomeFont values, Content2 gets the visit kind and
        /// Content3 gets how access is given.
        /// </summary>
        public void GenerateFutureVisitFields()
        {
            // Set before the switch so every case starts from Name; case 4 then replaces it with
            // Empresa.
            Content1 = Name;
            switch (TipoVisita)
            {
                case 1:
                    Content2 = "Visita normal ,";
                    Subject1 = LineAwesomeFont.User;
                    // TipoInvitacion 0 picks the QR code label; any other value picks the access
                    // link label.
                    if (TipoInvitacion == 0)
                    {
                        Subject2 = LineAwesomeFont.Qrcode;
                        Content3 = "Código Qr";
                    }
                    else
                    {
                        Subject2 = LineAwesomeFont.Link;
                        Content3 = "Link de acceso";
                    }                    
                    break;
                case 5:
                    Content2 = "Visita recurrente ,";
                    Subject1 = LineAwesomeFont.User;
                    if (TipoInvitacion == 0)
                    {
                        Subject2 = LineAwesomeFont.Qrcode;
                        Content3 = "Código Qr";
                    }
                    else
                    {
                        Subject2 = LineAwesomeFont.Link;
                        Content3 = "Link de acceso";
                    }
                    break;
                // Cases 2 and 4 clear Subject2 but leave Content3 as it was, so text from an
                // earlier call can remain.
                case 2:
                    Subject1 = LineAwesomeFont.Car;
                    Content2 = "Uber/Didi";
                    Subject2 = "";
                    break;
                case 4:
                    Subject1 = LineAwesomeFont.Truck;
                    Content1 = Empresa;
                    Content2 = "Proveedor";
                    Subject2 = "";
                    break;

            }
        }
    }
}
