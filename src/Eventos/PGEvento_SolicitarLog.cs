namespace PelveBex.Eventos
{
    /// <summary>
    /// Petición del log del servidor; el servidor contesta con PGEvento_EnviarLog.
    /// </summary>
    public class PGEvento_SolicitarLog : PGEvento
    {
    }
}
