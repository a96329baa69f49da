/*
 * Pairs display text with a value for combo-box items. ToString returns the text, which the
 * ComboBox shows. BuscarPorValor scans a standard or Krypton combo's items for the first pair
 * whose Valor equals a given value.
 */
using ComponentFactory.Krypton.Toolkit;
using System;
using System.Windows.Forms;

namespace PelveBex
{
    [Serializable]
    public class ParCombo
    {
        private string _Texto;
        private object _Valor;

        public object Valor
        {
            get { return _Valor; }
            set { _Valor = value; }
        }

        public string Texto
        {
            get { return _Texto; }
            set { _Texto = value; }
        }

        public ParCombo() { }

        public ParCombo(string texto, object valor)
        {
            _Valor = valor;
            _Texto = texto;
        }
        public override string ToString()
        {
            return _Texto;
        }

        /// <summary>
        /// Every item must be a ParCombo, or the foreach cast throws. An item whose Valor is null
        /// throws on Equals. Returns null when nothing matches.
        /// </summary>
        public static ParCombo BuscarPorValor(ComboBox combo, object valor)
        {
            foreach (ParCombo parCombo in combo.Items)
            {
                if (parCombo.Valor.Equals(valor))
                    return parCombo;
            }

            return null;
        }

        /// <summary>
        /// Same scan as the ComboBox overload, with the same rules, for a KryptonComboBox's items.
        /// </summary>
        public static ParCombo BuscarPorValor(KryptonComboBox combo, object valor)
        {
            foreach (ParCombo parCombo in combo.Items)
            {
                if (parCombo.Valor.Equals(valor))
                    return parCombo;
            }

            return null;
        }
    }
}
