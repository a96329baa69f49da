namespace PelveBex.Eventos
{
    /// <summary>
    /// Petición al servidor para finalizar un servicio (queda marcado como no activo en la BD).
    /// </summary>
    public class PGEvento_FinalizarServicio : PGEvento
    {
        #region Propiedades

        /// <summary>
        /// Identificador del servicio.
        /// </summary>
        public int IDServicio { get; set; }

        #endregion Propiedades
    }
}
