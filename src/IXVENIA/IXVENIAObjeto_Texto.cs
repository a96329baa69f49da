/*
 * Text item drawn by PGTextoCompuesto.Pintar with the stored ParametrosPintado, in pixel-fixed
 * mode from construction.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PelveBex.IXVENIA
{
    public class IXVENIAObjeto_Texto : IXVENIAObjeto
    {
        private PGTextoCompuesto _TextoCompuesto = new PGTextoCompuesto();
        private PGTextoCompuesto.ParametrosPintado _Parametros = new PGTextoCompuesto.ParametrosPintado();

        public IXVENIAObjeto_Texto()
        {
            // Pixel-fixed, so the text keeps its on-screen size at any zoom.
            this.AreaFijaEnPixels = true;
        }

        public PGTextoCompuesto.ParametrosPintado Parametros
        {
            get { return _Parametros; }
            set { _Parametros = value; }
        }

        public PGTextoCompuesto TextoCompuesto
        {
            get { return _TextoCompuesto; }
            set { _TextoCompuesto = value; }
        }

        protected override void DibujarObjeto(Graphics g, Rectangle area)
        {
            // With a parent, Area is replaced at draw time by the parent's size times zoom at
            // (0,0), so this pixel-unit box matches the parent's on-screen size. Example: a 100×50
            // parent at zoom 2 gives a 200×100 area.
            if (this.Padre != null)
            {
                this.Area = new RectangleF(0, 0, this.Padre.Ancho * this.ZoomX, this.Padre.Alto * this.ZoomY);
                area = Rectangle.Round(Area);
            }
            PGTextoCompuesto.Pintar(g, _TextoCompuesto, area, true, area.Size, _Parametros);
        }


    }
}
