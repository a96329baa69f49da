using System;

namespace PelveBex
{
    /// <summary>
    /// Indica si el campo debe tener valor (sin el atributo lo son los tipos no anulables).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ObligatorioAttribute : Attribute
    {
        public ObligatorioAttribute(bool esObligatorio)
        {
            EsObligatorio = esObligatorio;
        }

        public bool EsObligatorio { get; private set; }
    }
}
