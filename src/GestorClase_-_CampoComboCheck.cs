/*
 * A multi-select field backed by a CheckedListBox whose items are ParCombo pairs taken from the
 * data source. Until CrearControles stores the list in _Valor, reading or writing Valor only keeps
 * _ValorInicial. CrearControles then fills the items and re-applies that pending value, which
 * checks the matching items. Changing the data source or its members later refills the list and
 * keeps the checks whose values still exist. Validation rejects an empty selection when the field
 * is Obligatorio. AsignarValor writes the list of checked values to the bound object's property.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using ComponentFactory.Krypton.Toolkit;
using PelveBex.Controles;
using PelveBex.Properties;

namespace PelveBex
{
    public partial class GestorClase
    {
        /// <summary>
        /// Selección múltiple: una lista de elementos con casilla. El valor es la lista
        /// (List&lt;object&gt;) de los valores marcados.
        /// </summary>
        public class CampoComboCheck : Campo
        {
            /// <summary>
            /// These are written straight from the constructor. The public setters also refill the
            /// list, but only once the list exists.
            /// </summary>
            private object _DataSource;
            private string _DisplayMember;
            private string _ValueMember;

            /// <summary>
            /// Número máximo de elementos visibles sin desplazamiento.
            /// </summary>
            private const int ElementosVisibles = 6;

            public CampoComboCheck(Campo c) : base(c)
            {
            }

            public CampoComboCheck()
            {
            }

            /// <summary>
            /// Sets the fields directly rather than through the properties. ActualizarElementos
            /// would return at once anyway here, because _Valor is still null.
            /// </summary>
            public CampoComboCheck(string rotulo, string propiedad, string textoAyuda, object dataSource, string displayMember, string valueMember, bool enOrigenDatos)
            {
                Etiqueta = rotulo;
                Nombre = propiedad;
                TextoAyuda = textoAyuda;
                _DataSource = dataSource;
                _DisplayMember = displayMember;
                _ValueMember = valueMember;
                EnOrigenDatos = enOrigenDatos;
            }

            #region Propiedades

            [XmlIgnore]
            [DefaultValue((string)null)]
            public object DataSource
            {
                get { return _DataSource; }
                set
                {
                    _DataSource = value;
                    // Refills immediately. Before the controls exist this does nothing, so
                    // DataSource, DisplayMember and ValueMember can be assigned in any order.
                    ActualizarElementos();
                }
            }

            public string DisplayMember
            {
                get { return _DisplayMember; }
                set
                {
                    _DisplayMember = value;
                    ActualizarElementos();
                }
            }

            public string ValueMember
            {
                get { return _ValueMember; }
                set
                {
                    _ValueMember = value;
                    ActualizarElementos();
                }
            }

            /// <summary>
            /// Valores de los elementos marcados.
            /// </summary>
            [XmlIgnore]
            [Browsable(false)]
            public List<object> Valores
            {
                get
                {
                    CheckedListBox lista = _Valor as CheckedListBox;
                    // Before the list exists, returns the pending initial value copied into a new
                    // list. A value that is not enumerable, including null, gives an empty list.
                    if (lista == null)
                        return (_ValorInicial as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
                    // The cast holds because ActualizarElementos only adds ParCombo items. The
                    // values come out in list order, not in the order they were assigned.
                    return lista.CheckedItems.Cast<ParCombo>().Select(p => p.Valor).ToList();
                }
            }

            /// <summary>
            /// Textos de los elementos marcados.
            /// </summary>
            [XmlIgnore]
            [Browsable(false)]
            public List<object> ValoresTexto
            {
                get
                {
                    CheckedListBox lista = _Valor as CheckedListBox;
                    // Unlike Valores, there is no fallback to the pending value: before the list
                    // exists this is always empty.
                    if (lista == null)
                        return new List<object>();
                    return lista.CheckedItems.Cast<ParCombo>().Select(p => (object)p.Texto).ToList();
                }
            }

            /// <summary>
            /// Lista de los valores marcados; asignar una colección marca sus valores.
            /// </summary>
            [XmlIgnore]
            public override object Valor
            {
                get
                {
                    // After the controls exist, each read builds a new list, so changing the
                    // returned list does not change any checks.
                    return _Valor == null ? _ValorInicial : Valores;
                }
                set
                {
                    CheckedListBox lista = _Valor as CheckedListBox;
                    if (lista == null)
                    {
                        _ValorInicial = value;
                        return;
                    }
                    // Values are compared as strings. For example, with item values 1, 2 and 3,
                    // assigning new[] { 1, 2 } checks the first two and clears the third. A plain
                    // string is not treated as a collection, so assigning one clears every check.
                    List<string> marcados = value is IEnumerable && !(value is string)
                        ? (value as IEnumerable).Cast<object>().Select(v => Convert.ToString(v)).ToList()
                        : new List<string>();
                    for (int i = 0; i < lista.Items.Count; i++)
                        lista.SetItemChecked(i, marcados.Contains(Convert.ToString(((ParCombo)lista.Items[i]).Valor)));
                }
            }

            #endregion

            #region Funciones

            /// <summary>
            /// Rellena la lista desde el origen conservando los valores marcados.
            /// </summary>
            private void ActualizarElementos()
            {
                CheckedListBox lista = _Valor as CheckedListBox;
                if (lista == null)
                    return;
                // The checked values are read before Clear, because clearing the items loses their
                // check state.
                List<object> marcados = Valores;
                lista.Items.Clear();
                // Each element is cast to ParCombo, which is what Valores and the Valor setter
                // rely on.
                foreach (ParCombo elemento in PGGrupoRadioButtons.DarElementos(_DataSource, _DisplayMember, _ValueMember))
                    lista.Items.Add(elemento);
                // The height is the item count clamped to 1..6 rows, plus 4. For example, 0 items
                // give one empty row, and 10 items give 6 rows with a scrollbar.
                lista.Height = Math.Min(Math.Max(lista.Items.Count, 1), ElementosVisibles) * lista.ItemHeight + 4;
                // Restores the checks. Values that are no longer present in the refilled source
                // are dropped.
                Valor = marcados;
            }

            internal override Point CrearControles(GestorClase contenedor, Point pos)
            {
                _Contenedor = contenedor;
                _LEtiqueta = new KryptonLabel();
                _LEtiqueta.AutoSize = true;
                _LEtiqueta.Text = _MostrarEtiqueta ? Etiqueta : "";
                _LEtiqueta.Visible = Visible;
                _LEtiqueta.Dock = DockStyle.Right;
                _LEtiqueta.StateCommon.ShortText.TextH = PaletteRelativeAlign.Near;
                _LEtiqueta.StateCommon.ShortText.TextV = PaletteRelativeAlign.Near;
                _LEtiqueta.Margin = new Padding(MargenEtiqueta.Left, SeparacionVertical, MargenEtiqueta.Right, SeparacionVertical);

                CheckedListBox lista = new CheckedListBox();
                lista.CheckOnClick = true;
                // Without this the list would round the height set in ActualizarElementos to whole
                // rows.
                lista.IntegralHeight = false;
                lista.Enabled = !SoloLectura;
                lista.Visible = Visible;
                lista.Dock = DockStyle.Fill;
                lista.Margin = new Padding(MargenControl.Left, SeparacionVertical, MostrarErrorProvider ? TamanoErrorProvider : 0, SeparacionVertical);
                // WinForms raises ItemCheck before it applies the new state. Anything that reads
                // Valores during OnValorCambiado therefore still sees the previous selection.
                lista.ItemCheck += Lista_ItemCheck;
                lista.Validating += Validar;
                lista.Validated += ActualizaDato;
                contenedor.ToolTip.SetTitulo(_LEtiqueta, Etiqueta);
                contenedor.ToolTip.SetTexto(_LEtiqueta, TextoAyuda);

                // The order matters here. Once _Valor is set, the Valor setter works on the list
                // instead of on _ValorInicial. The items must exist before that value is assigned,
                // or there would be nothing to check.
                object valorInicial = _ValorInicial;
                _Valor = lista;
                ActualizarElementos();
                Valor = valorInicial;

                if (_MostrarEtiqueta)
                {
                    AnadirControl(_LEtiqueta, lista, pos.X, pos.Y);
                }
                else
                {
                    AnadirControl(lista, pos.X, pos.Y);
                    // Without a label, the list spans both columns of the layout panel.
                    contenedor.TLPanel.SetColumnSpan(lista, 2);
                }
                // Returns the same point it was given.
                return pos;
            }

            private void Lista_ItemCheck(object sender, ItemCheckEventArgs e)
            {
                OnValorCambiado();
            }

            internal override void Validar(object sender, CancelEventArgs e)
            {
                // Hidden fields are never validated, so they cannot block focus changes.
                if (!Visible)
                    return;
                Error = "";
                // A required field with nothing checked cancels validation and reports the
                // required-field message.
                if (Obligatorio && Valores.Count == 0)
                {
                    e.Cancel = true;
                    Error = string.Format(Resources.GestorClase_Obligatorio, Etiqueta);
                    return;
                }
                base.Validar(sender, e);
            }

            internal override void AsignarValor()
            {
                base.AsignarValor();
                // The bound property receives the List<object> of checked values.
                if (EnOrigenDatos)
                    _Contenedor.SetPropiedadObjeto(_Nombre, Valor, false);
            }

            #endregion
        }
    }
}
