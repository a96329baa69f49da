using System;

namespace PelveBex
{
    /// <summary>
    /// Valor mínimo de un campo numérico.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class MinAttribute : Attribute
    {
        public MinAttribute(double minimo)
        {
            Minimo = minimo;
        }

        public double Minimo { get; private set; }
    }
}
