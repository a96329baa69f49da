using System.Windows.Forms;

namespace PelveBex
{
    /// <summary>
    /// TableLayoutPanel con doble búfer, para que no parpadee al recolocar los controles.
    /// </summary>
    public class PGTableLayoutPanel : TableLayoutPanel
    {
        public PGTableLayoutPanel()
        {
            DoubleBuffered = true;
        }
    }
}
