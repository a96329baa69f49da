/*
 * A CampoCombo with a fixed data source of two ParCombo pairs, Sí mapped to true and No to false,
 * which every constructor sets up. The Valor setter also maps text forms to booleans before
 * handing the value to the combo.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using PelveBex.Properties;

namespace PelveBex
{
    public partial class GestorClase
    {
        /// <summary>
        /// Elección Sí / No / vacío. El valor es true, false o null (sin selección; la tecla
        /// Suprimir la quita).
        /// </summary>
        public class CampoSiNo : CampoCombo
        {
            public CampoSiNo(Campo c) : base(c)
            {
                // Called after the base constructor, so the fixed options replace any data source
                // it set.
                AsignarOpciones();
            }

            public CampoSiNo()
            {
                AsignarOpciones();
            }

            public CampoSiNo(string rotulo, string propiedad, string textoAyuda, bool enOrigenDatos)
            {
                Etiqueta = rotulo;
                Nombre = propiedad;
                TextoAyuda = textoAyuda;
                EnOrigenDatos = enOrigenDatos;
                AsignarOpciones();
            }

            /// <summary>
            /// Acepta también los textos "1"/"true" y "0"/"false".
            /// </summary>
            [XmlIgnore]
            public override object Valor
            {
                get { return base.Valor; }
                set
                {
                    // Only strings are converted. For example, "1" or "TRUE" becomes true, "0" or
                    // "False" becomes false, and any other string, "" included, becomes null.
                    // Values that are not strings pass through unchanged.
                    string texto = value as string;
                    if (texto != null)
                        value = texto == "1" || texto.ToLower() == "true" ? true : texto == "0" || texto.ToLower() == "false" ? (object)false : null;
                    base.Valor = value;
                }
            }

            private void AsignarOpciones()
            {
                // Assigns the fields directly instead of going through the public properties.
                _DataSource = new List<ParCombo>
                {
                    new ParCombo(Resources.GestorClase_CampoSiNo_Si, true),
                    new ParCombo(Resources.GestorClase_CampoSiNo_No, false)
                };
                // "Texto" and "Valor" are the ParCombo members that the combo displays and
                // returns.
                _DisplayMember = new System.Windows.Forms.BindingMemberInfo("Texto");
                _ValueMember = new System.Windows.Forms.BindingMemberInfo("Valor");
            }
        }
    }
}
