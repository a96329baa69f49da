using System.Collections.Generic;
using System.Windows.Forms;

namespace PelveBex
{
    /// <summary>
    /// Ventana que muestra errores de validación en sus controles y errores generales.
    /// </summary>
    public interface PGIGestionErroresVentana
    {
        /// <summary>
        /// Cierto si hay errores mostrados.
        /// </summary>
        bool HayErrores { get; }

        void MostrarErrorEnControl(Control control, string error);

        void MostrarErrorGeneral(string error);

        void MostrarErrorGeneral(List<string> errores);

        void OcultarErrores();
    }
}
