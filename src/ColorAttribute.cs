using System;

namespace PelveBex
{
    /// <summary>
    /// La propiedad (texto) se edita con un selector de color.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ColorAttribute : Attribute
    {
    }
}
