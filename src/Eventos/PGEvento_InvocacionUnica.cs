namespace PelveBex.Eventos
{
    /// <summary>
    /// Clase base de los eventos que un servicio no encola dos veces: si ya hay uno del mismo tipo pendiente, el nuevo se descarta.
    /// </summary>
    public abstract class PGEvento_InvocacionUnica : PGEvento
    {
    }
}
