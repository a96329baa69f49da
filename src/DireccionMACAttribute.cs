using System;

namespace PelveBex
{
    /// <summary>
    /// La propiedad (texto) es una dirección MAC.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DireccionMACAttribute : Attribute
    {
    }
}
