namespace PelveBex.Eventos
{
    /// <summary>
    /// Petición de la cadena de conexión a la BD; el servidor contesta a su Origen con PGEvento_InformarConexionBD.
    /// </summary>
    public class PGEvento_SolicitarConexionBD : PGEventoIP
    {
    }
}
