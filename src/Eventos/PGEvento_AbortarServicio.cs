namespace PelveBex.Eventos
{
    /// <summary>
    /// Petición al servidor para abortar el hilo de un servicio.
    /// </summary>
    public class PGEvento_AbortarServicio : PGEvento
    {
        #region Propiedades

        /// <summary>
        /// Identificador del servicio.
        /// </summary>
        public int IDServicio { get; set; }

        #endregion Propiedades
    }
}
