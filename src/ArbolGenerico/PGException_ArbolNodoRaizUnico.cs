using System;

namespace PelveBex.ArbolGenerico
{
    /// <summary>
    /// Clase de excepción
    /// </summary>
    public class PGException_ArbolNodoRaizUnico : Exception
    {
        /// <summary>
        /// Constructor por defecto
        /// </summary>
        public PGException_ArbolNodoRaizUnico()
            : base()
        {

        }

        /// <summary>
        /// Constructor por cadena
        /// </summary>
        /// <param name="mensaje">Mensaje a mostrar</param>
        public PGException_ArbolNodoRaizUnico(string mensaje)
            : base(mensaje)
        {

        }
    }
}
