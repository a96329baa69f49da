using System.Windows.Forms;

namespace PelveBex
{
    /// <summary>
    /// Ventana de servicio con servidor asociado.
    /// </summary>
    public class PGVentanaServicio : PGVentana
    {
        PGServicio _Servicio;

        /// <summary>
        /// Servicio asociado a la ventana.
        /// </summary>
        public PGServicio Servicio
        {
            get { return _Servicio; }
            set { _Servicio = value; }
        }

        /// <summary>
        /// Sobreseer método para actualizar los controles asociados a los datos del servicio.
        /// </summary>
        /// <param name="servicio">Servicio que lanza la petición.</param>
        protected virtual void OnActualizarControles(PGServicio servicio)
        {
        }

        /// <summary>
        /// Contenedor del servidor principal.
        /// </summary>
        public PGIContenedorServidor ContenedorServidor
        {
            get
            {
                // The first open form is assumed to be the server container; when it is not, the
                // result is null.
                return Application.OpenForms[0] as PGIContenedorServidor;
            }
        }

        delegate void Delegate_ActualizarControles(PGServicio servicio);
        /// <summary>
        /// Método para actualizar los controles asociados a los datos del servicio.
        /// </summary>
        /// <param name="servicio">Servicio que lanza la petición.</param>
        public void ActualizarControles(PGServicio servicio)
        {
            if (InvokeRequired)
            {
                // Calls from a service thread are marshalled to the UI thread and block until the
                // override finishes.
                Invoke(new Delegate_ActualizarControles(OnActualizarControles), servicio);
                return;
            }
            OnActualizarControles(servicio);

        }
    }
}
