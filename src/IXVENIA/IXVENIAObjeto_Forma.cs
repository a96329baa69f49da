/*
 * Draws a rectangle or ellipse filling the area that Dibujar passes in, with fill and border
 * colours and border width set through properties.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PelveBex.IXVENIA
{
    public class IXVENIAObjeto_Forma : IXVENIAObjeto
    {
        private TipoForma _Forma = TipoForma.Rectangulo;
        private Color _ColorFondo = Color.LightBlue;
        private Color _ColorBorde = Color.DarkBlue;
        private float _AnchoBorde = 1;

        public enum TipoForma { Rectangulo, Circulo }

        /// <summary>
        /// Color del borde de la forma
        /// </summary>
        public Color ColorBorde
        {
            get { return _ColorBorde; }
            set { _ColorBorde = value; }
        }

        /// <summary>
        /// Color de fondo de la forma
        /// </summary>
        public Color ColorFondo
        {
            get { return _ColorFondo; }
            set { _ColorFondo = value; }
        }

        /// <summary>
        /// //Grosor del borde en Pixeles
        /// </summary>
        public float AnchoBorde
        {
            get { return _AnchoBorde; }
            set { _AnchoBorde = value; }
        }

        /// <summary>
        /// A new Pen is built on each access from the current colour and width. The width is in
        /// object units, so it equals pixels only under AreaFijaEnPixels.
        /// </summary>
        private Pen PenForma
        {
            get { return new Pen(_ColorBorde, _AnchoBorde); }
        }

        private Brush BrushForma
        {
            get { return new SolidBrush(_ColorFondo); }
        }

        public TipoForma Forma
        {
            get { return _Forma; }
            set { _Forma = value; }
        }


        /// <summary>
        /// While Brillar is on, the fill is skipped so the base class's highlight gradient stays
        /// visible; the border is still drawn.
        /// </summary>
        protected override void DibujarObjeto(Graphics g, Rectangle area)
        {
            if (this.Forma == TipoForma.Rectangulo)
            {
                if (!Brillar)
                {
                    g.FillRectangle(BrushForma, area);
                }
                g.DrawRectangle(PenForma, area);
            }
            else if (this.Forma == TipoForma.Circulo)
            {
                if (!Brillar)
                {
                    g.FillEllipse(BrushForma, area);
                }
                g.DrawEllipse(PenForma, area);
            }
        }

    }
}
