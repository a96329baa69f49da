namespace PelveBex.Eventos
{
    /// <summary>
    /// Petición del estado de los servicios; el servidor contesta con PGEvento_InformacionServicios.
    /// </summary>
    public class PGEvento_SolicitarInformacionServicios : PGEvento
    {
    }
}
