namespace PelveBex.Eventos
{
    /// <summary>
    /// Evento periódico que el servidor envía cada segundo.
    /// </summary>
    public class PGEvento_Timer1s : PGEvento
    {
        #region Propiedades

        /// <summary>
        /// Número de veces que se ha enviado el evento desde el arranque.
        /// </summary>
        public ulong Iteracion { get; set; }

        #endregion Propiedades
    }
}
