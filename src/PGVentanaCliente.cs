using System.Windows.Forms;
using PelveBex.Dialogos;
using PelveBex.Utilidades;
using PelveBex.Clases.Areas.PGBuscador;
using PelveBex.Properties;

namespace PelveBex
{
    /// <summary>
    /// Clase basada en PGVentana que registra las ventanas en el contenedor de clientes.
    /// </summary>
    public class PGVentanaCliente : PGVentana
    {
        bool _TieneApartado = true;
        /// <summary>
        /// Contenedor de cliente donde se encuentra la ventana.
        /// </summary>
        public PGIContenedorCliente ContenedorCliente
        {
            get
            {
                // Always returns the static main window, whichever container actually hosts this
                // form; it can be null before the main window is assigned.
                return global::PelveBex.PGFContenedorCliente._VentanaPrincipal;
            }
        }

        /// <summary>
        /// Indica si la ventana tiene apartado. Por defecto es verdadero.
        /// </summary>
        public bool TieneApartado
        {
            get { return _TieneApartado; }
            set { _TieneApartado = value; }
        }

        /// <summary>
        /// Hook called when the logged-in user changes; the base does nothing, so subclasses
        /// override it to reload data tied to the user.
        /// </summary>
        public virtual void OnSesionCambiada(int idUsuarioAntiguo, int idUsuarioNuevo)
        {
        }
    }
}
