namespace PelveBex.Eventos
{
    /// <summary>
    /// Evento de prueba: el servicio que lo recibe lanza una excepción con la descripción del evento.
    /// </summary>
    public class PGEvento_LanzarExcepcion : PGEvento
    {
    }
}
