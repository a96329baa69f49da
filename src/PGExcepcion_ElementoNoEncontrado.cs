/*
 * Exception subclass that only forwards to Exception, either with no message or with a given one,
 * so callers can catch this case by type.
 */
using System;

namespace PelveBex
{
    public class PGExcepcion_ElementoNoEncontrado : Exception
    {
        public PGExcepcion_ElementoNoEncontrado()
            : base()
        {
        }

        public PGExcepcion_ElementoNoEncontrado(String mensaje)
            : base(mensaje)
        {
        }
    }
}
