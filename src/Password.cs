using System;

namespace PelveBex
{
    /// <summary>
    /// La propiedad (texto) se edita sin mostrar los caracteres.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class Password : Attribute
    {
    }
}
