using System;

namespace PelveBex
{
    /// <summary>
    /// Valor especial admitido aunque quede fuera de los límites Min y Max.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ValorFueraDeRangoAttribute : Attribute
    {
        public ValorFueraDeRangoAttribute(int valorEspecialFueraRango)
        {
            ValorEspeciaFueraRango = valorEspecialFueraRango;
        }

        public int ValorEspeciaFueraRango { get; private set; }
    }
}
