using System.Collections.Generic;

namespace PelveBex.Eventos
{
    /// <summary>
    /// Estado de todos los servicios del servidor.
    /// </summary>
    public class PGEvento_InformacionServicios : PGEvento
    {
        #region Propiedades

        /// <summary>
        /// Información de cada servicio.
        /// </summary>
        public List<PGInfoServicio> InfoServicios { get; set; } = new List<PGInfoServicio>();

        #endregion Propiedades
    }
}
