/*
 * A true/false field of GestorClase that shows a Krypton check box, optionally with a label, and
 * moves its state to and from a named property of the edited object. Until CrearControles builds
 * the box, Valor, ValorInicial and TextoCheck only store values in _ValorInicial and _TextoCheck.
 * Once _Valor holds the box, they read and write its Checked and Text directly. CrearControles
 * copies the stored value into the box after registering it. The box's CheckedChanged and
 * Validated events lead back to OnValorCambiado and ActualizaDato, and AsignarValor pushes the
 * current state to the object's property.
 */
using ComponentFactory.Krypton.Toolkit;
using PelveBex.Properties;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace PelveBex
{
    public partial class GestorClase
    {
        public class CampoCheck : Campo
        {
            /// <summary>
            /// Caption shown next to the box itself, separate from the label text Etiqueta; it
            /// stays empty unless set by the five-argument constructor or by TextoCheck.
            /// </summary>
            private string _TextoCheck = "";

            public CampoCheck(Campo c) : base(c)
            {
            }

            public CampoCheck()
            {
            }

            /// <summary>
            /// Sets the shared Campo properties only, so the check caption stays empty.
            /// </summary>
            public CampoCheck(string rotulo, string propiedad, string textoAyuda, bool enOrigenDatos)
            {
                Etiqueta = rotulo;
                Nombre = propiedad;
                TextoAyuda = textoAyuda;
                EnOrigenDatos = enOrigenDatos;
            }

            public CampoCheck(string rotulo, string propiedad, string textoAyuda, bool enOrigenDatos, string textoCheck) : this(rotulo, propiedad, textoAyuda, enOrigenDatos)
            {
                _TextoCheck = textoCheck;
            }

            /// <summary>
            /// <para>Si el control ya está creado, Es el valor que tiene el control de la interfaz.</para>
            /// <para>Si el control estaba NO creado, Es el valor que se usará para establecer ese Valor</para>
            /// <para>Si se quiere obtener el valor directo del control antes de la creación, usar ValorInicial</para>
            /// </summary>
            [XmlIgnore()]
            public override object Valor
            {
                get
                {
                    // Before creation this returns whatever was stored, which may be null or
                    // something other than a bool; after creation it is always the boxed Checked
                    // state.
                    return _Valor == null ? _ValorInicial : ((KryptonCheckBox)_Valor).Checked;
                }
                set
                {
                    // With no control yet the value is kept as given, so any type is accepted here
                    // and only interpreted once CrearControles assigns it.
                    if (_Valor == null)
                    {
                        _ValorInicial = value;
                        return;
                    }
                    // On a live box, anything that is not a bool, null included, unchecks it.
                    if (value != null && value is bool)
                    {
                        ((KryptonCheckBox)_Valor).Checked = (bool)value;
                    }
                    else
                    {
                        ((KryptonCheckBox)_Valor).Checked = false;
                    }
                }
            }
            /// <summary>
            /// Si no está definido, el ValorInicial será no nulo (false)
            /// </summary>
            public bool ValorInicial
            {
                get
                {
                    // Reads through Valor, so after creation this gives the box's current state
                    // rather than the stored start value; a stored null gives false.
                    return Valor == null ? false : (bool)Valor;
                }
                set
                {
                    Valor = value;
                }
            }

            [Localizable(true),
            DefaultValue("")]
            public string TextoCheck
            {
                get
                {
                    return _TextoCheck;
                }
                set
                {
                    _TextoCheck = value;
                    // Also updates the live box, so the caption can change after creation.
                    if (_Valor != null)
                    {
                        ((KryptonCheckBox)_Valor).Text = _TextoCheck;
                    }
                }
            }

            [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1642:ConstructorSummaryDocumentationMustBeginWithStandardText", Justification = "Reviewed. Suppression is OK here.")]
            internal override Point CrearControles(GestorClase contenedor, Point pos)
            {
                _Contenedor = contenedor;
                _LEtiqueta = new KryptonLabel();
                _LEtiqueta.Location = new Point(0, 0);
                _LEtiqueta.AutoSize = true;
                // With the label hidden, the label control is still created with empty text,
                // because its margins feed the box's indent further down.
                if (_MostrarEtiqueta)
                {
                    _LEtiqueta.Text = Etiqueta;
                }
                else
                {
                    _LEtiqueta.Text = "";
                }
                _LEtiqueta.Visible = Visible;
                _LEtiqueta.Dock = DockStyle.Right;
                _LEtiqueta.StateCommon.ShortText.TextH = PaletteRelativeAlign.Near;
                _LEtiqueta.StateCommon.ShortText.TextV = PaletteRelativeAlign.Center;
                _LEtiqueta.Margin = MargenEtiqueta;
                var box = new KryptonCheckBox();
                box.Text = _TextoCheck;
                box.Location = new Point(0, 0);
                box.Enabled = !SoloLectura;
                box.Visible = Visible;
                box.Dock = DockStyle.Left;
                box.Margin = MargenControl;

                // The label tooltip is always registered; the box gets its own tooltip only when
                // the label is hidden, and it uses the check caption as title.
                contenedor.ToolTip.SetTitulo(_LEtiqueta, Etiqueta);
                contenedor.ToolTip.SetTexto(_LEtiqueta, TextoAyuda);
                if (!_MostrarEtiqueta)
                {
                    contenedor.ToolTip.SetTitulo(box, _TextoCheck);
                    contenedor.ToolTip.SetTexto(box, TextoAyuda);
                }

                //Si se quita la etiqueta, se desplaza el check un espacio a la derecha para no perder la visual de que es un control
                box.Margin = new Padding(box.Margin.Left, SeparacionVertical, MostrarErrorProvider ? 25 : 0, SeparacionVertical);
                // Both controls take SeparacionVertical above and below; the box above keeps a
                // right margin of 25 when MostrarErrorProvider is set and 0 otherwise.
                _LEtiqueta.Margin = new Padding(_LEtiqueta.Margin.Left, SeparacionVertical, _LEtiqueta.Margin.Right, SeparacionVertical);

                // Validated runs ActualizaDato, and every Checked change raises OnValorCambiado,
                // including the change made when the start value is applied below.
                box.Validated += ActualizaDato;
                box.CheckedChanged += new EventHandler(box_CheckedChanged);
                // This must be set before the start value is applied at the end, because the Valor
                // setter only writes to the box once _Valor is not null.
                _Valor = box;

                if (_MostrarEtiqueta)
                {
                    AnadirControl(_LEtiqueta, box, pos.X, pos.Y);
                }
                else
                {
                    // With no label, the box is indented by the label's left margin plus its own
                    // plus 15, then placed alone and spread over both columns of the panel row.
                    box.Margin = new Padding(_LEtiqueta.Margin.Left + box.Margin.Left + 15, // no tengo ni idea de donde sale este 15...
                                                box.Margin.Top,
                                                box.Margin.Right,
                                                box.Margin.Bottom);
                    AnadirControl(box, pos.X, pos.Y);
                    contenedor.TLPanel.SetColumnSpan(box, 2);
                }

                //Establecer el valor inicial si tuviese
                if (_ValorInicial != null)
                {
                    // Now that _Valor is set, this reaches the box; a null start value skips this
                    // and leaves the box unchecked.
                    Valor = _ValorInicial;
                }

                // The position is returned unchanged.
                return pos;
            }

            private void box_CheckedChanged(object sender, EventArgs e)
            {
                OnValorCambiado();
            }
            internal override void AsignarValor()
            {
                base.AsignarValor();
                // Only fields bound to the data object write back; the value sent is the box state
                // after creation, or the stored value before it.
                if (EnOrigenDatos)
                {
                    _Contenedor.SetPropiedadObjeto(_Nombre, Valor, false); //Aquí no se produce ValorCambiado
                }
            }
        }

    }
}
