namespace PelveBex.Eventos
{
    /// <summary>
    /// Evento periódico que el servidor envía cada minuto.
    /// </summary>
    public class PGEvento_Timer1m : PGEvento
    {
        #region Propiedades

        /// <summary>
        /// Número de veces que se ha enviado el evento desde el arranque.
        /// </summary>
        public ulong Iteracion { get; set; }

        #endregion Propiedades
    }
}
