namespace PelveBex.Eventos
{
    /// <summary>
    /// Evento periódico que el servidor envía cada 10 segundos.
    /// </summary>
    public class PGEvento_Timer10s : PGEvento
    {
        #region Propiedades

        /// <summary>
        /// Número de veces que se ha enviado el evento desde el arranque.
        /// </summary>
        public ulong Iteracion { get; set; }

        #endregion Propiedades
    }
}
