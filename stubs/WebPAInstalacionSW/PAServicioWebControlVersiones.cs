// Sustituto del proxy SOAP (referencia web WebPAInstalacionSW) del servidor de versiones del
// fabricante, PAServicioWebControlVersiones.asmx, que registra instalaciones por MAC, recibe sus
// avisos de estado y ordena descargar e instalar versiones nuevas.
// Este sustituto no contacta con ningún servidor: la instalación no está registrada, no hay
// actualización que forzar ni versión disponible, no entrega ficheros y descarta los avisos.
using System;
using System.ComponentModel;

namespace PelveBex.WebPAInstalacionSW
{
    /// <summary>
    /// Estados que una instalación notifica al servidor de versiones.
    /// </summary>
    public enum TTipoEstado
    {
        Arranque,
        Cierre,
        Reinicio,
        Error,
        Descarga_Version,
        Version_Descargada,
        Instalación_Cliente,
        Cliente_Instalado,
        Instalación_Servidor,
        Servidor_Instalado,
        Actualización_BD,
        BD_Actualizada
    }

    /// <summary>
    /// Delegado del fin de CombrobarForzarActualizacionAsync.
    /// </summary>
    public delegate void CombrobarForzarActualizacionCompletedEventHandler(object sender, CombrobarForzarActualizacionCompletedEventArgs e);

    /// <summary>
    /// Delegado del fin de UltimaVersionDisponibleAsync.
    /// </summary>
    public delegate void UltimaVersionDisponibleCompletedEventHandler(object sender, UltimaVersionDisponibleCompletedEventArgs e);

    /// <summary>
    /// Resultado de CombrobarForzarActualizacionAsync.
    /// </summary>
    public class CombrobarForzarActualizacionCompletedEventArgs : AsyncCompletedEventArgs
    {
        readonly bool _Resultado;

        internal CombrobarForzarActualizacionCompletedEventArgs(bool resultado, Exception error, bool cancelado, object estadoUsuario)
            : base(error, cancelado, estadoUsuario)
        {
            _Resultado = resultado;
        }

        /// <summary>
        /// Indica si hay que forzar la actualización.
        /// </summary>
        public bool Result { get { RaiseExceptionIfNecessary(); return _Resultado; } }
    }

    /// <summary>
    /// Resultado de UltimaVersionDisponibleAsync.
    /// </summary>
    public class UltimaVersionDisponibleCompletedEventArgs : AsyncCompletedEventArgs
    {
        readonly string _Resultado;

        internal UltimaVersionDisponibleCompletedEventArgs(string resultado, Exception error, bool cancelado, object estadoUsuario)
            : base(error, cancelado, estadoUsuario)
        {
            _Resultado = resultado;
        }

        /// <summary>
        /// Última versión disponible (null si no hay ninguna).
        /// </summary>
        public string Result { get { RaiseExceptionIfNecessary(); return _Resultado; } }
    }

    /// <summary>
    /// Proxy del servicio web de control de versiones (sustituto que no contacta con nada).
    /// </summary>
    public class PAServicioWebControlVersiones : IDisposable
    {
        /// <summary>
        /// Dirección del servicio web. Se guarda, pero no se usa.
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// Fin de CombrobarForzarActualizacionAsync.
        /// </summary>
        public event CombrobarForzarActualizacionCompletedEventHandler CombrobarForzarActualizacionCompleted;

        /// <summary>
        /// Fin de UltimaVersionDisponibleAsync.
        /// </summary>
        public event UltimaVersionDisponibleCompletedEventHandler UltimaVersionDisponibleCompleted;

        /// <summary>
        /// Indica si hay que forzar la actualización de la instalación: avisa enseguida con false.
        /// </summary>
        public void CombrobarForzarActualizacionAsync(string mac, object userState)
        {
            CombrobarForzarActualizacionCompleted?.Invoke(this, new CombrobarForzarActualizacionCompletedEventArgs(false, null, false, userState));
        }

        /// <summary>
        /// Indica si la instalación (por su MAC) está registrada. Siempre false.
        /// </summary>
        public bool InstalacionRegistrada(string mac)
        {
            return false;
        }

        /// <summary>
        /// Última versión disponible para la instalación. Siempre null (ninguna).
        /// </summary>
        public string UltimaVersionDisponible(string mac)
        {
            return null;
        }

        /// <summary>
        /// Versión asíncrona de UltimaVersionDisponible: avisa enseguida con null.
        /// </summary>
        public void UltimaVersionDisponibleAsync(string mac, object userState)
        {
            UltimaVersionDisponibleCompleted?.Invoke(this, new UltimaVersionDisponibleCompletedEventArgs(null, null, false, userState));
        }

        /// <summary>
        /// Notifica un estado de la instalación. Se descarta.
        /// </summary>
        public void NotificarEstado(string mac, TTipoEstado estado, string observaciones)
        {
        }

        /// <summary>
        /// Versión asíncrona de NotificarEstado. Se descarta.
        /// </summary>
        public void NotificarEstadoAsync(string mac, TTipoEstado estado, string observaciones, object userState)
        {
        }

        /// <summary>
        /// Fichero zip de una versión. Siempre null (no hay fichero).
        /// </summary>
        public byte[] ObtenerFicheroVersion(string version)
        {
            return null;
        }

        /// <summary>
        /// No hay recursos que liberar.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
