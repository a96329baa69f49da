/*
 * A drop-down list field of GestorClase backed by a Krypton combo box bound to a data source with
 * display and value members. Constructor arguments are kept in _DataSource and the two
 * BindingMemberInfo fields. CrearControles applies them when it builds the box, then clears the
 * selection and reapplies the start value. Validation rejects an empty required field or a value
 * that the edited object's property refuses. Selection changes raise both the obsolete
 * CambioSeleccion event and OnValorCambiado, and the Delete key clears the selection.
 */
using ComponentFactory.Krypton.Toolkit;
using PelveBex.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PelveBex
{
    public partial class GestorClase
    {
        [LookupBindingPropertiesAttribute("DataSource", "DisplayMember", "ValueMember", "SelectedValue")]
        public partial class CampoCombo : Campo
        {
            /// <summary>
            /// List bound to the combo; it is null unless given by the seven-argument constructor,
            /// and the other constructors leave the two member infos at their defaults.
            /// </summary>
            protected object _DataSource = null;
            protected BindingMemberInfo _DisplayMember;
            protected BindingMemberInfo _ValueMember;

            public CampoCombo(Campo c) : base(c)
            {
            }
            public CampoCombo()
            {
            }

            public CampoCombo(string rotulo, string propiedad, string textoAyuda, object dataSource, string displayMember, string valueMember, bool enOrigenDatos)
            {
                Etiqueta = rotulo;
                Nombre = propiedad;
                TextoAyuda = textoAyuda;
                _DataSource = dataSource;
                _DisplayMember = new BindingMemberInfo(displayMember);
                _ValueMember = new BindingMemberInfo(valueMember);
                EnOrigenDatos = enOrigenDatos;
            }
            internal override Point CrearControles(GestorClase contenedor, Point pos)
            {
                _Contenedor = contenedor;
                _LEtiqueta = new KryptonLabel();
                _LEtiqueta.Location = new Point(0, 0);
                _LEtiqueta.AutoSize = true;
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

                var box = new KryptonComboBox();
                box.Text = "";
                box.Location = new Point(0, 0);
                box.Enabled = !SoloLectura;
                box.Visible = Visible;
                box.Dock = DockStyle.Fill;
                // DropDownList lets the user pick listed items only, never type free text.
                box.DropDownStyle = ComboBoxStyle.DropDownList;
                box.Margin = MargenControl;
                contenedor.ToolTip.SetTitulo(_LEtiqueta, Etiqueta);
                contenedor.ToolTip.SetTexto(_LEtiqueta, TextoAyuda);

                // Autocompletar is applied before the event handlers are attached.
                if (EsCampoAutocompletar)
                {
                    Autocompletar(box);
                }
                // Top and bottom margins become SeparacionVertical for both controls; the combo
                // keeps a right margin of 25 when MostrarErrorProvider is set and 0 otherwise.
                box.Margin = new Padding(box.Margin.Left, SeparacionVertical, MostrarErrorProvider ? 25 : 0, SeparacionVertical);
                _LEtiqueta.Margin = new Padding(_LEtiqueta.Margin.Left, SeparacionVertical, _LEtiqueta.Margin.Right, SeparacionVertical);

                box.Validated += ActualizaDato;
                box.KeyDown += box_KeyDown;
                // Validating runs Validar below and can cancel the focus change; WinForms raises
                // Validated, and so ActualizaDato, only when validation was not cancelled.
                box.Validating += Validar;
                box.SelectedIndexChanged += new EventHandler(box_SelectedIndexChanged);

                //Se crea el control enfocandolo para no perder los cambios al navegar en el combo con los cursores. Hay que poner una instrucción
                //ya que si no, solo se enfoca el combo la primera vez que accedas a él, pero luego no se vuelve a enfocar.
                box.CreateControl();

                // _Valor must hold the combo before ActualizarDataSource runs, since that method
                // does nothing while _Valor is null.
                _Valor = box;
                // The source is assigned here and again inside ActualizarDataSource, the second
                // time after DisplayMember and ValueMember are set.
                box.DataSource = _DataSource;
                ActualizarDataSource();

                if (_MostrarEtiqueta)
                {
                    AnadirControl(_LEtiqueta, box, pos.X, pos.Y);
                }
                else
                {
                    box.Margin = new Padding(_LEtiqueta.Margin.Left + box.Margin.Left + 15, // no tengo ni idea de donde sale este 15...
                                                box.Margin.Top,
                                                box.Margin.Right,
                                                box.Margin.Bottom);
                    AnadirControl(box, pos.X, pos.Y);
                    contenedor.TLPanel.SetColumnSpan(box, 2);
                }

                // The selection is cleared first, so the combo does not keep whatever item binding
                // selected; a stored start value is then applied over it.
                Valor = null;
                if (_ValorInicial != null)
                {
                    Valor = _ValorInicial;
                }

                return pos;
            }
            /// <summary>
            /// Evento disparado cuando se ha producido un cambio en el combo. El DataSource DEBE ser específicamente un enumerado.
            /// </summary>
            [Obsolete("Utilizar GestorClase.ValorCambiado")]
            [Browsable(true)]
            public event CambioSeleccion_Delegate CambioSeleccion;
            private void box_SelectedIndexChanged(object sender, EventArgs e)
            {
                // The obsolete event fires only when it has subscribers and the container is not
                // suspending updates; OnValorCambiado runs in every case.
                if (CambioSeleccion != null && !_Contenedor.SuspenderActualizaciones)
                {
                    this.CambioSeleccion(this._Contenedor, this, e);
                }
                OnValorCambiado();
            }

            internal override void Validar(object sender, System.ComponentModel.CancelEventArgs e)
            {
                // Hidden fields are never validated, so they cannot block focus changes.
                if (this.Visible == false)
                {
                    return;
                }

                // Error is cleared first, so an earlier message disappears once the value becomes
                // acceptable.
                Error = "";
                if (Obligatorio && Valor == null)
                {
                    e.Cancel = true;
                    Error = string.Format(Resources.GestorClase_Obligatorio, Etiqueta);
                    return;
                }
                // A bound field tries the value on the edited object with true as the third
                // argument; a false result cancels and reports an invalid value.
                if (EnOrigenDatos && !_Contenedor.SetPropiedadObjeto(_Nombre, Valor, true))
                {
                    e.Cancel = true;
                    Error = string.Format(Resources.GestorClase_ValorIncorrecto, Etiqueta);
                    return;
                }
                base.Validar(sender, e);
            }

            private void box_KeyDown(object sender, KeyEventArgs e)
            {
                if (e.KeyValue == 46) //delete
                {
                    // Clearing through Valor means a required field will then fail the null check
                    // in Validar.
                    Valor = null;
                }
            }
            private void ActualizarDataSource()
            {
                if (_Valor != null)
                {
                    // The current value is captured before rebinding and restored afterwards,
                    // since setting DisplayMember, ValueMember or DataSource can change the
                    // combo's selection.
                    var v = Valor;
                    var c = _Valor as KryptonComboBox;
                    c.DisplayMember = _DisplayMember.BindingMember;
                    c.ValueMember = _ValueMember.BindingMember;
                    c.DataSource = _DataSource;
                    Valor = v;
                }
            }
        }

    }
}
