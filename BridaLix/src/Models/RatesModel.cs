/*
 * Describes one rate or plan card: title, subtitle, price, up to four note lines, an icon, a
 * background color string and the flags Principal and CrearCargo.
 */
namespace BridaLix.Models
{
    public class RatesModel
    {
        public int Id { get; set; }
        public string Titulo { get; set; }
        public string Subtitulo { get; set; }
        public double Precio { get; set; }
        public string Nota1 { get; set; }
        public string Nota2 { get; set; }
        public string Nota3 { get; set; }
        public string Nota4 { get; set; }
        public string Icono { get; set; }
        public string BackgroundColor { get; set; }
        public bool Principal { get; set; }
        public bool CrearCargo { get; set; }
    }
}
