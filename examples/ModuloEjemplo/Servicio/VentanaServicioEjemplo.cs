using System.Windows.Forms;
using PelveBex;

namespace ServicioEjemplo
{
    /// <summary>
    /// Página del servicio de ejemplo en el servidor: muestra su configuración, los eventos de
    /// temporizador recibidos y el último saludo contestado.
    /// </summary>
    public class VentanaServicioEjemplo : PGVentanaServicio
    {
        private readonly Label _LEstado = new Label { Dock = DockStyle.Fill, AutoSize = false };

        public VentanaServicioEjemplo()
        {
            Controls.Add(_LEstado);
            _LEstado.BringToFront();
        }

        protected override void OnActualizarControles(PGServicio servicio)
        {
            ServicioEjemplo s = (ServicioEjemplo)servicio;
            ConfiguracionServicioEjemplo c = (ConfiguracionServicioEjemplo)s.Configuracion;
            _LEstado.Text = "Saludo: " + c.Saludo + "\nEventos de temporizador: " + s.EventosTimer + "\nÚltimo saludo: " + (s.UltimoSaludo ?? "(ninguno)");
        }
    }
}
