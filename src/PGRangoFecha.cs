using System;

namespace PelveBex
{
    /// <summary>
    /// Rango de fechas con extremos opcionales.
    /// </summary>
    [Serializable]
    public struct PGRangoFecha
    {
        /// <summary>
        /// Fecha inicial (null: sin límite).
        /// </summary>
        public DateTime? Desde { get; set; }

        /// <summary>
        /// Fecha final (null: sin límite).
        /// </summary>
        public DateTime? Hasta { get; set; }

        public PGRangoFecha(DateTime desde, DateTime hasta)
        {
            Desde = desde;
            Hasta = hasta;
        }

        /// <summary>
        /// Cierto si no tiene ningún extremo.
        /// </summary>
        public bool EsNulo
        {
            get { return !Desde.HasValue && !Hasta.HasValue; }
        }

        public override string ToString()
        {
            return (Desde.HasValue ? Desde.Value.ToString() : "") + " - " + (Hasta.HasValue ? Hasta.Value.ToString() : "");
        }
    }
}
