using System;

namespace PelveBex
{
    /// <summary>
    /// Valor máximo de un campo numérico.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class MaxAttribute : Attribute
    {
        public MaxAttribute(double maximo)
        {
            Maximo = maximo;
        }

        public double Maximo { get; private set; }
    }
}
