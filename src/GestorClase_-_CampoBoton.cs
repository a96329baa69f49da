using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using ComponentFactory.Krypton.Toolkit;

namespace PelveBex
{
    public partial class GestorClase
    {
        /// <summary>
        /// Campo que muestra un botón. Con una lista como valor, el botón abre el editor de la lista
        /// y su texto da el número de elementos. Cada pulsación genera GestorClase.BotonClick.
        /// </summary>
        public class CampoBoton : Campo
        {
            private string _TextoBoton;

            /// <summary>
            /// Pulsación del botón de este campo.
            /// </summary>
            public event Delegate_BotonClick Click;

            public CampoBoton(Campo c) : base(c)
            {
            }

            public CampoBoton()
            {
            }

            public CampoBoton(string rotulo, string propiedad, string textoAyuda, bool enOrigenDatos)
            {
                Etiqueta = rotulo;
                Nombre = propiedad;
                TextoAyuda = textoAyuda;
                EnOrigenDatos = enOrigenDatos;
            }

            /// <summary>
            /// Dato asociado al campo (la PropertyInfo de la lista, por ejemplo).
            /// </summary>
            [XmlIgnore]
            [Browsable(false)]
            public object Extra { get; set; }

            /// <summary>
            /// Texto del botón; vacío muestra el número de elementos de la lista.
            /// </summary>
            [DefaultValue(null)]
            public string TextoBoton
            {
                get { return _TextoBoton; }
                set
                {
                    _TextoBoton = value;
                    if (_Valor != null)
                        _Valor.Text = string.IsNullOrEmpty(value) ? GenerarTextoBotonLista() : value;
                }
            }

            /// <summary>
            /// El valor no lo muestra el botón: se guarda tal cual.
            /// </summary>
            [XmlIgnore]
            public override object Valor
            {
                get { return _ValorInicial; }
                set
                {
                    _ValorInicial = value;
                    if (_Valor != null && string.IsNullOrEmpty(_TextoBoton))
                        _Valor.Text = GenerarTextoBotonLista();
                }
            }

            /// <summary>
            /// "(n elementos)" para una lista; "..." para cualquier otro valor.
            /// </summary>
            public string GenerarTextoBotonLista()
            {
                IList lista = _ValorInicial as IList;
                return lista == null ? "..." : string.Format("({0} elementos)", lista.Count);
            }

            internal override Point CrearControles(GestorClase contenedor, Point pos)
            {
                _Contenedor = contenedor;
                _LEtiqueta = new KryptonLabel();
                _LEtiqueta.AutoSize = true;
                _LEtiqueta.Text = _MostrarEtiqueta ? Etiqueta : "";
                _LEtiqueta.Visible = Visible;
                _LEtiqueta.Dock = DockStyle.Right;
                _LEtiqueta.StateCommon.ShortText.TextH = PaletteRelativeAlign.Far;
                _LEtiqueta.StateCommon.ShortText.TextV = PaletteRelativeAlign.Center;
                _LEtiqueta.Margin = new Padding(MargenEtiqueta.Left, SeparacionVertical, MargenEtiqueta.Right, SeparacionVertical);

                KryptonButton boton = new KryptonButton();
                boton.Enabled = !SoloLectura;
                boton.Visible = Visible;
                boton.Dock = DockStyle.Left;
                boton.AutoSize = true;
                boton.Margin = new Padding(MargenControl.Left, SeparacionVertical, MostrarErrorProvider ? TamanoErrorProvider : 0, SeparacionVertical);
                boton.Click += Boton_Click;
                contenedor.ToolTip.SetTitulo(_LEtiqueta, Etiqueta);
                contenedor.ToolTip.SetTexto(_LEtiqueta, TextoAyuda);
                _Valor = boton;
                boton.Text = string.IsNullOrEmpty(_TextoBoton) ? GenerarTextoBotonLista() : _TextoBoton;

                if (_MostrarEtiqueta)
                {
                    AnadirControl(_LEtiqueta, boton, pos.X, pos.Y);
                }
                else
                {
                    AnadirControl(boton, pos.X, pos.Y);
                    contenedor.TLPanel.SetColumnSpan(boton, 2);
                }
                return pos;
            }

            private void Boton_Click(object sender, EventArgs e)
            {
                if (Click != null)
                    Click(_Contenedor, this, e);
                else if (_ValorInicial is IList && _ValorInicial.GetType().IsGenericType)
                    _Contenedor.ListaValores_Click(_Contenedor, this, e);
                _Contenedor.GenerarEventoBoton(this, e);
            }
        }
    }
}
