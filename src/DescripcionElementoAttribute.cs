using System;

namespace PelveBex
{
    /// <summary>
    /// Nombre y descripción de los elementos de una lista.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DescripcionElementoAttribute : Attribute
    {
        public DescripcionElementoAttribute(string nombre, string descripcion)
        {
            Nombre = nombre;
            Descripcion = descripcion;
        }

        public string Nombre { get; private set; }

        public string Descripcion { get; private set; }
    }
}
