/*
 * Edits an image field with a PGImportarImagen control placed in the container's table.
 * CrearControles builds the label and control, wires the control's Validated event to
 * ActualizaDato and its ImagenModificada event to OnValorCambiado, and then applies any pending
 * _ValorInicial through Valor. ValorInicial is a typed view over Valor.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;
using ComponentFactory.Krypton.Toolkit;
using PelveBex.Controles;

namespace PelveBex
{
    public partial class GestorClase
    {
        /// <summary>
        /// Objeto que contiene un dato de tipo imagen.
        /// </summary>
        public partial class CampoImagen : Campo
        {
            /// <summary>
            /// Valor Inicial del campo
            /// </summary>
            [XmlIgnore]
            public Image ValorInicial
            {
                get
                {
                    // Any Valor that is not an Image, including null, reads back as null.
                    return Valor as Image;
                }
                set
                {
                    Valor = value;
                }
            }

            /// <summary>
            /// Text shown on the control. When the label is hidden, it is also used as the
            /// control's tooltip title.
            /// </summary>
            private string _TextoCheck = "";
            
            
            /// <summary>
            /// Crea un nuevo campo a partir de otro campo
            /// </summary>
            public CampoImagen(Campo c)
                : base(c)
            { }

            /// <summary>
            /// Crea una instancia de la clase CampoImagen
            /// </summary>
            public CampoImagen()
                : base()
            { }

            /// <summary>
            /// Crea una instancia de la clase CampoImagen
            /// </summary>
            public CampoImagen(string rotulo, string propiedad, string textoAyuda, bool enOrigenDatos)
                : base()
            {
                Etiqueta = rotulo;
                Nombre = propiedad;
                TextoAyuda = textoAyuda;                
                EnOrigenDatos = enOrigenDatos;
            }

            /// <summary>
            /// Returns pos unchanged. _Valor is set before the initial value is applied, so the
            /// final Valor assignment targets the control.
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
                PGImportarImagen box = new PGImportarImagen();
                box.Text = _TextoCheck;
                box.Location = new Point(0, 0);
                box.Enabled = !SoloLectura;
                box.Visible = Visible;
                // Docked left instead of filling the cell, so the control keeps the halved width
                // set below instead of stretching across.
                box.Dock = DockStyle.Left;
                box.Margin = MargenControl;
                // Halves the control's own starting size; for example, 200 by 100 becomes 100 by
                // 50.
                box.Height = box.Height / 2;
                box.Width = box.Width / 2;

                contenedor.ToolTip.SetTitulo(_LEtiqueta, Etiqueta);
                contenedor.ToolTip.SetTexto(_LEtiqueta, TextoAyuda);

                // Without a label, the label is not added to the table, so the title and help text
                // go on the control itself.
                if (!_MostrarEtiqueta)
                {
                    contenedor.ToolTip.SetTitulo(box, _TextoCheck);
                    contenedor.ToolTip.SetTexto(box, TextoAyuda);
                }

                // The right margin is 25 when MostrarErrorProvider is set, otherwise 0. Top and
                // bottom use SeparacionVertical.
                box.Margin = new Padding(box.Margin.Left, SeparacionVertical, MostrarErrorProvider ? 25 : 0, SeparacionVertical);
                _LEtiqueta.Margin = new Padding(_LEtiqueta.Margin.Left, SeparacionVertical, _LEtiqueta.Margin.Right, SeparacionVertical);

                box.Validated += new EventHandler(ActualizaDato);
                box.ImagenModificada += new PGImportarImagen.Delegate_ImagenModificada(box_ImagenModificada);                
                _Valor = box;
                
                //Añadir todo a la tabla                
                if (_MostrarEtiqueta)
                    AnadirControl(_LEtiqueta, box, pos.X, pos.Y);
                else
                {
                    // Without a label, the control spans both columns and is indented by the
                    // label's left margin, its own left margin and 15 more.
                    box.Margin = new Padding(_LEtiqueta.Margin.Left + box.Margin.Left + 15, box.Margin.Top, box.Margin.Right, box.Margin.Bottom);
                    AnadirControl(box, pos.X, pos.Y);
                    contenedor.TLPanel.SetColumnSpan(box, 2);
                }

                //Se asigna el valor inicial
                if (_ValorInicial != null)
                    Valor = _ValorInicial;
                
                return pos;
            }

            void box_ImagenModificada(object sender)
            {
                // Any image change inside the control is reported as a change of this field's
                // value.
                OnValorCambiado();
            }
        }
    }
}
