using System.Windows.Forms;

namespace PelveBex
{
    /// <summary>
    /// FlowLayoutPanel con doble búfer, para que no parpadee al añadir muchos controles.
    /// </summary>
    public class PGFlowLayoutPanel : FlowLayoutPanel
    {
        public PGFlowLayoutPanel()
        {
            DoubleBuffered = true;
        }
    }
}
