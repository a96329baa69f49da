using PelveBex;

namespace ServicioEjemplo
{
    /// <summary>
    /// Respuesta del servicio de ejemplo a PGEvento_SaludoEjemplo.
    /// </summary>
    public class PGEvento_RespuestaSaludoEjemplo : PGEvento
    {
        /// <summary>
        /// Saludo de la configuración seguido del texto recibido.
        /// </summary>
        public string Texto { get; set; }

        /// <summary>
        /// Eventos de temporizador (PGEvento_Timer1s) recibidos por el servicio hasta la respuesta.
        /// </summary>
        public ulong EventosTimer { get; set; }
    }
}
