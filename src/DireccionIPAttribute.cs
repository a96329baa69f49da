using System;

namespace PelveBex
{
    /// <summary>
    /// La propiedad (texto) es una dirección IP, con puerto o nombre de máquina si se permiten.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DireccionIPAttribute : Attribute
    {
        public DireccionIPAttribute()
        {
        }

        public DireccionIPAttribute(bool permitirPuerto, bool permitirNombreMaquina)
        {
            PermitirPuerto = permitirPuerto;
            PermitirNombreMaquina = permitirNombreMaquina;
        }

        public bool PermitirPuerto { get; set; }

        public bool PermitirNombreMaquina { get; set; }
    }
}
