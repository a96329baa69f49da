namespace PelveBex.Eventos
{
    /// <summary>
    /// Pide al servidor que envíe un evento por TCP a una dirección.
    /// </summary>
    public class PGEvento_EnviarEventoTCP : PGEvento
    {
        #region Propiedades

        /// <summary>
        /// Evento a enviar.
        /// </summary>
        public PGEvento Evento { get; set; }

        /// <summary>
        /// Dirección de destino.
        /// </summary>
        public PGDireccionTCP DireccionTCP { get; set; }

        #endregion Propiedades
    }
}
