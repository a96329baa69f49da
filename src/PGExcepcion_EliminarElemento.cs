/*
 * Exception subclass whose two constructors only forward to Exception, with or without a message,
 * letting callers catch this case by type.
 */
using System;

namespace PelveBex
{
    public class PGExcepcion_EliminarElemento : Exception
    {
        public PGExcepcion_EliminarElemento()
            : base()
        {
        }

        public PGExcepcion_EliminarElemento(String mensaje)
            : base(mensaje)
        {
        }
    }
}
