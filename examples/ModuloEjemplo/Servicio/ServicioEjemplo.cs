/*
 * Counts the server's one-second timer events and answers each client greeting over TCP. OnIniciar
 * resets the counter and logs the configured greeting, and OnProcesarEvento handles the two event
 * types listed in ClasesEventoRecepcion. Both branches may call Refrescar, which updates the
 * service page only once its window handle exists. ConfiguracionEjemplo supplies the greeting text
 * and the refresh period.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using PelveBex;
using PelveBex.Eventos;

namespace ServicioEjemplo
{
    /// <summary>
    /// Servicio de ejemplo sin licencia: cuenta los eventos PGEvento_Timer1s del servidor y
    /// contesta por TCP a cada PGEvento_SaludoEjemplo de un cliente.
    /// </summary>
    public class ServicioEjemplo : PGServicio
    {
        #region Constantes

        public const int ID_SERVICIO = 900;

        #endregion

        #region Propiedades

        /// <summary>
        /// Eventos de temporizador recibidos desde que se inició.
        /// </summary>
        public ulong EventosTimer { get; private set; }

        /// <summary>
        /// Último saludo recibido.
        /// </summary>
        public string UltimoSaludo { get; private set; }

        public override int IDServicio { get { return ID_SERVICIO; } }
        public override string Nombre { get { return "Servicio de ejemplo"; } }
        public override string Descripcion { get { return "Cuenta los segundos y contesta a los saludos de los clientes"; } }
        public override Image Imagen { get { return null; } }
        public override bool RequiereLicencia { get { return false; } }

        public override List<Type> ClasesEventoRecepcion
        {
            // These are the only two types OnProcesarEvento acts on; any other event passed to it
            // is ignored.
            get { return new List<Type> { typeof(PGEvento_Timer1s), typeof(PGEvento_SaludoEjemplo) }; }
        }

        protected override Type ClaseVentana { get { return typeof(VentanaServicioEjemplo); } }
        protected override Type ClaseConfiguracion { get { return typeof(ConfiguracionServicioEjemplo); } }

        private ConfiguracionServicioEjemplo ConfiguracionEjemplo
        {
            get { return (ConfiguracionServicioEjemplo)Configuracion; }
        }

        #endregion

        #region PGServicio

        protected override void OnIniciar()
        {
            // The counter restarts on every start, so the final log line counts only events since
            // the latest start.
            EventosTimer = 0;
            PGLog.LogInfo(Nombre + " iniciado; saludo: " + ConfiguracionEjemplo.Saludo);
        }

        protected override void OnFinalizar()
        {
            PGLog.LogInfo(Nombre + " finalizado tras " + EventosTimer + " eventos de temporizador");
        }

        protected override void OnProcesarEvento(PGEvento evento)
        {
            if (evento is PGEvento_Timer1s)
            {
                EventosTimer++;
                // Math.Max keeps the divisor at 1 or more, so a zero or negative SegundosRefresco
                // cannot make the modulo fail. With 5, the page refreshes on the 5th, 10th, 15th
                // event and so on.
                if (EventosTimer % (ulong)Math.Max(1, ConfiguracionEjemplo.SegundosRefresco) == 0) Refrescar();
            }
            else if (evento is PGEvento_SaludoEjemplo saludo)
            {
                UltimoSaludo = saludo.Texto;
                // With greeting "Hola" and text "Ana", the reply reads "Hola, Ana". It also
                // carries the timer count reached so far.
                PGEvento_RespuestaSaludoEjemplo respuesta = new PGEvento_RespuestaSaludoEjemplo
                {
                    Texto = ConfiguracionEjemplo.Saludo + ", " + saludo.Texto,
                    EventosTimer = EventosTimer
                };
                // The reply goes back to the greeting's Origen, the client that sent it.
                Servidor.EnviarEventoTCP(this, saludo.Origen, respuesta);
                Refrescar();
            }
        }

        #endregion

        #region Métodos privados

        /// <summary>
        /// Actualiza la página del servicio si ya está creada.
        /// </summary>
        private void Refrescar()
        {
            // Skips the update while the page has no handle yet, so events that arrive before the
            // page is shown do nothing here.
            if (Ventana != null && Ventana.IsHandleCreated) Ventana.ActualizarControles(this);
        }

        #endregion
    }
}
