using System;

namespace PelveBex
{
    /// <summary>
    /// Formato con que se muestra y normaliza una fecha.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class FormatoFechaAttribute : Attribute
    {
        public FormatoFechaAttribute(PGFormatoFecha formato)
        {
            Formato = formato;
        }

        public PGFormatoFecha Formato { get; private set; }
    }
}
