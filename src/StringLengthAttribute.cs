/*
 * Attribute for properties that carries a maximum text length, set once by the constructor and
 * read-only afterwards.
 */
using System;

namespace PelveBex
{
    /// <summary>
    /// Longitud máxima de un texto.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class StringLengthAttribute : Attribute
    {
        public StringLengthAttribute(int stringLength)
        {
            // No range check: zero or negative lengths are stored as given.
            StringLength = stringLength;
        }

        public int StringLength { get; private set; }
    }
}
