using PelveBex.Eventos;

namespace ServicioEjemplo
{
    /// <summary>
    /// Evento que un cliente envía por TCP al servicio de ejemplo; el servicio contesta a su
    /// Origen con PGEvento_RespuestaSaludoEjemplo.
    /// </summary>
    public class PGEvento_SaludoEjemplo : PGEventoIP
    {
        /// <summary>
        /// Texto que envía el cliente.
        /// </summary>
        public string Texto { get; set; }
    }
}
