/*
 * Wraps one WinForms ToolTip and keeps a help record, holding a title, text and image, for each
 * control. Text goes to the inner ToolTip as soon as it is set. The title is applied only when a
 * popup opens, because the inner ToolTip has a single ToolTipTitle shared by all controls. Records
 * are created on first use and are dropped only on Dispose.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PelveBex.ToolTip
{
    /// <summary>
    /// Ayuda emergente con título, texto e imagen por control.
    /// </summary>
    public class PGToolTip : Component
    {
        #region Campos

        /// <summary>
        /// Datos de la ayuda de un control.
        /// </summary>
        private class Ayuda
        {
            public string Titulo;
            public string Texto;
            public Image Imagen;
        }

        private readonly System.Windows.Forms.ToolTip _ToolTip = new System.Windows.Forms.ToolTip();
        private readonly Dictionary<Control, Ayuda> _Ayudas = new Dictionary<Control, Ayuda>();

        #endregion

        #region Constructores

        public PGToolTip()
        {
            _ToolTip.Popup += ToolTip_Popup;
        }

        public PGToolTip(IContainer contenedor) : this()
        {
            // A null container is allowed; adding to a container lets it dispose this component.
            if (contenedor != null)
                contenedor.Add(this);
        }

        #endregion

        #region Propiedades y métodos

        /// <summary>
        /// Si es cierto, los saltos de línea del texto se sustituyen por espacios.
        /// </summary>
        public bool EliminarSaltosDeLinea { get; set; }

        /// <summary>
        /// Creates the record on first use, so each control has at most one entry.
        /// </summary>
        private Ayuda DarAyuda(Control control)
        {
            Ayuda ayuda;
            if (!_Ayudas.TryGetValue(control, out ayuda))
            {
                ayuda = new Ayuda();
                _Ayudas.Add(control, ayuda);
            }
            return ayuda;
        }

        private void Actualizar(Control control)
        {
            // A null text becomes empty. With line-break removal, "a\r\nb\nc" becomes "a b c";
            // replacing "\r\n" first gives one space, not two.
            string texto = DarAyuda(control).Texto ?? "";
            if (EliminarSaltosDeLinea)
                texto = texto.Replace("\r\n", " ").Replace('\n', ' ');
            // EliminarSaltosDeLinea is applied only here, so changing it affects only texts set
            // afterwards.
            _ToolTip.SetToolTip(control, texto);
        }

        public void SetTitulo(Control control, string titulo)
        {
            DarAyuda(control).Titulo = titulo;
        }

        public void SetTexto(Control control, string texto)
        {
            DarAyuda(control).Texto = texto;
            Actualizar(control);
        }

        public void SetImagen(Control control, Image imagen)
        {
            DarAyuda(control).Imagen = imagen;
        }

        public void SetToolTip(Control control, string texto)
        {
            SetTexto(control, texto);
        }

        /// <summary>
        /// Title and image are stored before SetTexto pushes the text.
        /// </summary>
        public void SetToolTip(Control control, string texto, string titulo, Image imagen)
        {
            Ayuda ayuda = DarAyuda(control);
            ayuda.Titulo = titulo;
            ayuda.Imagen = imagen;
            SetTexto(control, texto);
        }

        private void ToolTip_Popup(object sender, PopupEventArgs e)
        {
            Ayuda ayuda;
            // Runs before each popup and sets the shared title to this control's title. Controls
            // with no record, or with a null title, get an empty title.
            _ToolTip.ToolTipTitle = e.AssociatedControl != null && _Ayudas.TryGetValue(e.AssociatedControl, out ayuda) ? ayuda.Titulo ?? "" : "";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Frees the inner ToolTip and drops the references to the controls.
                _ToolTip.Dispose();
                _Ayudas.Clear();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
