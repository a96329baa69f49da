using ComponentFactory.Krypton.Toolkit;

namespace PelveBex
{
    public partial class GestorClase
    {
        #region Campos del diseñador

        /// <summary>
        /// Contenedor de los componentes del diseñador (proveedor de errores y tooltip).
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Proveedor de errores de validación de los campos.
        /// </summary>
        private System.Windows.Forms.ErrorProvider _ErrorProvider;

        /// <summary>
        /// Separación entre la cabecera y la tabla de campos.
        /// </summary>
        private KryptonLabel _LSeparacion;

        /// <summary>
        /// Cabecera opcional del formulario.
        /// </summary>
        private KryptonHeader _HCabecera;

        /// <summary>
        /// Botón de la cabecera que pliega y despliega los campos.
        /// </summary>
        private ButtonSpecAny _BPlegar;

        /// <summary>
        /// Tabla principal: una columna por cada tabla de columna de campos.
        /// </summary>
        private PGTableLayoutPanel _TLPanel;

        /// <summary>
        /// Tooltip de las etiquetas de los campos.
        /// </summary>
        private global::PelveBex.ToolTip.PGToolTip _ToolTip;

        #endregion
    }
}
