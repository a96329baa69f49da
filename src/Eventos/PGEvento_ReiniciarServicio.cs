namespace PelveBex.Eventos
{
    /// <summary>
    /// Petición al servidor para finalizar y volver a iniciar un servicio.
    /// </summary>
    public class PGEvento_ReiniciarServicio : PGEvento
    {
        #region Propiedades

        /// <summary>
        /// Identificador del servicio.
        /// </summary>
        public int IDServicio { get; set; }

        #endregion Propiedades
    }
}
