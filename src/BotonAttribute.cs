using System;

namespace PelveBex
{
    /// <summary>
    /// La propiedad se edita con un botón (una lista: abre su editor).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class BotonAttribute : Attribute
    {
    }
}
