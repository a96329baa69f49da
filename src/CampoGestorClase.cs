/*
 * Edits a nested object with an inner GestorClase placed inside the outer one's table. Until
 * CrearControles runs, the object waits in _ValorInicial. After that, reading Valor goes through
 * LeerDatosDeControles and writing goes through EscribirDatosEnControles on the inner gestor.
 * Changes inside the inner gestor bubble up as OnValorCambiado, and Validar turns the inner
 * gestor's validation errors into this field's Error.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Text;
using System.Xml.Serialization;
using ComponentFactory.Krypton.Toolkit;

namespace PelveBex
{
    public partial class GestorClase
    {
        /// <summary>
        /// Objeto que contiene un dato editado por medio de otro gestor de clase.
        /// </summary>
        public partial class CampoGestorClase
        {
            /// <summary>
            /// The inner gestor gets its OrigenDatos for _TipoBase before Objeto is assigned and
            /// before RegenerarConfiguracionDefecto builds its layout. The object is then set a
            /// second time through Valor, so EscribirDatosEnControles fills the new controls.
            /// Returns pos unchanged.
            /// </summary>
            internal override Point CrearControles(GestorClase contenedor, Point pos)
            {
                _Contenedor = contenedor;

                //Construir etiqueta
                _LEtiqueta = new KryptonLabel();
                _LEtiqueta.Location = new Point(0, 0);
                _LEtiqueta.AutoSize = true;
                if (_MostrarEtiqueta)
                    _LEtiqueta.Text = Etiqueta;
                else
                    _LEtiqueta.Text = "";
                _LEtiqueta.Visible = Visible;
                _LEtiqueta.Dock = DockStyle.Right;
                _LEtiqueta.StateCommon.ShortText.TextH = PaletteRelativeAlign.Far;
                _LEtiqueta.StateCommon.ShortText.TextV = PaletteRelativeAlign.Near;
                _LEtiqueta.Margin = MargenEtiqueta;
                _LEtiqueta.Margin = new Padding(_LEtiqueta.Margin.Left, SeparacionVertical, _LEtiqueta.Margin.Right, SeparacionVertical);

                contenedor.ToolTip.SetTitulo(_LEtiqueta, Etiqueta);
                contenedor.ToolTip.SetTexto(_LEtiqueta, TextoAyuda);

                //Construir el control
                GestorClase gestor = new GestorClase();
                gestor.Location = new Point(0, 0);
                gestor.Dock = DockStyle.Fill;
                gestor.AutoSize = true;
                gestor.Margin = MargenEtiqueta;
                // Only the left margin of MargenEtiqueta is kept. The right margin is 25 when
                // MostrarErrorProvider is set, otherwise 0.
                gestor.Margin = new Padding(gestor.Margin.Left, SeparacionVertical, MostrarErrorProvider ? 25 : 0, SeparacionVertical);
                gestor.Enabled = !SoloLectura;
                // Automatic validation of the inner form is switched off; this field's Validar
                // checks the inner fields through ValidarCampos.
                gestor.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
                gestor.ValorCambiado += new GestorClase.Delegate_ValorCambiado(_GCDatos_ValorCambiado);

                contenedor.ToolTip.SetTitulo(_LEtiqueta, Etiqueta);
                contenedor.ToolTip.SetTexto(_LEtiqueta, TextoAyuda);

                //Añadir todo a la tabla
                if (_MostrarEtiqueta)
                    AnadirControl(_LEtiqueta, gestor, pos.X, pos.Y);
                else
                {
                    // Without a label, the inner gestor spans both columns and is indented by the
                    // label's left margin, its own left margin and 15 more.
                    gestor.Margin = new Padding(_LEtiqueta.Margin.Left + gestor.Margin.Left + 15, gestor.Margin.Top, gestor.Margin.Right, gestor.Margin.Bottom);
                    AnadirControl(gestor, pos.X, pos.Y);
                    contenedor.TLPanel.SetColumnSpan(gestor, 2);
                }

                gestor.OrigenDatos = new GestorClase.OrigenDatos_Objeto(_TipoBase);
                if (_ValorInicial != null)
                    gestor.Objeto = _ValorInicial;
                gestor.ModoVisualizacion = ModoVisualizacionGC.Compacto;
                gestor.RegenerarConfiguracionDefecto();

                _Valor = gestor;

                //Se asigna el valor inicial
                if (_ValorInicial != null)
                    Valor = _ValorInicial;
                // Clearing the pending value leaves the inner gestor as the holder of the object,
                // so the Valor getter reads it from there from now on.
                _ValorInicial = null;

                return pos;
            }

            void _GCDatos_ValorCambiado(object sender, Campo campo, EventArgs e)
            {
                OnValorCambiado();
            }

            [XmlIgnore]
            public override object Valor
            {
                get
                {
                    GestorClase gestor = _Valor as GestorClase;
                    // Before CrearControles, _Valor is null and the pending object is returned as
                    // is.
                    if (gestor == null)
                        return _ValorInicial;

                    // Each read copies control contents into the object first, so the returned
                    // object reflects edits made in the inner controls.
                    gestor.LeerDatosDeControles();
                    return gestor.Objeto;
                }
                set
                {
                    GestorClase gestor = _Valor as GestorClase;
                    if (gestor == null)
                    {
                        _ValorInicial = value;
                        return;
                    }

                    // Assigning replaces the inner object and refreshes the inner controls right
                    // away.
                    gestor.Objeto = value;
                    gestor.EscribirDatosEnControles();
                }
            }

            /// <summary>
            /// Returns the label, so anything that displays the field as text shows its caption.
            /// </summary>
            public override string ToString()
            {
                return Etiqueta;
            }

            internal override void Validar(object sender, CancelEventArgs e)
            {
                if (!Visible) return;

                // The error is cleared first, so a passing validation leaves no stale message.
                Error = "";
                GestorClase gestor = _Valor as GestorClase;
                if (!gestor.ValidarCampos())
                {
                    bool primero = true;
                    string[] errores = gestor.DarErroresValidacion();
                    StringBuilder mensaje = new StringBuilder();
                    // Joins the inner errors with newlines and no trailing separator; errors "A"
                    // and "B" give "A\nB".
                    foreach (string error in errores)
                    {
                        if (!primero)
                            mensaje.Append("\n");
                        mensaje.Append(error);
                        primero = false;
                    }
                    Error = mensaje.ToString();
                    e.Cancel = true;
                    return;
                }

                base.Validar(sender, e);
            }
        }
    }
}
