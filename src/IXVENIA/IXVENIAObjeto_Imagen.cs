/*
 * Draws one Image stretched to the object's area; nothing is drawn when no image is set.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace PelveBex.IXVENIA
{
    public class IXVENIAObjeto_Imagen : IXVENIAObjeto
    {
        public Image Imagen { get; set; }

        public IXVENIAObjeto_Imagen() { }

        public IXVENIAObjeto_Imagen(Image imagen)
        {
            this.Imagen = imagen;
        }

        protected override void DibujarObjeto(Graphics g, Rectangle area)
        {
            if (Imagen == null) { return; }
            // These quality settings change the shared Graphics, but Dibujar restores its saved
            // state after this call returns.
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.DrawImage(this.Imagen, area);
        }
    }
}
