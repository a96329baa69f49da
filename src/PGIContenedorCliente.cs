using System;
using System.Collections.Generic;
using PelveBex.Clases.Areas.PGBuscador;
using PelveBex.Clases.Areas.PGSesion;

namespace PelveBex
{
    /// <summary>
    /// Servicios que el contenedor de la aplicación cliente ofrece a sus ventanas.
    /// </summary>
    public interface PGIContenedorCliente
    {
        #region Sesión y configuración

        /// <summary>
        /// Sesión del usuario identificado.
        /// </summary>
        PGSesion Sesion { get; }

        /// <summary>
        /// Configuración general del núcleo leída de la BD.
        /// </summary>
        PGConfiguracionNucleo ConfiguracionNucleo { get; }

        /// <summary>
        /// Vuelve a leer los informes visibles para la sesión.
        /// </summary>
        void ActualizarInformesSesion();

        #endregion

        #region Ventanas

        /// <summary>
        /// Abre en una pestaña la ventana de la entidad indicada (id null: elemento nuevo).
        /// </summary>
        void AbrirVentanaEntidad(Type claseEntidad, int? id);

        /// <summary>
        /// Cierra la ventana abierta de la entidad con ese id, si la hay.
        /// </summary>
        void CerrarVentanaEntidad(Type claseEntidad, int? id);

        /// <summary>
        /// Abre (o trae al frente) el buscador de la entidad indicada.
        /// </summary>
        void AbrirBuscadorEntidad(Type claseEntidad);

        /// <summary>
        /// Ajusta los botones de la barra de herramientas a la ventana activa.
        /// </summary>
        void ActualizarBarraHerramientas();

        /// <summary>
        /// Avisa de que se ha eliminado una entidad, para quitarla de los buscadores abiertos.
        /// </summary>
        void OnEntidadEliminada(Type claseEntidad, int id);

        /// <summary>
        /// Clase de entidad registrada con ese nombre.
        /// </summary>
        Type ClaseDeEntidad(string tipoEntidad);

        #endregion

        #region Progreso

        void ComenzarProgresoAccion(string accion);
        void ActualizarProgresoAccion(int porcentaje);
        void ActualizarProgresoAccion(int porcentaje, string accion);
        void FinalizarProgresoAccion();

        #endregion

        #region Ventanas modales

        int? AbrirEntidadModal(Type claseEntidad, int? id);
        int? CrearEntidadModal(Type claseEntidad);
        int? AbrirEntidadModal(Type claseEntidad, int? id, BD.BDDataContext bd);
        int? AbrirEntidadModalStatic(Type claseEntidad, int? id);
        int? AbrirEntidadModalDesdeArbolZonas(Type claseEntidad, int? id, BD.BDDataContext bd, object listaConfiguracionRecursos);
        int? CrearEntidadModal(Type claseEntidad, BD.BDDataContext bd);
        int? BuscarElementoModal(PGConfigBuscador configuracion);
        List<int> BuscarElementosModal(PGConfigBuscador configuracion);
        int? BuscarEntidadModal(Type claseEntidad);
        List<int> BuscarEntidadesModal(Type claseEntidad);

        #endregion

        #region Servidor y notificaciones

        /// <summary>
        /// Envía un evento al servidor si hay conexión; si no, se descarta.
        /// </summary>
        void EnviarEventoAlServidor(PGEvento evento);

        /// <summary>
        /// Envía un correo de notificación en nombre del usuario de la sesión.
        /// </summary>
        void EnviarEmailNotificacion(string cabecera, string cuerpo);

        #endregion
    }
}
