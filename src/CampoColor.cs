/*
 * Edits a color as a property of a GestorClase form, keeping the value as an eight-digit
 * hexadecimal ARGB string. Until CrearControles builds a KryptonColorButton, the value waits in
 * _ValorInicial; afterwards Valor reads from and writes to that button. Valor converts between
 * Color, Int32 and hex strings, and ValorInicial turns the result back into a Color.
 * CrearControles places the label and button in the container's table and routes the button's
 * Validating, Validated and SelectedColorChanged events to Validar, ActualizaDato and
 * OnValorCambiado. When EnOrigenDatos is set, Validar and AsignarValor push Valor into the edited
 * object through SetPropiedadObjeto.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Globalization;
using System.Drawing.Design;
using ComponentFactory.Krypton.Toolkit;
using PelveBex.Controles;

namespace PelveBex
{
    public partial class GestorClase
    {
        /// <summary>
        /// Objeto que contiene un dato de tipo color.
        /// </summary>
        public class CampoColor : Campo
        {
            /// <summary>
            /// Backing field for Tamano. Its initial value matches the DefaultValue of 0, so
            /// designers and serializers treat an untouched field as default.
            /// </summary>
            private int _Tamano;

            [DefaultValue(0)]
            public int Tamano
            {
                get { return _Tamano; }
                set { _Tamano = value; }
            }

            /// <summary>
            /// Valor del campo
            /// </summary>
            public Color ValorInicial
            {
                get
                {
                    if (Valor == null) return default(Color);

                    // Valor hands back hex text here, so it is parsed as a hexadecimal Int32 and
                    // turned into a Color. For example "FFFF0000" parses to -65536, which
                    // Color.FromArgb reads as opaque red.
                    return Color.FromArgb(Int32.Parse((string)Valor, NumberStyles.HexNumber));
                }
                set
                {
                    // The Color goes through Valor, which decides whether it reaches the button or
                    // is kept in _ValorInicial.
                    Valor = value;
                }
            }
            
            /// <summary>
            /// Propiedad que indica si el campo es de solo lectura.
            /// </summary>
            public override bool SoloLectura
            {
                get { return _SoloLectura; }
                set
                {
                    _SoloLectura = value;

                    // Before the button exists only the flag is stored; CrearControles applies
                    // it.
                    if (_Valor != null)
                        ((KryptonColorButton)_Valor).Enabled = !value;
                }
            }

            /// <summary>
            /// Crea un nuevo campo a partir de otro campo
            /// </summary>
            public CampoColor(Campo c)
                : base(c)
            { }

            /// <summary>
            /// Crea una instancia de la clase CampoColor
            /// </summary>
            public CampoColor()
                : base()
            { }

            /// <summary>
            /// Crea una instancia de la clase CampoColor
            /// </summary>
            public CampoColor(string rotulo, string propiedad, string textoAyuda, bool enOrigenDatos)
                : base()
            {
                Etiqueta = rotulo;
                Nombre = propiedad;
                TextoAyuda = textoAyuda;
                EnOrigenDatos = enOrigenDatos;
            }

            /// <summary>
            /// Builds the label and color button, adds them to the container's table at pos and
            /// returns pos unchanged. _Valor is assigned before the initial value is applied, so
            /// the final Valor assignment reaches the button instead of being stored again in
            /// _ValorInicial.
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

                //Construir el control
                KryptonColorButton box = new KryptonColorButton();
                box.StateCommon.Border.Draw = ComponentFactory.Krypton.Toolkit.InheritBool.True;
                box.StateCommon.Border.Rounding = 0;
                box.ButtonStyle = ButtonStyle.LowProfile;        
                // Area of the button image painted with the selected color; at 1000 by 1000 it
                // reaches past the edges of the bitmap assigned further down.
                box.SelectedRect = new Rectangle(0, 0, 1000, 1000);
                box.Splitter = false;

                box.Text = "";
                box.Location = new Point(0, 0);;
                box.Visible = Visible;
                box.Dock = DockStyle.Fill;                
                box.Margin = MargenControl;
                box.Enabled = !_SoloLectura;

                contenedor.ToolTip.SetTitulo(_LEtiqueta, Etiqueta);
                contenedor.ToolTip.SetTexto(_LEtiqueta, TextoAyuda);

                // Only the left margin from MargenControl is kept. Top and bottom become
                // SeparacionVertical, and the right margin is 25 when MostrarErrorProvider is set,
                // otherwise 0.
                box.Margin = new Padding(box.Margin.Left, SeparacionVertical, MostrarErrorProvider ? 25 : 0, SeparacionVertical);
                _LEtiqueta.Margin = new Padding(_LEtiqueta.Margin.Left, SeparacionVertical, _LEtiqueta.Margin.Right, SeparacionVertical);

                _Valor = box;

                box.CreateControl();

                //Añadir todo a la tabla                
                if (_MostrarEtiqueta)
                    AnadirControl(_LEtiqueta, box, pos.X, pos.Y);
                else
                {
                    // Without a label, the button spans both table columns and is indented by the
                    // label's left margin, its own left margin and 15 more; left margins of 3 and
                    // 3 give 21.
                    box.Margin = new Padding(_LEtiqueta.Margin.Left + box.Margin.Left + 15, box.Margin.Top, box.Margin.Right, box.Margin.Bottom);
                    AnadirControl(box, pos.X, pos.Y);
                    contenedor.TLPanel.SetColumnSpan(box, 2);
                }

                // The blank bitmap gives the button an image for SelectedRect to paint. It is 50
                // pixels narrower and 10 shorter than the button at this point in the layout.
                Bitmap bt = new System.Drawing.Bitmap(box.Width - 50, box.Height - 10);
                box.Values.Image = bt;

                // Handlers are attached before the initial value is set, so a color change raised
                // by that assignment already reaches OnValorCambiado.
                box.Validated += new EventHandler(ActualizaDato);
                box.Validating += new CancelEventHandler(Validar);
                box.SelectedColorChanged += new EventHandler<ColorEventArgs>(box_SelectedColorChanged);
                
                //Se asigna el valor inicial
                if (_ValorInicial != null)
                    Valor = _ValorInicial;

                return pos;
            }

            void box_SelectedColorChanged(object sender, ColorEventArgs e)
            {
                OnValorCambiado();
            }

            internal override void Validar(object sender, CancelEventArgs e)
            {
                // Hidden fields are not checked and never hold focus.
                if (!Visible) return;

                // The hex string is offered to the edited object with the third argument true. A
                // false result cancels the Validating event, which keeps focus on the button, and
                // sets the GestorClase_ValorIncorrecto message formatted with the label.
                if (EnOrigenDatos && !_Contenedor.SetPropiedadObjeto(_Nombre, Valor, true))
                {
                    e.Cancel = true;
                    Error = string.Format(Properties.Resources.GestorClase_ValorIncorrecto, Etiqueta);
                    return;
                }

                base.Validar(sender, e);
            }

            [XmlIgnore]
            public override object Valor
            {
                get
                {
                    // Once the button exists, its color is the value. For opaque red, ToArgb gives
                    // -65536, which formats with X8 as "FFFF0000".
                    if (_Valor != null)
                        return ((KryptonColorButton)_Valor).SelectedColor.ToArgb().ToString("X8");
                    else
                    {
                        // Before the button exists, the pending value is normalised to the same
                        // eight-digit form. A string is parsed and reformatted, so "ff0000"
                        // becomes "00FF0000" with a zero alpha byte.
                        if (_ValorInicial is Int32)
                            return ((Int32)_ValorInicial).ToString("X8");
                        if (_ValorInicial is string)
                            return Int32.Parse((string)_ValorInicial, NumberStyles.HexNumber).ToString("X8");
                        // Null and any other type fall back to the ARGB value of the empty Color.
                        if (!(_ValorInicial is Color))
                            return default(Color).ToArgb().ToString("X8");

                        return ((Color)_ValorInicial).ToArgb().ToString("X8");
                    }
                }
                set
                {
                    if (_Valor != null)
                    {
                        // The type checks are exact. Null and any type other than Color, Int32 or
                        // String set the button to the empty Color, and a string that is not
                        // hexadecimal text makes Int32.Parse throw.
                        if (value == null)
                            ((KryptonColorButton)_Valor).SelectedColor = default(Color);
                        else
                            if (value.GetType() == typeof(Color))
                                ((KryptonColorButton)_Valor).SelectedColor = (Color)value;
                            else
                                if (value.GetType() == typeof(Int32))
                                    ((KryptonColorButton)_Valor).SelectedColor = Color.FromArgb((Int32)value);
                                else
                                    if (value.GetType() == typeof(String))
                                        ((KryptonColorButton)_Valor).SelectedColor = Color.FromArgb(Int32.Parse((string)value, NumberStyles.HexNumber));
                                    else
                                        ((KryptonColorButton)_Valor).SelectedColor = default(Color);
                    }
                    else
                    {
                        // The value is stored as given. The getter converts it when read, and
                        // CrearControles applies it to the button.
                        _ValorInicial = value;
                    }
                }
            }

            internal override void AsignarValor()
            {
                // After the base update, the value is written to the edited object with the third
                // argument false; the result is not checked.
                base.AsignarValor();

                if (EnOrigenDatos)
                {
                    _Contenedor.SetPropiedadObjeto(_Nombre, Valor, false);
                }
            }
        }
    }
}
