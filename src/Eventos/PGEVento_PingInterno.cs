namespace PelveBex.Eventos
{
    /// <summary>
    /// Aviso periódico de que un servicio sigue vivo (cada 10 segundos mientras está activo).
    /// </summary>
    public class PGEVento_PingInterno : PGEvento
    {
        #region Propiedades

        /// <summary>
        /// Identificador del servicio.
        /// </summary>
        public int IDServicio { get; set; }

        /// <summary>
        /// Nombre del servicio.
        /// </summary>
        public string Servicio { get; set; }

        #endregion Propiedades
    }
}
