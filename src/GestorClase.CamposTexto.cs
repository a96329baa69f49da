/*
 * Defines the field kinds that GestorClase lays out as rows of caption and control. These are free
 * text with optional IP or MAC format checks, text with autocompletion suggestions, numeric text
 * filtered key by key, bold section headers, and read-only value labels. Each field builds its
 * Krypton controls in CrearControles, places them through AnadirControl into the container's
 * column tables, and keeps the created value control in _Valor. Until that control exists, Valor
 * reads and writes _ValorInicial; afterwards it converts to and from the control's text, and an
 * empty text reads back as null. Editable text fields run Validar on the Validating event, which
 * may cancel it, and fields with EnOrigenDatos hand their value to the container's
 * SetPropiedadObjeto.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Windows;
using System.Windows.Forms;
using System.Xml.Serialization;
using ComponentFactory.Krypton.Toolkit;
using PelveBex.GestorClase_Design;

namespace PelveBex
{
    /// <summary>
    /// Permite crear un formulario de forma automática a partir de una clase.
    /// El formulario se genera en un elemento UserControl para permitir añadirlo fácilmente en un formulario.
    /// </summary>
    public partial class GestorClase : UserControl, ISupportInitialize
    {
        #region Clases para campos del gestor de clase

        public abstract partial class Campo : ICustomTypeDescriptor
        {
            //Añade la propiedad TipoCampo 
            PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
            {
                // Starts from the descriptors declared on the runtime type under the given
                // attribute filter, before the extra TipoCampo descriptor is added.
                var propiedades = TypeDescriptor.GetProperties(GetType(), attributes);

                // The array is one slot longer than the base collection so the synthetic
                // TipoCampoProperty goes last; for example, 12 declared properties give 13
                // descriptors, with TipoCampo at index 12.
                var additional = new PropertyDescriptor[propiedades.Count + 1];
                propiedades.CopyTo(additional, 0);
                additional[additional.Length - 1] = new TipoCampoProperty();
                return new PropertyDescriptorCollection(additional);
            }

            //Este método se utiliza cuando no hay Atributos definidos
            PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
            {
                // Forwards to the filtered overload with a null filter, so both overloads append
                // the same extra descriptor.
                return ((ICustomTypeDescriptor)this).GetProperties(null);
            }



            /// <summary>
            /// Returning this makes every descriptor, including the appended TipoCampo one, read
            /// and write on this field instance.
            /// </summary>
            object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
            {
                return this;
            }


            /// <summary>
            /// x is a combined column index: x / 2 picks the table in TablasColumnas and x &amp; 1
            /// picks column 0 or 1 inside it. For example, x = 3 puts the control in column 1 of
            /// the second table, at row y, and the position is kept in _Posicion.
            /// </summary>
            protected void AnadirControl(Control c, int x, int y)
            {
                _Contenedor.TablasColumnas[x / 2].Controls.Add(c, x & 1, y);
                _Posicion = new Point(x, y);
            }

            /// <summary>
            /// Places the pair side by side in columns 0 and 1 of table x / 2 whatever the parity
            /// of x, so x = 2 and x = 3 fill the same cells; _Posicion still records the x that was
            /// passed.
            /// </summary>
            protected void AnadirControl(Control c1, Control c2, int x, int y)
            {
                _Contenedor.TablasColumnas[x / 2].Controls.Add(c1, 0, y);
                _Contenedor.TablasColumnas[x / 2].Controls.Add(c2, 1, y);
                _Posicion = new Point(x, y);
            }

            /// <summary>
            /// Shared by every field. CrearControles starts from these and then overwrites the top
            /// and bottom sides, plus the right side of value controls, so only the remaining sides
            /// carry through.
            /// </summary>
            protected static Padding MargenEtiqueta = new Padding(0, 0, 0, 0);
            protected static Padding MargenControl = new Padding(0, 0, 0, 0);
        }
        #endregion

        #region Campo TEXTO
        /// <summary>
        /// Clase para mostrar campos de texto
        /// </summary>
        public class CampoTexto : Campo
        {
            /// <summary>
            /// Maximum text length. The setter also pushes the value to MaxLength of the text box
            /// once CrearControles has created it, so it can change at run time.
            /// </summary>
            [DefaultValue(0)]
            public int Tamano
            {
                get { return _Tamano; }
                set
                {
                    _Tamano = value;
                    if (this._Valor != null) ((KryptonTextBox)this._Valor).MaxLength = value;
                }
            }
            private int _Tamano;

            /// <summary>
            /// Read only inside CrearControles, so changing it after the controls exist does not
            /// alter the text box.
            /// </summary>
            [DefaultValue(false)]
            public bool MultiLinea
            {
                get { return _MultiLinea; }
                set { _MultiLinea = value; }
            }
            private bool _MultiLinea;


            /// <summary>
            /// Like Tamano, applied at creation and also immediately to a text box that already
            /// exists.
            /// </summary>
            [DefaultValue(false)]
            public bool Password
            {
                get { return _Password; }
                set
                {
                    _Password = value;
                    if (this._Valor != null) ((KryptonTextBox)this._Valor).UseSystemPasswordChar = value;
                }
            }
            private bool _Password;

            //Evita que aparezca como propietario del control ValorInicial
            public string ValorInicial
            {
                // Goes through Valor, so before CrearControles it reads and writes _ValorInicial,
                // and afterwards the text box; an empty box reads back as null.
                get { return Valor == null ? null : Valor.ToString(); }
                set { Valor = value; }
            }

            /// <summary>
            /// When non-empty, the Valor setter passes it to the value's public ToString(string)
            /// overload, if the value's type has one.
            /// </summary>
            [DefaultValue("")]
            public string Formato
            {
                get { return _Formato; }
                set { _Formato = value; }
            }
            private string _Formato = "";


            /// <summary>
            /// Validar checks the IP format only when this is set, and this check takes precedence
            /// over DireccionMAC when both are set.
            /// </summary>
            [DefaultValue(false)]
            [Category("Formato Especial - Dirección IP")]
            public bool DireccionIP
            {
                get { return _DireccionIP; }
                set { _DireccionIP = value; }
            }
            private bool _DireccionIP;

            /// <summary>
            /// Passed to BelteLin.ValidarDireccionIP together with the host-name option; it is read
            /// only inside the DireccionIP branch of Validar.
            /// </summary>
            [DefaultValue(false)]
            [Category("Formato Especial - Dirección IP")]
            public bool DireccionIP_PermitirPuerto
            {
                get { return _DireccionIP_PermitirPuerto; }
                set { _DireccionIP_PermitirPuerto = value; }
            }
            private bool _DireccionIP_PermitirPuerto;

            [DefaultValue(false)]
            [Category("Formato Especial - Dirección IP")]
            public bool DireccionIP_PermitirNombreMaquina
            {
                get { return _DireccionIP_PermitirNombreMaquina; }
                set { _DireccionIP_PermitirNombreMaquina = value; }
            }
            private bool _DireccionIP_PermitirNombreMaquina;

            /// <summary>
            /// Checked by Validar only when DireccionIP is false.
            /// </summary>
            [DefaultValue(false)]
            [Category("Formato Especial - Dirección MAC")]
            public bool DireccionMAC
            {
                get { return _DireccionMAC; }
                set { _DireccionMAC = value; }
            }
            private bool _DireccionMAC;

            /// <summary>
            /// Separator handed to BelteLin.ValidarDireccionMAC; it defaults to a colon.
            /// </summary>
            [DefaultValue(':')]
            [Category("Formato Especial - Dirección MAC")]
            public Char SeparadorMAC
            {
                get => _Separador;
                set => _Separador = value;
            }
            private Char _Separador = ':';




            /// <summary>
            /// The Campo-taking constructor forwards to the base; the parameterless one leaves
            /// every option at its default.
            /// </summary>
            public CampoTexto(Campo c) : base(c) { }
            public CampoTexto() { }

            /// <summary>
            /// Fills the basic field data only; size, format and validation options keep their
            /// defaults until set.
            /// </summary>
            public CampoTexto(string rotulo, string propiedad, string textoAyuda, bool enOrigenDatos)
            {
                this.Etiqueta = rotulo;
                this.Nombre = propiedad;
                this.TextoAyuda = textoAyuda;
                this.EnOrigenDatos = enOrigenDatos;
            }

            /// <summary>
            /// Builds the caption label and text box from the current settings, wires the focus
            /// events and places both at pos, which is returned unchanged. CampoNumero calls this
            /// first and then adjusts the box.
            /// </summary>
            internal override Point CrearControles(GestorClase contenedor, Point pos)
            {
                _Contenedor = contenedor;
                _LEtiqueta = new KryptonLabel();
                _LEtiqueta.Location = new Point(0, 0);
                _LEtiqueta.AutoSize = true;
                // With the caption hidden, the label object is still created with empty text,
                // because its left margin is used below to indent the lone text box.
                if (_MostrarEtiqueta)
                    _LEtiqueta.Text = Etiqueta;
                else
                    _LEtiqueta.Text = "";
                _LEtiqueta.Visible = this.Visible;
                // Docked right and aligned far, so the caption sits against the input in the next
                // column.
                _LEtiqueta.Dock = DockStyle.Right;
                _LEtiqueta.StateCommon.ShortText.TextH = PaletteRelativeAlign.Far;
                _LEtiqueta.StateCommon.ShortText.TextV = PaletteRelativeAlign.Center;
                _LEtiqueta.Margin = MargenEtiqueta;

                KryptonTextBox box = new KryptonTextBox();
                box.Text = "";
                box.Location = new Point(0, 0);
                box.ReadOnly = this.SoloLectura;
                box.Visible = this.Visible;
                box.Multiline = MultiLinea;
                box.UseSystemPasswordChar = this._Password;
                // Multiline boxes accept Enter as a new line and get a vertical scroll bar.
                if (MultiLinea)
                {
                    box.AcceptsReturn = true;
                    box.ScrollBars = ScrollBars.Vertical;
                }
                box.Dock = DockStyle.Fill;
                box.MaxLength = Tamano;
                box.Margin = MargenControl;

                // Hook for CampoTextoAutoCompletar; plain text fields skip it.
                if (this.EsCampoAutocompletar) Autocompletar(box);
                
                contenedor.ToolTip.SetTitulo(_LEtiqueta, Etiqueta);
                contenedor.ToolTip.SetTexto(_LEtiqueta, TextoAyuda);

                // Adds SeparacionVertical above and below both controls. When MostrarErrorProvider
                // is set, it also adds 25 pixels to the right of the box.
                box.Margin = new Padding(box.Margin.Left, SeparacionVertical, MostrarErrorProvider ? 25 : 0, SeparacionVertical);
                _LEtiqueta.Margin = new Padding(_LEtiqueta.Margin.Left, SeparacionVertical, _LEtiqueta.Margin.Right, SeparacionVertical);


                // _Valor must be set before the initial value is applied below; otherwise the
                // Valor setter would only store it back into _ValorInicial.
                this._Valor = box;
                if (_MostrarEtiqueta)
                    AnadirControl(_LEtiqueta, box, pos.X, pos.Y);
                else
                {
                    // Without a caption, the box is shifted by the label's left margin plus 15
                    // pixels, and a column span of 2 is requested through TLPanel.
                    box.Margin = new Padding(_LEtiqueta.Margin.Left + box.Margin.Left + 15,
                         box.Margin.Top, box.Margin.Right, box.Margin.Bottom);
                    this.AnadirControl(box, pos.X, pos.Y);
                    contenedor.TLPanel.SetColumnSpan(box, 2);
                }
                // When focus moves, WinForms raises Leave, then Validating, then Validated. So
                // OnValorCambiado fires first on every exit, before Validar can cancel, and
                // ActualizaDato runs only after validation succeeds.
                box.Validated += ActualizaDato;
                box.Validating += Validar;
                box.Leave += box_TextChanged;

                if (this._ValorInicial != null)
                    this.Valor = this._ValorInicial;

                return pos;
            }
            /// <summary>
            /// Despite its name, this handler is attached to Leave, so it reports a change each
            /// time focus leaves the box, whether or not the text changed.
            /// </summary>
            private void box_TextChanged(object sender, EventArgs e)
            {
                OnValorCambiado();
            }

            /// <summary>
            /// Checks run in order and stop at the first failure, which sets Error and cancels the
            /// focus change. The order is required-but-empty, then rejection by SetPropiedadObjeto,
            /// then IP or MAC format; base.Validar runs only when all of them pass.
            /// </summary>
            internal override void Validar(object sender, CancelEventArgs e)
            {
                // Hidden fields are never validated, so they cannot block focus changes.
                if (!this.Visible)
                    return;

                KryptonTextBox box = ((Control)_Valor) as KryptonTextBox;


                // Clearing Error first makes a message from an earlier failed attempt disappear
                // once the input is corrected.
                Error = "";

                if (Obligatorio && box.TextLength == 0)
                {
                    e.Cancel = true;
                    Error = string.Format(Properties.Resources.GestorClase_Obligatorio, this.Etiqueta);
                    return;
                }

                // The value is offered to the container with true as the last argument, and a
                // false return is treated as an incorrect value. An empty box is passed as null
                // because of the Valor getter.
                if (EnOrigenDatos)
                {
                    if (!_Contenedor.SetPropiedadObjeto(_Nombre, this.Valor, true))
                    {
                        e.Cancel = true;
                        Error = string.Format(Properties.Resources.GestorClase_ValorIncorrecto, this.Etiqueta);
                        return;
                    }
                }

                // Format checks apply to non-empty text, or to every input when the field is
                // required; an optional empty field skips them.
                if (Obligatorio || !box.Text.IsNullOrEmpty())
                {
                    if (DireccionIP)
                    {
                        string mensaje = "";
                        if ((box.Text.IsNullOrEmpty()) ||
                            (!BelteLin.ValidarDireccionIP(box.Text, DireccionIP_PermitirPuerto, DireccionIP_PermitirNombreMaquina, out mensaje)))
                        {
                            e.Cancel = true;
                            // A specific message returned by the validator is preferred over the
                            // generic resource text.
                            if (mensaje.IsNullOrEmpty())
                                Error = string.Format(Properties.Resources.GestorClase_DireccionIPincorrecta, this.Etiqueta);
                            else
                                Error = mensaje;
                            return;
                        }
                    }
                    else if (DireccionMAC)
                    {

                        if ((box.Text.IsNullOrEmpty()) ||
                            (!BelteLin.ValidarDireccionMAC(box.Text, SeparadorMAC)))
                        {
                            e.Cancel = true;
                            Error = string.Format(Properties.Resources.GestorClase_DireccionMACincorrecta, this.Etiqueta);
                            return;
                        }
                    }
                }


                // Reached only after every check above has passed, so base checks never see input
                // already rejected here.
                base.Validar(sender, e);
            }

            /// <summary>
            /// Before CrearControles, the value lives in _ValorInicial. Afterwards, an empty or
            /// null text reads as null and any other text is returned as a string, so the original
            /// type of a value assigned here is not kept.
            /// </summary>
            [XmlIgnore]
            public override object Valor
            {
                get
                {
                    if (this._Valor == null)
                        return this._ValorInicial;
                    if (((KryptonTextBox)this._Valor).Text == null) return null;
                    if (((KryptonTextBox)this._Valor).Text.ToString().Length == 0) return null;
                    return ((KryptonTextBox)this._Valor).Text;

                }
                set
                {
                    if (this._Valor == null)
                    {
                        this._ValorInicial = value;
                        return;
                    }
                    if (value != null)
                    {
                        // With a Formato, the value's public ToString(string) overload is found by
                        // reflection and invoked with it. For example, a double 3.5 with Formato
                        // "0.00" shows 3.50 with the current culture's decimal separator. Types
                        // without such an overload fall back to Convert.ToString.
                        if (!String.IsNullOrEmpty(this._Formato))
                        {
                            var metodos = from x in value.GetType().FindMembers(MemberTypes.Method, BindingFlags.Public | BindingFlags.Instance, null, null)
                                          where (x.Name == "ToString")
                                          select (MethodInfo)x;

                            // The first overload whose single parameter is a string wins; an
                            // overload taking only an IFormatProvider is skipped by the type
                            // check.
                            foreach (MethodInfo metodoToString in metodos)
                            {
                                ParameterInfo[] pi = metodoToString.GetParameters();
                                if (pi.Length == 1 && pi[0].ParameterType == typeof(string))
                                {
                                    // Invokes method with the parameters
                                    ((KryptonTextBox)this._Valor).Text = ((string)metodoToString.Invoke(value, new object[] { this._Formato }));
                                    return;
                                }
                            }
                            ((KryptonTextBox)this._Valor).Text = ((Convert.ToString(value)));
                            return;
                        }
                        ((KryptonTextBox)this._Valor).Text = ((Convert.ToString(value)));
                    }
                    else
                        ((KryptonTextBox)this._Valor).Text = null;
                }
            }

            /// <summary>
            /// Runs the base behaviour first. Then, for fields with EnOrigenDatos, it sends the
            /// current value to the container with false as the last argument; the result is
            /// ignored here, unlike in Validar.
            /// </summary>
            internal override void AsignarValor()
            {
                base.AsignarValor();
                if (this.EnOrigenDatos)
                {
                    this._Contenedor.SetPropiedadObjeto(this._Nombre, this.Valor, false);
                }
            }

            /// <summary>
            /// Overridden to true by CampoTextoAutoCompletar, so that CrearControles calls
            /// Autocompletar.
            /// </summary>
            protected virtual bool EsCampoAutocompletar => false;

            protected virtual void Autocompletar(KryptonTextBox box)
            {
            }
        }
        #endregion

        #region Campo TextoAutocompletar
        /// <summary>
        /// Text field that adds suggestions from ListaSugerenciasAutocompletar. The list is copied
        /// only when the controls are created, so later edits to it do not reach the box.
        /// </summary>
        public class CampoTextoAutoCompletar : CampoTexto
        {
            protected override bool EsCampoAutocompletar => true;

            /// <summary>
            /// Null by default; a null or empty list leaves the box without autocompletion.
            /// </summary>
            public List<string> ListaSugerenciasAutocompletar { get; set; } = null;


            protected override void Autocompletar(KryptonTextBox box)
            {
                if (ListaSugerenciasAutocompletar == null) return;
                if (ListaSugerenciasAutocompletar.Count == 0) return;

                // SuggestAppend shows a drop-down and completes the typed text inline, drawing
                // only from this custom source.
                box.AutoCompleteCustomSource = AutoCompleClass.Autocomplete(ListaSugerenciasAutocompletar);
                box.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                box.AutoCompleteSource = AutoCompleteSource.CustomSource;
            }


            public CampoTextoAutoCompletar(Campo c) : base(c) { }
            public CampoTextoAutoCompletar() { }

            public CampoTextoAutoCompletar(string rotulo, string propiedad, string textoAyuda, bool enOrigenDatos)
            {
                this.Etiqueta = rotulo;
                this.Nombre = propiedad;
                this.TextoAyuda = textoAyuda;
                this.EnOrigenDatos = enOrigenDatos;
            }

            /// <summary>
            /// Same as the four-argument constructor plus the suggestion list, which is held by
            /// reference until the controls are created.
            /// </summary>
            public CampoTextoAutoCompletar(string rotulo, string propiedad, string textoAyuda, bool enOrigenDatos, List<string> listaAutocompletar)
            {
                this.Etiqueta = rotulo;
                this.Nombre = propiedad;
                this.TextoAyuda = textoAyuda;
                this.EnOrigenDatos = enOrigenDatos;
                ListaSugerenciasAutocompletar = listaAutocompletar;
            }



            /// <summary>
            /// Método para añadir sugerenecias a los campos TEXTO.
            /// </summary>
            public static class AutoCompleClass
            {
                /// <summary>
                /// Copies each string in order into a new collection. It requires a non-null list,
                /// which Autocompletar checks before calling.
                /// </summary>
                public static AutoCompleteStringCollection Autocomplete(List<string> lista)
                {
                    AutoCompleteStringCollection col = new AutoCompleteStringCollection();
                    foreach (string s in lista)
                    {
                        col.Add(s);
                    }

                    return col;
                }


            }

        }
        #endregion

        #region Campo Rotulo de Separador
        /// <summary>
        /// Clase que muestra rótulos de campos de texto
        /// </summary>
        public class CampoRotulo : Campo
        {
            /// <summary>
            /// Hidden from the property grid. The getter reads the backing field directly, while
            /// the setter goes through the base property.
            /// </summary>
            [Browsable(false)]
            public override bool Visible
            {
                get { return _Visible; }
                set { base.Visible = value; }
            }

            /// <summary>
            /// Hidden from the grid. A header creates no input control, so these values are stored
            /// but not applied by this class.
            /// </summary>
            [Browsable(false)]
            public override bool SoloLectura
            {
                get { return _SoloLectura; }
                set { _SoloLectura = value; }
            }
            [Browsable(false)]
            public override bool Obligatorio
            {
                get { return _Obligatorio; }
                set { _Obligatorio = value; }
            }

            public CampoRotulo(Campo c) : base(c) { }
            public CampoRotulo() { }
            public CampoRotulo(string rotulo)
            {
                this.Etiqueta = rotulo;
            }



            /// <summary>
            /// Creates a single bold caption, docked left, with a column span of 2 requested
            /// through TLPanel. This method assigns no _Valor, because the header has no value
            /// control.
            /// </summary>
            internal override Point CrearControles(GestorClase contenedor, System.Drawing.Point pos)
            {
                _Contenedor = contenedor;
                _LEtiqueta = new KryptonLabel();
                _LEtiqueta.Location = new Point(0, 0);
                _LEtiqueta.AutoSize = true;
                _LEtiqueta.Text = Etiqueta;
                _LEtiqueta.Visible = this.Visible;
                _LEtiqueta.Dock = DockStyle.Left;
                _LEtiqueta.Margin = MargenEtiqueta;
                _LEtiqueta.StateCommon.ShortText.TextH = PaletteRelativeAlign.Far;
                _LEtiqueta.StateCommon.ShortText.TextV = PaletteRelativeAlign.Center;
                _LEtiqueta.Margin = new Padding(_LEtiqueta.Margin.Left, SeparacionVertical, _LEtiqueta.Margin.Right, SeparacionVertical);
                // This fixed font replaces the palette font for this label only.
                _LEtiqueta.StateCommon.ShortText.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold);

                contenedor.TLPanel.SetColumnSpan(_LEtiqueta, 2);

                // Uses plain SetToolTip, unlike the other fields, which set a title and a text
                // separately.
                contenedor.ToolTip.SetToolTip(_LEtiqueta, TextoAyuda);
                this.AnadirControl(_LEtiqueta, pos.X, pos.Y);

                // Valor is an auto-property here, so this only copies the initial value into it;
                // the text shown stays Etiqueta.
                if (this._ValorInicial != null)
                    this.Valor = this._ValorInicial;


                return pos;
            }

            /// <summary>
            /// Plain stored value, not tied to any control.
            /// </summary>
            [XmlIgnore]
            public override object Valor { get; set; }

            /// <summary>
            /// Returns the caption, so the header is displayed by its text wherever ToString is
            /// used.
            /// </summary>
            public override string ToString()
            {
                return Etiqueta;
            }
        }
        #endregion

        #region Campo Etiqueta
        /// <summary>
        /// Clase que muestra rótulos de valores de campos de texto
        /// </summary>
        public class CampoEtiqueta : Campo
        {

            /// <summary>
            /// Hidden from the grid; a value label takes no input, so these are only stored.
            /// </summary>
            [Browsable(false)]
            public override bool SoloLectura
            {
                get { return _SoloLectura; }
                set { _SoloLectura = value; }
            }
            [Browsable(false)]
            public override bool Obligatorio
            {
                get { return _Obligatorio; }
                set { _Obligatorio = value; }
            }

            /// <summary>
            /// Defaults to true. The value label is shown only when both this and Visible are true,
            /// both at creation and when this changes later.
            /// </summary>
            private bool _MostrarCampoValor = true;
            public bool MostrarCampoValor
            {
                get { return _MostrarCampoValor; }
                set
                {
                    _MostrarCampoValor = value;
                    if (_Valor != null)
                    {
                        _Valor.Visible = value && Visible;
                    }
                }
            }

            //Evita que aparezca como propietario del control ValorInicial
            public string ValorInicial
            {
                // Goes through Valor, so before creation it uses _ValorInicial, and afterwards the
                // label text, where empty reads as null.
                get { return Valor == null ? null : Valor.ToString(); }
                set { Valor = value; }
            }

            [DefaultValue("")]
            public string Formato
            {
                get { return _Formato; }
                set { _Formato = value; }
            }
            private string _Formato = "";


            public CampoEtiqueta(Campo c) : base(c) { }
            public CampoEtiqueta() { }
            public CampoEtiqueta(string rotulo)
            {
                this.Etiqueta = rotulo;
            }



            /// <summary>
            /// Same layout as CampoTexto, but the value is a wrapping label that is not auto-sized,
            /// and no validation or focus events are wired.
            /// </summary>
            internal override Point CrearControles(GestorClase contenedor, Point pos)
            {
                _Contenedor = contenedor;
                _LEtiqueta = new KryptonLabel();
                _LEtiqueta.Location = new Point(0, 0);
                _LEtiqueta.AutoSize = true;
                if (_MostrarEtiqueta)
                    _LEtiqueta.Text = Etiqueta;
                else
                    _LEtiqueta.Text = "";
                _LEtiqueta.Visible = this.Visible;
                _LEtiqueta.Dock = DockStyle.Right;

                _LEtiqueta.StateCommon.ShortText.TextH = PaletteRelativeAlign.Far;
                _LEtiqueta.StateCommon.ShortText.TextV = PaletteRelativeAlign.Center;
                _LEtiqueta.Margin = MargenEtiqueta;

                KryptonWrapLabel lb = new KryptonWrapLabel();
                lb.Text = "";
                lb.Location = new Point(0, 0);
                lb.Visible = this.Visible;
                lb.Dock = DockStyle.Fill;
                lb.Margin = MargenControl;
                lb.AutoSize = false;
                // Replaces the assignment a few lines above, so the value label also depends on
                // MostrarCampoValor.
                lb.Visible = this.Visible && MostrarCampoValor;

                contenedor.ToolTip.SetTitulo(_LEtiqueta, Etiqueta);
                contenedor.ToolTip.SetTexto(_LEtiqueta, TextoAyuda);

                // The top margin is two pixels more than SeparacionVertical, unlike the text
                // fields.
                lb.Margin = new Padding(lb.Margin.Left, SeparacionVertical + 2, MostrarErrorProvider ? 25 : 0, SeparacionVertical);
                _LEtiqueta.Margin = new Padding(_LEtiqueta.Margin.Left, SeparacionVertical, _LEtiqueta.Margin.Right, SeparacionVertical);

                // Here the initial value is applied before placement; the setter only needs _Valor
                // to be set first.
                this._Valor = lb;
                if (this._ValorInicial != null)
                    this.Valor = this._ValorInicial;

                if (_MostrarEtiqueta)
                    AnadirControl(_LEtiqueta, lb, pos.X, pos.Y);
                else
                {
                    lb.Margin = new Padding(_LEtiqueta.Margin.Left + lb.Margin.Left + 15,
                        lb.Margin.Top, lb.Margin.Right, lb.Margin.Bottom);
                    this.AnadirControl(lb, pos.X, pos.Y);
                    contenedor.TLPanel.SetColumnSpan(lb, 2);
                }

                return pos;
            }

            /// <summary>
            /// Same conversion as CampoTexto.Valor, using the wrap label's text instead of a text
            /// box.
            /// </summary>
            [XmlIgnore]
            public override object Valor
            {
                get
                {
                    if (this._Valor == null)
                        return this._ValorInicial;
                    if (((KryptonWrapLabel)this._Valor).Text == null) return null;
                    if (((KryptonWrapLabel)this._Valor).Text.ToString().Length == 0) return null;
                    return ((KryptonWrapLabel)this._Valor).Text; ;
                }
                set
                {
                    if (this._Valor == null)
                    {
                        this._ValorInicial = value;
                        return;
                    }
                    if (value != null)
                    {
                        if (!String.IsNullOrEmpty(this._Formato))
                        {
                            var metodos = from x in value.GetType().FindMembers(MemberTypes.Method, BindingFlags.Public | BindingFlags.Instance, null, null)
                                          where (x.Name == "ToString")
                                          select (MethodInfo)x;

                            foreach (MethodInfo metodoToString in metodos)
                            {
                                ParameterInfo[] pi = metodoToString.GetParameters();
                                if (pi.Length == 1 && pi[0].ParameterType == typeof(string))
                                {
                                    // Invokes method with the parameters
                                    ((KryptonWrapLabel)this._Valor).Text = ((string)metodoToString.Invoke(value, new object[] { this._Formato }));
                                    return;
                                }
                            }
                            ((KryptonWrapLabel)this._Valor).Text = ((Convert.ToString(value)));
                            return;
                        }
                        ((KryptonWrapLabel)this._Valor).Text = ((Convert.ToString(value)));
                    }
                    else
                        ((KryptonWrapLabel)this._Valor).Text = null;
                }
            }

            /// <summary>
            /// Returns the caption, so the field is displayed by its text wherever ToString is
            /// used.
            /// </summary>
            public override string ToString()
            {
                return Etiqueta;
            }
        }
        #endregion

        #region Campo Numérico


        /// <summary>
        /// Clase para los campos de texto numéricos.
        /// Restringe la entrada de datos a texto numérico, además serán mostrados alineados a la derecha.
        /// </summary>
        public partial class CampoNumero : CampoTexto
        {
            /// <summary>
            /// Permitir Núemeros negativos
            /// </summary>
            [DefaultValue(true)]
            public bool PermitirNegativos
            {
                get { return _PermitirNegativos; }
                set { _PermitirNegativos = value; }
            }
            private bool _PermitirNegativos = true;

            /// <summary>
            /// Permitir Número decimales
            /// </summary>
            [DefaultValue(false)]
            public bool PermitirDecimales
            {
                get { return _PermitirDecimales; }
                set { _PermitirDecimales = value; }
            }
            private bool _PermitirDecimales = false;

            public double? Minimo
            {
                get { return _Minimo; }
                set { _Minimo = value; }
            }
            private double? _Minimo = null;

            public double? Maximo
            {
                get { return _Maximo; }
                set { _Maximo = value; }
            }
            private double? _Maximo = null;

            public int? ValorFueraRango
            {
                get { return _ValorFueraRango; }
                set { _ValorFueraRango = value; }
            }
            private int? _ValorFueraRango = null;

            public CampoNumero(Campo c) : base(c) { }
            public CampoNumero() { }

            public CampoNumero(string rotulo, string propiedad, string textoAyuda, bool enOrigenDatos)
            {
                this.Etiqueta = rotulo;
                this.Nombre = propiedad;
                this.TextoAyuda = textoAyuda;
                this.EnOrigenDatos = enOrigenDatos;
            }

            /// <summary>
            /// Runs the text-field setup first, so the box exists, then caps MaxLength: Tamano 0
            /// gives 9, Tamano 5 gives 5 and Tamano 12 gives 9. The key filter is added on top of
            /// the base handlers.
            /// </summary>
            internal override Point CrearControles(GestorClase contenedor, Point pos)
            {
                pos = base.CrearControles(contenedor, pos);
                (_Valor as KryptonTextBox).MaxLength = Tamano > 0 ? Math.Min(9, Tamano) : 9; //No permitir más de 9 digitos (simpliicidad)
                _Valor.KeyPress += new KeyPressEventHandler(_Valor_KeyPress);

                return pos;
            }

            /// <summary>
            /// Filters each typed character. Digits always pass; the decimal separator passes only
            /// with PermitirDecimales and while the text has none. The negative sign passes only
            /// with PermitirNegativos and the caret at position 0, and backspace passes too.
            /// Setting Handled drops everything else.
            /// </summary>
            private void _Valor_KeyPress(object sender, KeyPressEventArgs e)
            {
                // Read on every key press, so the current culture decides the symbols; for
                // example, Spanish formats use a comma as the decimal separator and US English a
                // dot.
                System.Globalization.NumberFormatInfo numberFormatInfo = System.Globalization.CultureInfo.CurrentCulture.NumberFormat;
                string decimalSeparator = numberFormatInfo.NumberDecimalSeparator;
                string negativeSign = numberFormatInfo.NegativeSign;

                string keyInput = e.KeyChar.ToString();

                // Searched below so the box never gets a second decimal separator by typing.
                String textoActual = _Valor.Text;

                // The Ctrl/Alt branch reads ModifierKeys, the static Control property, which gives
                // the keyboard modifier state at the moment of the key press.
                if (Char.IsDigit(e.KeyChar))
                {
                    // Digits are OK
                }
                else if (PermitirDecimales && keyInput.Equals(decimalSeparator) && textoActual.IndexOf(decimalSeparator) == -1)
                {
                    // Decimal separator is OK
                }
                else if (PermitirNegativos && keyInput.Equals(negativeSign) && (_Valor as KryptonTextBox).SelectionStart == 0)
                { }
                else if (e.KeyChar == '\b' || (ModifierKeys & (Keys.Control | Keys.Alt)) != 0)
                {
                    // Backspace and Control/Alt combinations are let through.
                }
                else
                {
                    // Consume this invalid key and beep.
                    e.Handled = true;
                }
            }

        }
        #endregion
    }
}
