/*
 * A column-break marker for GestorClase's field layout: it creates no control and only moves the
 * layout position to the top of the next pair of columns.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace PelveBex
{
    public partial class GestorClase
    {
        /// <summary>
        /// Un control especial que indicará al gestor que se ponga en la siguiente columna.
        /// </summary>
        public class CampoSaltoColumna : CampoRotulo
        {
            float? _PorcentajeAncho = null;

            public CampoSaltoColumna()
            {
            }
            public CampoSaltoColumna(float porcentajeAncho)
            {
                _PorcentajeAncho = porcentajeAncho;
            }
            /// <summary>
            /// Optional width percentage, null unless given by the one-argument constructor or this
            /// setter.
            /// </summary>
            public float? PorcentajeAncho
            {
                get { return _PorcentajeAncho; }
                set { _PorcentajeAncho = value; }
            }
            /// <summary>
            /// Adds no control; X moves forward by 2, one label column plus one control column, and
            /// Y goes back to row 0.
            /// </summary>
            internal override Point CrearControles(GestorClase contenedor, Point pos)
            {
                _Contenedor = contenedor;

                pos.X+=2;
                pos.Y = 0;
                return pos;
            }
            [XmlIgnore]
            public override object Valor { get; set; }
            /// <summary>
            /// Fixed display text for the marker.
            /// </summary>
            public override string ToString()
            {
                return "Salto de columna";
            }
        }


    }
}
