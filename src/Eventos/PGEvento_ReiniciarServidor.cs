namespace PelveBex.Eventos
{
    /// <summary>
    /// Petición para reiniciar el programa servidor.
    /// </summary>
    public class PGEvento_ReiniciarServidor : PGEvento
    {
    }
}
