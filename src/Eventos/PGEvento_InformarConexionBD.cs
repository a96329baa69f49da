namespace PelveBex.Eventos
{
    /// <summary>
    /// Respuesta del servidor con la cadena de conexión a la BD.
    /// </summary>
    public class PGEvento_InformarConexionBD : PGEvento
    {
        #region Propiedades

        /// <summary>
        /// Cadena de conexión a la BD.
        /// </summary>
        public string CadenaConexion { get; set; }

        #endregion Propiedades
    }
}
