/*
 * A trackbar that cannot take focus, because its constructor clears the Selectable style; painting
 * is left to the base class.
 */
using System.Windows.Forms;

namespace PelveBex.IXVENIA
{    
    public class SNCTrackbar : PelveBex.Trackbar.TrackBar
    {
        public SNCTrackbar()
        {
            SetStyle(ControlStyles.Selectable, false);            
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);            
        }
    }    
}
