/*
 * Turns the plain combo field into one the user can type into, with suggestions taken from its
 * items. It reuses CampoCombo entirely, overriding only the autocomplete flag and the hook that
 * configures the KryptonComboBox.
 */
using ComponentFactory.Krypton.Toolkit;
using System.Windows.Forms;

namespace PelveBex
{
    public partial class GestorClase
    {
        /// <summary>
        /// Combo en el que se puede escribir: sugiere y completa con los elementos de la lista.
        /// </summary>
        public class CampoComboAutoCompletar : CampoCombo
        {
            public CampoComboAutoCompletar(Campo c) : base(c)
            {
            }

            public CampoComboAutoCompletar()
            {
            }

            public CampoComboAutoCompletar(string rotulo, string propiedad, string textoAyuda, object dataSource, string displayMember, string valueMember, bool enOrigenDatos)
                : base(rotulo, propiedad, textoAyuda, dataSource, displayMember, valueMember, enOrigenDatos)
            {
            }

            protected override bool EsCampoAutocompletar
            {
                get { return true; }
            }

            /// <summary>
            /// Sets the box to DropDown so the user can type free text. SuggestAppend then
            /// completes that text from the combo's own list items, not from an outside source.
            /// </summary>
            protected override void Autocompletar(KryptonComboBox box)
            {
                box.DropDownStyle = ComboBoxStyle.DropDown;
                box.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                box.AutoCompleteSource = AutoCompleteSource.ListItems;
            }
        }
    }
}
