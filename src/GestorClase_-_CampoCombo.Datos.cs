/*
 * Value and data-source properties of the combo field. While no combo control exists (_Valor is
 * null), Valor reads and writes _ValorInicial. Once the KryptonComboBox exists, reading maps the
 * selected item through ValorElemento, and writing searches the items for a matching value.
 * Setting DataSource, DisplayMember or ValueMember calls ActualizarDataSource each time so the
 * combo is rebound. AsignarValor also pushes the current value into the edited object's property
 * when the field belongs to the data source.
 */
using ComponentFactory.Krypton.Toolkit;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;

namespace PelveBex
{
    public partial class GestorClase
    {
        /// <summary>
        /// Cambio de selección de un campo combo (obsoleto: usar GestorClase.ValorCambiado).
        /// </summary>
        public delegate void CambioSeleccion_Delegate(object sender, CampoCombo campo, EventArgs e);

        public partial class CampoCombo
        {
            #region Propiedades

            /// <summary>
            /// Valor del elemento elegido (según ValueMember), o null sin selección. Asignar null
            /// quita la selección.
            /// </summary>
            [XmlIgnore]
            public override object Valor
            {
                get
                {
                    // Before the controls are created, the stored initial value stands in for the
                    // selection.
                    if (_Valor == null)
                        return _ValorInicial;
                    KryptonComboBox combo = (KryptonComboBox)_Valor;
                    // An empty selection reads as null, not as the initial value.
                    if (combo.SelectedIndex < 0)
                        return null;
                    return ValorElemento(combo.SelectedItem);
                }
                set
                {
                    if (_Valor == null)
                    {
                        _ValorInicial = value;
                        return;
                    }
                    KryptonComboBox combo = (KryptonComboBox)_Valor;
                    if (value != null)
                    {
                        for (int i = 0; i < combo.Items.Count; i++)
                        {
                            object valorElemento = ValorElemento(combo.Items[i]);
                            // An item matches by Equals, or by equal ToString text when the types
                            // differ. For example, assigning the string "5" selects an item whose
                            // value is the int 5.
                            if (Equals(valorElemento, value) ||
                                (valorElemento != null && valorElemento.GetType() != value.GetType() && valorElemento.ToString() == value.ToString()))
                            {
                                // The first matching item wins, so a later item with the same
                                // value is never selected by this setter.
                                combo.SelectedIndex = i;
                                return;
                            }
                        }
                    }
                    // Null, or a value that matches no item, clears the selection.
                    combo.SelectedIndex = -1;
                }
            }

            /// <summary>
            /// Origen de los elementos: lista, DataTable o cualquier origen que acepte un ComboBox.
            /// </summary>
            [AttributeProvider(typeof(IListSource))]
            [DefaultValue((string)null)]
            [XmlIgnore]
            public object DataSource
            {
                get { return _DataSource; }
                set
                {
                    _DataSource = value;
                    ActualizarDataSource();
                }
            }

            [Editor("System.Windows.Forms.Design.DataMemberFieldEditor", typeof(UITypeEditor))]
            public string DisplayMember
            {
                get { return _DisplayMember.BindingMember; }
                set
                {
                    // BindingMemberInfo keeps the member path, and the getter returns it as text
                    // through BindingMember.
                    _DisplayMember = new System.Windows.Forms.BindingMemberInfo(value);
                    ActualizarDataSource();
                }
            }

            [Editor("System.Windows.Forms.Design.DataMemberFieldEditor", typeof(UITypeEditor))]
            public string ValueMember
            {
                get { return _ValueMember.BindingMember; }
                set
                {
                    _ValueMember = new System.Windows.Forms.BindingMemberInfo(value);
                    ActualizarDataSource();
                }
            }

            #endregion

            #region Funciones

            /// <summary>
            /// Valor de un elemento según ValueMember (el propio elemento si no hay).
            /// </summary>
            private object ValorElemento(object elemento)
            {
                // Without a ValueMember, each item is its own value.
                if (elemento == null || string.IsNullOrEmpty(_ValueMember.BindingMember))
                    return elemento;
                // Find is called with ignoreCase set to true, so the member name matches
                // regardless of letter case.
                PropertyDescriptor propiedad = TypeDescriptor.GetProperties(elemento).Find(_ValueMember.BindingMember, true);
                // If this item has no property with that name, the item itself is returned instead
                // of failing.
                return propiedad == null ? elemento : propiedad.GetValue(elemento);
            }

            /// <summary>
            /// Las subclases con autocompletado devuelven true.
            /// </summary>
            protected virtual bool EsCampoAutocompletar
            {
                get { return false; }
            }

            /// <summary>
            /// Prepara el autocompletado del combo (sobrecargar).
            /// </summary>
            protected virtual void Autocompletar(KryptonComboBox box)
            {
            }

            internal override void AsignarValor()
            {
                base.AsignarValor();
                // Only fields marked EnOrigenDatos write back to the object, and they do so after
                // the base assignment, passing the value Valor reads at that moment.
                if (EnOrigenDatos)
                    _Contenedor.SetPropiedadObjeto(_Nombre, Valor, false);
            }

            #endregion
        }
    }
}
