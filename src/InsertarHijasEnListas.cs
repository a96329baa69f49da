using System;

namespace PelveBex
{
    /// <summary>
    /// En una lista de esta clase se pueden insertar elementos de sus clases hijas.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class InsertarHijasEnListas : Attribute
    {
    }
}
