/*
 * Holds an image field's value and pushes it to the data source: validation calls
 * SetPropiedadObjeto with true and rejects the edit when that returns false, and assignment calls
 * it with false after the base step.
 */
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using PelveBex.Controles;

namespace PelveBex
{
    public partial class GestorClase
    {
        public partial class CampoImagen
        {
            /// <summary>
            /// Imagen del campo (null si no hay).
            /// </summary>
            [XmlIgnore]
            public override object Valor
            {
                get
                {
                    // Until the import control exists in _Valor, the image is kept in
                    // _ValorInicial, as DestruirControles also does.
                    if (_Valor == null)
                        return _ValorInicial;
                    return ((PGImportarImagen)_Valor).Imagen;
                }
                // Once the control exists, a value that is not an Image becomes null through the
                // as cast.
                set
                {
                    if (_Valor == null)
                    {
                        _ValorInicial = value;
                        return;
                    }
                    ((PGImportarImagen)_Valor).Imagen = value as Image;
                }
            }

            internal override void Validar(object sender, CancelEventArgs e)
            {
                // Hidden fields skip all checks.
                if (!Visible)
                    return;
                Error = "";
                // On rejection the field shows a message built from its label, cancels the edit
                // and skips the base validation.
                if (EnOrigenDatos && !_Contenedor.SetPropiedadObjeto(_Nombre, Valor, true))
                {
                    e.Cancel = true;
                    Error = string.Format(Properties.Resources.GestorClase_ValorIncorrecto, Etiqueta);
                    return;
                }
                base.Validar(sender, e);
            }

            internal override void AsignarValor()
            {
                base.AsignarValor();
                if (EnOrigenDatos)
                    _Contenedor.SetPropiedadObjeto(_Nombre, Valor, false);
            }
        }
    }
}
