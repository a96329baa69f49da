using System;
using System.ComponentModel;
using PelveBex;

namespace ServicioEjemplo
{
    /// <summary>
    /// Configuración del servicio de ejemplo; se guarda en PGT_Servicio.Configuracion y se edita
    /// con el botón de configurar de su fila en la página de servicios del servidor.
    /// </summary>
    public class ConfiguracionServicioEjemplo : PGConfiguracion
    {
        [DisplayName("Saludo")]
        public string Saludo { get; set; } = "Hola";

        [DisplayName("Refrescar la ventana cada (s)")]
        public int SegundosRefresco { get; set; } = 5;

        public override void Validar()
        {
            if (string.IsNullOrWhiteSpace(Saludo)) throw new Exception("El saludo no puede estar vacío.");
            if (SegundosRefresco < 1) throw new Exception("El refresco debe ser de al menos un segundo.");
        }
    }
}
