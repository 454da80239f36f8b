using BridaLix.Models;
using System;

namespace BridaLix
{
    /// <summary>
    /// Home screen figures. Saldo and SaldoFormato, Estado and StringEstado, Convenio and
    /// StringConvenio each hold one value twice, raw and as display text. Nothing here keeps each
    /// pair in step, so set both together.
    /// </summary>
    public class Home
    {
        /// <summary>
        /// Aperturas totales
        /// <summary>
        public long Aperturas { get; set; }

        /// <summary>
        /// Aperturas exitosas en el mes en curso
        /// <summary>
        public long AperturasMes { get; set; }

        /// <summary>
        /// Saldo actual
        /// <summary>
        public double Saldo { get; set; }

        /// <summary>
        /// Saldo formato
        /// <summary>
        public string SaldoFormato { get; set; }

        /// <summary>
        /// Password del teclado
        /// <summary>
        public string PasswordTeclado { get; set; }

        /// <summary>
        /// Estado
        /// <summary>
        public bool Estado { get; set; }

        /// <summary>
        /// Convenio
        /// <summary>
        public bool Convenio { get; set; }

        /// <summary>
        /// Porcentaje del circulo
        /// <summary>
        public double PorcentajeCircle { get; set; }

        /// <summary>
        /// Fecha Corte
        /// <summary>
        public DateTime FechaCorte { get; set; }

        /// <summary>
        /// Estado texto
        /// <summary>
        public string StringEstado { get; set; }

        /// <summary>
        /// Convenio texto
        /// <summary>
        public string StringConvenio { get; set; }

        /// <summary>
        /// Error
        /// <summary>
        public BridaLix.Models.ErrorModel Error { get; set; }
    }
}
