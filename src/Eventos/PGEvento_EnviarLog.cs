namespace PelveBex.Eventos
{
    /// <summary>
    /// Contenido del log del servidor.
    /// </summary>
    public class PGEvento_EnviarLog : PGEvento
    {
        #region Propiedades

        /// <summary>
        /// Bytes del fichero de log.
        /// </summary>
        public byte[] Log { get; set; }

        #endregion Propiedades
    }
}
