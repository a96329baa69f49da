using System;

namespace PelveBex
{
    /// <summary>
    /// Indica si el campo muestra su etiqueta.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class MostrarEtiquetaAttribute : Attribute
    {
        public MostrarEtiquetaAttribute(bool mostrarEtiqueta)
        {
            MostrarEtiqueta = mostrarEtiqueta;
        }

        public bool MostrarEtiqueta { get; private set; }
    }
}
