/*
 * Edits a list-valued property with a ControlCampoLista that shows the list and raises
 * NuevoElemento for items it creates. The list waits in _ValorInicial until CrearControles builds
 * the control; after that, Valor reads and writes the control's Lista. When EnOrigenDatos is set,
 * Validar and AsignarValor push the list into the edited object through SetPropiedadObjeto.
 * Visible also switches this field's row in the container's column tables between absolute and
 * automatic sizing.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;
using System.Collections;
using ComponentFactory.Krypton.Toolkit;
using PelveBex.Controles;

namespace PelveBex
{
    public partial class GestorClase
    {
        /// <summary>
        /// Objeto que contiene un dato de tipo lista.
        /// </summary>
        public class CampoLista : Campo
        {
            /// <summary>
            /// Property the list comes from. It is handed to the control in CrearControles, so it
            /// has to be set before then to reach the control.
            /// </summary>
            private PropertyInfo _PropiedadOrigen;

            public override bool SoloLectura
            {
                get { return _SoloLectura; }
                set
                {
                    _SoloLectura = value;

                    // A value set before CrearControles is applied there, when the control is
                    // built with Enabled set to the opposite of the flag.
                    if (_Valor != null)
                        ((ControlCampoLista)_Valor).Enabled = !value;
                }
            }
            /// <summary>
            /// Referencia a la propiedad que origina este gestor de datos
            /// </summary>
            [XmlIgnore]
            public PropertyInfo PropiedadOrigen
            {
                get { return _PropiedadOrigen; }
                set { _PropiedadOrigen = value; }
            }

            public bool DatosModificados
            {
                // Reads straight from the control, so it only works after CrearControles; before
                // that, _Valor is null and the member access throws.
                get { return ((ControlCampoLista)_Valor).DatosModificados; }
            }
            /// <summary>
            /// Propiedad que indica si el campo es visible o no.
            /// </summary>
            public override bool Visible
            {
                get
                {
                    return base.Visible;
                }
                set
                {
                    base.Visible = value;
                    // Without a container or its column tables, only the base visibility changes.
                    if (_Contenedor == null) return;
                    if (_Contenedor._TablasColumnas == null) return;
                    // Skips silently when the table for _Posicion does not exist (each table holds
                    // two grid columns, so X / 2 picks it); an out-of-range row is swallowed by
                    // the catch.
                    if (_Contenedor._TablasColumnas.Count <= _Posicion.X / 2) return;
                    try
                    {
                        // Shown rows get an absolute height and hidden rows size to their content.
                        // For example, _Posicion (3, 5) changes row 5 of table 1.
                        if (value)
                        {
                            _Contenedor._TablasColumnas[_Posicion.X / 2].RowStyles[_Posicion.Y].SizeType = SizeType.Absolute;
                        }
                        else
                        {
                            _Contenedor._TablasColumnas[_Posicion.X / 2].RowStyles[_Posicion.Y].SizeType = SizeType.AutoSize;
                        }
                    }
                    catch { };
                }
            }


            /// <summary>
            /// Crea un nuevo campo a partir de otro campo
            /// </summary>
            public CampoLista(Campo c)
                : base(c)
            {
                // The constructor body runs after the base copy, so a field copied from another
                // Campo still starts at an _Altura of 150.
                _Altura = 150;
            }

            /// <summary>
            /// Crea una instancia de la clase CampoLista
            /// </summary>
            public CampoLista()
                : base()
            {
                _Altura = 150;
            }

            /// <summary>
            /// Crea una instancia de la clase CampoLista
            /// </summary>
            public CampoLista(string rotulo, string propiedad, string textoAyuda, bool enOrigenDatos)
                : base()
            {
                Etiqueta = rotulo;
                Nombre = propiedad;
                TextoAyuda = textoAyuda;
                EnOrigenDatos = enOrigenDatos;
                _Altura = 150;
            }

            /// <summary>
            /// Returns pos unchanged. PropiedadOrigen and TipoBase are passed to the control before
            /// its handle is created. _Valor is set before the initial list is applied, so Valor
            /// reaches the control.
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
                ControlCampoLista box = new ControlCampoLista();
                box.Text = "";
                box.Location = new Point(0, 0);;
                box.Visible = Visible;
                box.Dock = DockStyle.Fill;
                box.Enabled = !_SoloLectura;
                
                box.Margin = MargenControl;
                box.PropiedadOrigen = PropiedadOrigen;
                box.TipoDato = TipoBase;
                box.NuevoElemento += new ControlCampoLista.Delegate_NuevoElemento(OnClickNuevoElemento);

                contenedor.ToolTip.SetTitulo(_LEtiqueta, Etiqueta);
                contenedor.ToolTip.SetTexto(_LEtiqueta, TextoAyuda);

                // The right margin is 25 when MostrarErrorProvider is set, otherwise 0. Top and
                // bottom use SeparacionVertical.
                box.Margin = new Padding(box.Margin.Left, SeparacionVertical, MostrarErrorProvider ? 25 : 0, SeparacionVertical);
                _LEtiqueta.Margin = new Padding(_LEtiqueta.Margin.Left, SeparacionVertical, _LEtiqueta.Margin.Right, SeparacionVertical);

                _Valor = box;

                box.CreateControl();

                //Añadir todo a la tabla                
                if (_MostrarEtiqueta)
                {
                    box.Titulo = "";
                    AnadirControl(_LEtiqueta, box, pos.X, pos.Y);
                }
                else
                {
                    box.Titulo = Etiqueta;
                    box.Margin = new Padding(_LEtiqueta.Margin.Left + box.Margin.Left + 5, box.Margin.Top, box.Margin.Right, box.Margin.Bottom);
                    AnadirControl(box, pos.X, pos.Y);
                    contenedor.TLPanel.SetColumnSpan(box, 2);
                }

                box.Validated += new EventHandler(ActualizaDato);
                // A cancelled Validating keeps focus on the list until the edited object accepts
                // it.
                box.Validating += new CancelEventHandler(Validar);

                //Se asigna el valor inicial
                if (_ValorInicial != null)
                    Valor = _ValorInicial;
                
                return pos;
            }

            void OnClickNuevoElemento(object sender, object nuevoElemento)
            {
                // Passes the item the control created on to this field's own NuevoElemento
                // handling.
                OnNuevoElemento(nuevoElemento);
            }            

            internal override void Validar(object sender, CancelEventArgs e)
            {
                if (!Visible) return;

                // The current list is offered to the edited object with the third argument true. A
                // rejection cancels validation and sets the GestorClase_ValorIncorrecto message
                // formatted with the label.
                if (EnOrigenDatos && !_Contenedor.SetPropiedadObjeto(_Nombre, Valor, true))
                {
                    e.Cancel = true;
                    Error = string.Format(Properties.Resources.GestorClase_ValorIncorrecto, Etiqueta);
                    return;
                }

                base.Validar(sender, e);
            }

            [XmlIgnore]
            public override object Valor
            {
                get
                {
                    // Once the control is built, its Lista is the value, not the pending object.
                    if (_Valor != null)
                        return ((ControlCampoLista)_Valor).Lista;
                    else
                    {
                        if (_ValorInicial == null)
                            return null;

                        return _ValorInicial;
                    }
                }
                set
                {
                    // A non-null value that is not an IList reaches the control as null through
                    // the as cast.
                    if (_Valor != null)
                    {
                        //Evitar que sea null
                        if (value != null)
                            ((ControlCampoLista)_Valor).Lista = value as IList;
                    }
                    else
                    {
                        // The value is kept as given until CrearControles applies it.
                        _ValorInicial = value;
                    }
                }
            }

            internal override void AsignarValor()
            {
                // Writes the list to the edited object after the base update, with the third
                // argument false; the result is not checked.
                base.AsignarValor();

                if (EnOrigenDatos)
                {
                    _Contenedor.SetPropiedadObjeto(_Nombre, Valor, false);
                }
            }
        }
    }
}
