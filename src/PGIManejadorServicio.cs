namespace PelveBex
{
    /// <summary>
    /// Operaciones con las que el contenedor del servidor gobierna un servicio.
    /// </summary>
    public interface PGIManejadorServicio
    {
        #region Métodos

        /// <summary>
        /// Inicia el servicio en su propio hilo.
        /// </summary>
        void Iniciar();

        /// <summary>
        /// Pide al servicio que termine cuando acabe los eventos pendientes.
        /// </summary>
        void Finalizar();

        /// <summary>
        /// Encola un evento para que el servicio lo procese.
        /// </summary>
        /// <param name="evento">Evento a procesar.</param>
        void ProcesarEvento(PGEvento evento);

        /// <summary>
        /// Detiene el hilo del servicio de inmediato.
        /// </summary>
        void Abortar();

        #endregion Métodos
    }
}
