// Sustituto de la biblioteca de captura de webcam que usa PelveBex.Controles.PGImportarImagen
// (botón "Capturar"). Es un dispositivo: este sustituto no encuentra ninguna cámara, así que
// Inicializar devuelve false y la captura no empieza.
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Captura de vídeo de una webcam sobre un control. Sin cámara: no inicializa.
/// </summary>
public class WebCam
{
    /// <summary>
    /// Conecta la primera cámara y la dibuja sobre el control dado. Sin cámara devuelve false.
    /// </summary>
    public bool Inicializar(Control destino)
    {
        return false;
    }

    /// <summary>
    /// Desconecta la cámara (nada que hacer sin cámara).
    /// </summary>
    public void Finalizar()
    {
    }

    /// <summary>
    /// Tamaño del vídeo de la cámara (vacío sin cámara).
    /// </summary>
    public Size TamanoVideo
    {
        get { return Size.Empty; }
    }

    /// <summary>
    /// Coloca el vídeo en el control (nada que mostrar sin cámara).
    /// </summary>
    public void MostrarVideo(Point ubicacion, Size tamano, bool mostrar)
    {
    }

    /// <summary>
    /// Fotograma actual; null sin cámara.
    /// </summary>
    public Image CapturarFrame()
    {
        return null;
    }
}
