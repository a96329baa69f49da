using System.Collections.Generic;

namespace PelveBex
{
    /// <summary>
    /// Contenedor de servicios del servidor (la ventana principal de PAServidor).
    /// Los servicios y sus ventanas lo usan para enviar eventos, informar de sus cambios de
    /// estado y leer la configuración del núcleo y la licencia.
    /// </summary>
    public interface PGIContenedorServidor
    {
        #region Propiedades

        /// <summary>
        /// Configuración del núcleo leída de la base de datos al arrancar.
        /// </summary>
        PGConfiguracionNucleo ConfiguracionNucleo { get; }

        /// <summary>
        /// Licencia leída por el servidor (null si no se ha podido leer).
        /// </summary>
        PGLicencia Licencia { get; }

        /// <summary>
        /// Servicios cargados en el contenedor.
        /// </summary>
        List<PGServicio> Servicios { get; }

        #endregion Propiedades

        #region Métodos

        /// <summary>
        /// Envía un evento por TCP a la dirección indicada.
        /// </summary>
        /// <param name="servicioOrigen">Servicio que envía el evento (null si no es un servicio).</param>
        /// <param name="direccion">Dirección de destino.</param>
        /// <param name="evento">Evento a enviar.</param>
        void EnviarEventoTCP(PGServicio servicioOrigen, PGDireccionTCP direccion, PGEvento evento);

        /// <summary>
        /// Envía un evento dentro del servidor a todos los servicios que lo reciben.
        /// </summary>
        /// <param name="servicioOrigen">Servicio que envía el evento (null si no es un servicio).</param>
        /// <param name="evento">Evento a enviar.</param>
        void EnviarEvento(PGServicio servicioOrigen, PGEvento evento);

        /// <summary>
        /// Aviso de que un servicio ha cambiado de estado.
        /// </summary>
        /// <param name="servicio">Servicio que ha cambiado.</param>
        void OnCambioEstadoServicio(PGServicio servicio);

        #endregion Métodos
    }
}
