/*
 * Edits a value chosen from a group of radio buttons bound to a list data source. DataSource,
 * DisplayMember and ValueMember are kept in fields. Through SetDataSource they are passed to the
 * PGGrupoRadioButtons once CrearControles has built it, and the group is refreshed each time.
 * Before that, the selected value waits in _ValorInicial; afterwards, Valor reads and writes the
 * group's Valor, and the group's ValorCambiado event reaches OnValorCambiado.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Xml.Serialization;
using ComponentFactory.Krypton.Toolkit;
using ComponentFactory.Krypton.Navigator;
using System.Collections;
using PelveBex.Controles;

namespace PelveBex
{
    public partial class GestorClase
    {
        /// <summary>
        /// Objeto que contiene un dato seleccionable por medio de un grupo de radio buttons.
        /// </summary>
        [LookupBindingProperties("DataSource", "DisplayMember", "ValueMember", "SelectedValue")]
        public class CampoRadioButtons : Campo
        {
            /// <summary>
            /// Binding settings kept here so they survive until the group exists and can be passed
            /// again whenever any of the three changes.
            /// </summary>
            private object _DataSource;
            private BindingMemberInfo _DisplayMember;
            private BindingMemberInfo _ValueMember;
            
            internal override void Destruir()
            {
                // Adds nothing to the base teardown.
                base.Destruir();
            }

            /// <summary>
            /// Crea un nuevo campo a partir de otro campo
            /// </summary>
            public CampoRadioButtons(Campo c)
                : base(c)
            { }

            /// <summary>
            /// Crea una instancia de la clase CampoRadioButtons
            /// </summary>
            public CampoRadioButtons()
                : base()
            { }

            /// <summary>
            /// Crea una instancia de la clase CampoRadioButtons
            /// </summary>
            public CampoRadioButtons(string rotulo, string propiedad, string textoAyuda, object dataSource, string displayMember, string valueMember, bool enOrigenDatos)
                : base()
            {
                Etiqueta = rotulo;
                Nombre = propiedad;
                TextoAyuda = textoAyuda;
                // The data source and member names are only stored here; CrearControles hands them
                // to the group.
                _DataSource = dataSource;
                _DisplayMember = new BindingMemberInfo(displayMember);
                _ValueMember = new BindingMemberInfo(valueMember);                
                EnOrigenDatos = enOrigenDatos;
            }

            /// <summary>
            /// The group is added to the table, then bound, then made read-only according to
            /// SoloLectura. Its change event is attached next, and only then is its value cleared
            /// and the pending value applied, so the selection is set on a group that is already
            /// bound. Returns pos unchanged.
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
                PGGrupoRadioButtons box = new PGGrupoRadioButtons();

                // The right margin is 25 when MostrarErrorProvider is set, otherwise 0. Top and
                // bottom use SeparacionVertical.
                box.Margin = new Padding(box.Margin.Left, SeparacionVertical, MostrarErrorProvider ? 25 : 0, SeparacionVertical);
                box.CreateControl();
                
                _Valor = box;
                _Posicion = pos;

                //Añadir todo a la tabla                                
                if (_MostrarEtiqueta)
                    AnadirControl(_LEtiqueta, box, pos.X, pos.Y);
                else
                {
                    // Without a label, the group spans both columns and is indented by the label's
                    // left margin, its own left margin and 15 more.
                    box.Margin = new Padding(_LEtiqueta.Margin.Left + box.Margin.Left + 15, box.Margin.Top, box.Margin.Right, box.Margin.Bottom);
                    AnadirControl(box, pos.X, pos.Y);
                    contenedor.TLPanel.SetColumnSpan(box, 2);
                }
                                
                SetDataSource(_DataSource, _DisplayMember.BindingMember, _ValueMember.BindingMember);   
                PGUtilidades.SoloLecturaControl(box, SoloLectura);
                ((PGGrupoRadioButtons)_Valor).ValorCambiado += new PGGrupoRadioButtons.Delegate_CheckedChanged(box_ValorCambiado);

                //Se asigna el valor inicial
                Valor = null;
                if (_ValorInicial!=null)
                    Valor = _ValorInicial;

                return pos;
            }

            void box_ValorCambiado(object sender, EventArgs e)
            {
                OnValorCambiado();
            }

            internal override void Validar(object sender, CancelEventArgs e)
            {
                // Hidden fields skip validation. Visible ones defer to the base rules, with no
                // write to the edited object here.
                if (!Visible) return;
                
                base.Validar(sender, e);
            }

            /// <summary>
            /// Recibe un origen de datos que puede ser cualquier origen de datos que puede aceptar un CombOBox como
            /// una DataTable, un ArrayList, un BindingSource
            /// </summary>
            /// <param name="dataSource">Origen de datos</param>
            /// <param name="displayMember">Propiedad a mostrar</param>
            /// <param name="valueMember">Propiedad utilizada para el valor</param>
            public void SetDataSource(object dataSource, string displayMember, string valueMember)
            {
                _DataSource = dataSource;
                _DisplayMember = new BindingMemberInfo(displayMember);
                _ValueMember = new BindingMemberInfo(valueMember);

                // Before CrearControles only the fields change; CrearControles later hands them to
                // the group.
                if (_Valor != null)
                {
                    PGGrupoRadioButtons radioControl = (PGGrupoRadioButtons)_Valor;
                    radioControl.SetDataSource(_DataSource, _DisplayMember.BindingMember, _ValueMember.BindingMember);
                    // ActualizarDataSource follows every rebinding, so changing any one of the
                    // three settings refreshes the group from the current source.
                    radioControl.ActualizarDataSource();
                }
            }

            [XmlIgnore]
            public override object Valor
            {
                get
                {
                    if (_Valor != null)
                        return ((PGGrupoRadioButtons)_Valor).Valor;
                    else
                        return _ValorInicial;
                }
                set
                {
                    if (_Valor != null)
                        ((PGGrupoRadioButtons)_Valor).Valor = value;
                    else
                        _ValorInicial = value;
                }
            }
            internal override void AsignarValor()
            {
                // Only the base update runs; this field does not call SetPropiedadObjeto.
                base.AsignarValor();
            }

            /// <summary>
            /// Origen de datos
            /// </summary>
            [AttributeProvider(typeof(IListSource))]
            [DefaultValue((string)null)]
            [RefreshProperties(RefreshProperties.Repaint)]
            [XmlIgnore]
            public object DataSource
            {
                // AttributeProvider with IListSource lets the designer offer list sources for this
                // property. XmlIgnore keeps the source out of XML serialization.
                get { return _DataSource; }
                set
                {
                    _DataSource = value;

                    // SetDataSource passes the source to the group, once it exists, and refreshes it.
                    SetDataSource(_DataSource, _DisplayMember.BindingMember, _ValueMember.BindingMember);
                }
            }
            
            /// <summary>
            /// Gets or sets the property to display for this binding.
            /// </summary>
            [Editor("System.Windows.Forms.Design.DataMemberFieldEditor", typeof(UITypeEditor))]
            public string DisplayMember
            {
                // Returns the stored member path. Setting it rebinds the group with the current
                // source and value member.
                get { return _DisplayMember.BindingMember; }
                set
                {
                    _DisplayMember = new BindingMemberInfo(value);
                    SetDataSource(_DataSource, _DisplayMember.BindingMember, _ValueMember.BindingMember);
                }
            }
            /// <summary>
            /// Gets or sets the property to use as the actual value for the items in the <see cref="DataSource" />.
            /// </summary>
            [Editor("System.Windows.Forms.Design.DataMemberFieldEditor", typeof(UITypeEditor))]
            public string ValueMember
            {
                // Setting it rebinds the group with the current source and display member, in the
                // same way as DisplayMember.
                get { return _ValueMember.BindingMember; }
                set
                {
                    _ValueMember = new BindingMemberInfo(value);
                    SetDataSource(_DataSource, _DisplayMember.BindingMember, _ValueMember.BindingMember);
                }
            }
        }
    }
}
