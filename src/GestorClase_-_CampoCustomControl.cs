/*
 * Places a control supplied by the program in the form and reads or writes its value through
 * reflection. It uses a public "Valor" property on the control's runtime type if one exists, and
 * otherwise uses Text. Until CrearControles stores the control in _Valor, Valor only keeps
 * _ValorInicial. CrearControles recreates a disposed control, applies the field's visibility,
 * read-only state, margins and validation handlers, adds it to the layout, and then pushes any
 * pending value into it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using ComponentFactory.Krypton.Toolkit;

namespace PelveBex
{
    public partial class GestorClase
    {
        /// <summary>
        /// Campo que muestra un control cualquiera dado por el programa. El valor es la propiedad
        /// "Valor" del control si la tiene, o su Text.
        /// </summary>
        public class CampoCustomControl : Campo
        {
            public CampoCustomControl(Campo c) : base(c)
            {
            }

            public CampoCustomControl()
            {
            }

            public CampoCustomControl(string rotulo, string propiedad, string textoAyuda, bool enOrigenDatos, Control control)
            {
                Etiqueta = rotulo;
                Nombre = propiedad;
                TextoAyuda = textoAyuda;
                EnOrigenDatos = enOrigenDatos;
                Control = control;
            }

            /// <summary>
            /// Control a mostrar.
            /// </summary>
            [XmlIgnore]
            [Browsable(false)]
            public Control Control { get; set; }

            [XmlIgnore]
            public override object Valor
            {
                get
                {
                    if (_Valor == null)
                        return _ValorInicial;
                    // The property is looked up by name on the runtime type on every read. For
                    // example, a TextBox has no Valor property, so its Text is returned as a
                    // string.
                    PropertyInfo propiedad = _Valor.GetType().GetProperty("Valor");
                    return propiedad != null ? propiedad.GetValue(_Valor, null) : _Valor.Text;
                }
                set
                {
                    if (_Valor == null)
                    {
                        _ValorInicial = value;
                        return;
                    }
                    PropertyInfo propiedad = _Valor.GetType().GetProperty("Valor");
                    // A Valor property that cannot be written is bypassed in favour of Text, and
                    // null becomes an empty string.
                    if (propiedad != null && propiedad.CanWrite)
                        propiedad.SetValue(_Valor, value, null);
                    else
                        _Valor.Text = value == null ? "" : value.ToString();
                }
            }

            internal override Point CrearControles(GestorClase contenedor, Point pos)
            {
                _Contenedor = contenedor;
                // With no control there is nothing to add. _Valor stays null, so Valor keeps
                // returning the pending initial value.
                if (Control == null)
                    return pos;
                _LEtiqueta = new KryptonLabel();
                _LEtiqueta.AutoSize = true;
                _LEtiqueta.Text = _MostrarEtiqueta ? Etiqueta : "";
                _LEtiqueta.Visible = Visible;
                _LEtiqueta.Dock = DockStyle.Right;
                _LEtiqueta.Margin = new Padding(MargenEtiqueta.Left, SeparacionVertical, MargenEtiqueta.Right, SeparacionVertical);
                // Un control liberado al recolocar los campos se sustituye por uno nuevo del mismo tipo.
                if (Control.IsDisposed)
                    Control = (Control)System.Activator.CreateInstance(Control.GetType());
                // A control recreated above is a fresh default instance, so its type needs a
                // public parameterless constructor, and only the settings applied from here on
                // carry over.
                Control.Visible = Visible;
                Control.Enabled = !SoloLectura;
                Control.Dock = DockStyle.Fill;
                Control.Margin = new Padding(MargenControl.Left, SeparacionVertical, MostrarErrorProvider ? TamanoErrorProvider : 0, SeparacionVertical);
                Control.Validating += Validar;
                Control.Validated += ActualizaDato;
                contenedor.ToolTip.SetTitulo(_LEtiqueta, Etiqueta);
                contenedor.ToolTip.SetTexto(_LEtiqueta, TextoAyuda);
                // Assigning _Valor switches the Valor getter and setter from _ValorInicial to the
                // control.
                _Valor = Control;
                if (_MostrarEtiqueta)
                {
                    AnadirControl(_LEtiqueta, Control, pos.X, pos.Y);
                }
                else
                {
                    AnadirControl(Control, pos.X, pos.Y);
                    contenedor.TLPanel.SetColumnSpan(Control, 2);
                }
                // Only a non-null pending value is pushed, so otherwise the control keeps whatever
                // it already shows.
                if (_ValorInicial != null)
                    Valor = _ValorInicial;
                return pos;
            }

            internal override void AsignarValor()
            {
                base.AsignarValor();
                // The bound property receives whatever Valor reads: the control's Valor property
                // or its Text string.
                if (EnOrigenDatos)
                    _Contenedor.SetPropiedadObjeto(_Nombre, Valor, false);
            }
        }
    }
}
