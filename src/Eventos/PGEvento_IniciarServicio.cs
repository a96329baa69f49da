namespace PelveBex.Eventos
{
    /// <summary>
    /// Petición al servidor para iniciar un servicio (queda marcado como activo en la BD).
    /// </summary>
    public class PGEvento_IniciarServicio : PGEvento
    {
        #region Propiedades

        /// <summary>
        /// Identificador del servicio.
        /// </summary>
        public int IDServicio { get; set; }

        #endregion Propiedades
    }
}
