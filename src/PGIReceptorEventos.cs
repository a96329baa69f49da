using System;
using System.Collections.Generic;

namespace PelveBex
{
    /// <summary>
    /// Ventana del cliente que recibe eventos del servidor.
    /// </summary>
    public interface PGIReceptorEventos
    {
        #region Propiedades

        /// <summary>
        /// Clases de evento que recibe (también recibe sus clases hijas).
        /// </summary>
        List<Type> ClasesEventoRecepcion { get; }

        #endregion Propiedades

        #region Métodos

        /// <summary>
        /// Procesa un evento recibido del servidor.
        /// </summary>
        /// <param name="evento">Evento recibido.</param>
        void ProcesarEvento(PGEvento evento);

        #endregion Métodos
    }
}
