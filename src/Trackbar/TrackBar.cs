namespace PelveBex.Trackbar
{
    /// <summary>
    /// Barra de desplazamiento del framework (base de SNCTrackbar).
    /// </summary>
    public class TrackBar : System.Windows.Forms.TrackBar
    {
    }
}
