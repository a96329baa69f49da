/*
 * Integration tests for the TCP event classes and for the PGServicio lifecycle. Events travel over
 * loopback ports between two PGGestorEventosTCP instances, from a PGClienteEventosTCP to a
 * PGServidorEventosTCP that replies on the same connection, and through a PGEnviadorEventosTCP
 * across two connections. A PGServicio subclass, wired by reflection to a recording container, is
 * driven through its states and event queue. ServidorRutasTests checks how PGFContenedorServidor
 * hands events to services by event type. Delivery happens on other threads, so the tests lock
 * every shared list and poll with Esperar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using BD;
using PelveBex.Eventos;
using Xunit;

namespace PelveBex.Tests
{
    public class ServidorTests
    {
        /// <summary>
        /// Binding to port 0 lets the operating system pick a free port; the number is read and the
        /// listener stopped so the test can bind it.
        /// </summary>
        static int PuertoLibre()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int puerto = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return puerto;
        }

        /// <summary>
        /// Polls every 20 ms until the condition holds or ms (default 5000) have passed. It then
        /// returns the condition's final value, so a condition that turns true right at the
        /// deadline still counts.
        /// </summary>
        static bool Esperar(Func<bool> condicion, int ms = 5000)
        {
            var fin = DateTime.UtcNow.AddMilliseconds(ms);
            while (!condicion() && DateTime.UtcNow < fin) Thread.Sleep(20);
            return condicion();
        }

        [Fact]
        public void GestorEventosTCP_EnviaRecibeYPruebaConexionEntreDosInstancias()
        {
            // cerrado is freed and never listened on, so connections to it are expected to fail.
            int pa = PuertoLibre(), pb = PuertoLibre(), cerrado = PuertoLibre();
            var a = new PGGestorEventosTCP();
            var b = new PGGestorEventosTCP();
            var recibidos = new List<PGEvento>();
            var pings = new List<KeyValuePair<int, bool>>();
            var fallos = new List<Exception>();
            // The handlers run on receiving threads, so each list is locked both where it is
            // filled and where it is read.
            b.EventoRecibido += (s, e) => { lock (recibidos) recibidos.Add(e); };
            b.EventoRecibidoFallido += (d, ex) => { lock (fallos) fallos.Add(ex); };
            a.ConexionProbada += (d, ok) => { lock (pings) pings.Add(new KeyValuePair<int, bool>(d.Puerto, ok)); };
            a.IniciarServidor(pa);
            b.IniciarServidor(pb);
            // Una conexión que sigue abierta no impide aceptar las siguientes
            var abierta = new TcpClient("127.0.0.1", pb);
            try
            {
                // IDServicio 7 shows that event fields survive the trip.
                a.EnviarEventoTCP_Asincrono(PGDireccionTCP.LocalHost(pb), new PGEvento_IniciarServicio { IDServicio = 7 });
                a.EnviarEventoTCP_Asincrono(PGDireccionTCP.LocalHost(pb), new PGEvento_SolicitarConexionBD());

                Assert.True(Esperar(() => { lock (recibidos) return recibidos.Count >= 2; }));
                lock (recibidos)
                {
                    Assert.Equal(7, recibidos.OfType<PGEvento_IniciarServicio>().Single().IDServicio);
                    // El receptor ve como origen la IP real y el puerto de escucha del emisor.
                    PGDireccionTCP origen = recibidos.OfType<PGEvento_SolicitarConexionBD>().Single().Origen;
                    // The origin is a's listening port pa, not the ephemeral port of the
                    // connection that carried the event.
                    Assert.Equal(pa, origen.Puerto);
                    Assert.Equal("127.0.0.1", origen.IP);
                }

                // Synchronous probes: true for the listening port and false for cerrado. The later
                // (pb, true) entry in pings shows the synchronous probe also raises
                // ConexionProbada.
                Assert.True(a.ProbarConexion_Sincrono(PGDireccionTCP.LocalHost(pb)));
                Assert.False(a.ProbarConexion_Sincrono(PGDireccionTCP.LocalHost(cerrado)));
                // The asynchronous probe reports only through ConexionProbada, hence the wait for
                // an entry with the cerrado port.
                a.ProbarConexion_Asincrono(PGDireccionTCP.LocalHost(cerrado));
                Assert.True(Esperar(() => { lock (pings) return pings.Any(p => p.Key == cerrado); }));
                lock (pings)
                {
                    Assert.Contains(new KeyValuePair<int, bool>(pb, true), pings);
                    Assert.Contains(new KeyValuePair<int, bool>(cerrado, false), pings);
                }

                // Lo recibido que no es un evento se notifica como fallo
                using (var basura = new TcpClient("127.0.0.1", pb))
                    basura.GetStream().Write(System.Text.Encoding.Unicode.GetBytes("<NoEsUnEvento/>"), 0, 30);
                // "<NoEsUnEvento/>" is 15 characters, which is 30 bytes in UTF-16, the count
                // written. Text that is not an event must reach EventoRecibidoFallido.
                Assert.True(Esperar(() => { lock (fallos) return fallos.Count > 0; }));
            }
            finally
            {
                // Runs even when an assert fails, so the idle connection and both listening ports
                // are released.
                abierta.Close();
                a.FinalizarServidor();
                b.FinalizarServidor();
            }
        }

        /// <summary>
        /// The server answers a client's SolicitarConexionBD with InformarConexionBD on the
        /// connection it came in on. The client receives only that reply, while the Timer10s event
        /// reaches the server with its Iteracion intact.
        /// </summary>
        [Fact]
        public void ServidorEventosTCP_ContestaPorLaMismaConexionAlCliente()
        {
            int puerto = PuertoLibre();
            var servidor = new PGServidorEventosTCP();
            var cliente = new PGClienteEventosTCP();
            var enServidor = new List<PGEvento>();
            var enCliente = new List<PGEvento>();
            servidor.EventoRecibido += (s, direccion, evento) =>
            {
                lock (enServidor) enServidor.Add(evento);
                if (evento is PGEvento_SolicitarConexionBD)
                    s.EnviarEnvento(direccion, new PGEvento_InformarConexionBD { CadenaConexion = "cadena" });
            };
            cliente.EventoRecibido += (c, evento) => { lock (enCliente) enCliente.Add(evento); };
            try
            {
                // Sin servidor la conexión falla, y el cliente puede volver a intentarla.
                Assert.ThrowsAny<SocketException>(() => cliente.ConectarSincrono(PGDireccionTCP.LocalHost(puerto)));
                // The same client that just failed connects once the server is listening.
                servidor.IniciarServidor(puerto);
                cliente.ConectarSincrono(PGDireccionTCP.LocalHost(puerto));
                // Waits until the server has registered the client before anything is sent.
                Assert.True(Esperar(() => servidor.ClientesConectados.Count == 1));
                cliente.EnviarEvento(new PGEvento_Timer10s { Iteracion = 2 });
                cliente.EnviarEvento(new PGEvento_SolicitarConexionBD());

                // Exactly one event reaches the client, because the handler answers only
                // SolicitarConexionBD.
                Assert.True(Esperar(() => { lock (enCliente) return enCliente.Count == 1; }));
                Assert.Equal("cadena", ((PGEvento_InformarConexionBD)enCliente[0]).CadenaConexion);
                lock (enServidor) Assert.Equal(2UL, enServidor.OfType<PGEvento_Timer10s>().Single().Iteracion);
            }
            finally
            {
                // Cleanup runs even on failure, so the port is freed for other tests.
                cliente.Desconectar();
                servidor.FinalizarServidor();
            }
        }

        /// <summary>
        /// After Finalizar, the same PGEnviadorEventosTCP must be able to send again to the same
        /// server over a new connection.
        /// </summary>
        [Fact]
        public void EnviadorEventosTCP_TrasFinalizarVuelveAEnviarAlMismoDestino()
        {
            int puerto = PuertoLibre();
            var servidor = new PGServidorEventosTCP();
            var enviador = new PGEnviadorEventosTCP();
            var recibidos = new List<PGEvento>();
            servidor.EventoRecibido += (s, direccion, evento) => { lock (recibidos) recibidos.Add(evento); };
            servidor.IniciarServidor(puerto);
            var primera = new TcpClient("127.0.0.1", puerto);
            // Created unconnected up front so the finally block can close it whichever step fails.
            var segunda = new TcpClient();
            try
            {
                enviador.EnviarEvento(primera, new PGEvento_Timer10s { Iteracion = 1 });
                Assert.True(Esperar(() => { lock (recibidos) return recibidos.Count == 1; }));
                // Finalizar comes before closing the first connection; the second send then uses a
                // fresh TcpClient to the same port.
                enviador.Finalizar();
                primera.Close();

                segunda.Connect("127.0.0.1", puerto);
                enviador.EnviarEvento(segunda, new PGEvento_Timer10s { Iteracion = 2 });
                Assert.True(Esperar(() => { lock (recibidos) return recibidos.Count == 2; }));
            }
            finally
            {
                enviador.Finalizar();
                segunda.Close();
                servidor.FinalizarServidor();
            }
        }

        /// <summary>
        /// A minimal PGIContenedorServidor that records each state the service reports through
        /// OnCambioEstadoServicio. The other members return null or do nothing.
        /// </summary>
        class ContenedorPrueba : PGIContenedorServidor
        {
            public List<PGServicio.TipoEstadoServicio> Estados = new List<PGServicio.TipoEstadoServicio>();
            public PGConfiguracionNucleo ConfiguracionNucleo => null;
            public PGLicencia Licencia => null;
            public List<PGServicio> Servicios { get; } = new List<PGServicio>();
            public void EnviarEventoTCP(PGServicio servicioOrigen, PGDireccionTCP direccion, PGEvento evento) { }
            public void EnviarEvento(PGServicio servicioOrigen, PGEvento evento) { }
            public void OnCambioEstadoServicio(PGServicio servicio) { lock (Estados) Estados.Add(servicio.EstadoServicio); }
        }

        /// <summary>
        /// Derives from PGEvento_InvocacionUnica; the test below shows the service keeps at most
        /// one pending event of this type in its queue.
        /// </summary>
        public class EventoUnicoPrueba : PGEvento_InvocacionUnica { }

        /// <summary>
        /// Subscribes to the base PGEvento type, so it receives any event. OnProcesarEvento waits
        /// on Bloqueo, which starts signaled, before recording, so a test can hold the processing
        /// thread.
        /// </summary>
        class ServicioPrueba : PGServicio
        {
            public List<PGEvento> Procesados = new List<PGEvento>();
            public ManualResetEvent Bloqueo = new ManualResetEvent(true);
            protected override Type ClaseVentana => null;
            public override int IDServicio => 900;
            public override string Nombre => "Prueba";
            public override string Descripcion => "";
            public override System.Drawing.Image Imagen => null;
            public override List<Type> ClasesEventoRecepcion => new List<Type> { typeof(PGEvento) };
            public override bool RequiereLicencia => false;
            protected override void OnIniciar() { }
            protected override void OnFinalizar() { }
            protected override void OnProcesarEvento(PGEvento evento) { Bloqueo.WaitOne(); lock (Procesados) Procesados.Add(evento); }
        }

        [Fact]
        public void Servicio_IniciarYFinalizar_PasaPorSusEstados()
        {
            var contenedor = new ContenedorPrueba();
            var servicio = new ServicioPrueba();
            // CrearServicio lee la configuración de la BD; aquí el contenedor se asigna directamente.
            typeof(PGServicio).GetField("_Servidor", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(servicio, contenedor);
            // Iniciar, ProcesarEvento and Finalizar are called through the PGIManejadorServicio
            // interface.
            PGIManejadorServicio manejador = servicio;

            manejador.Iniciar();
            Assert.True(Esperar(() => servicio.EstadoServicio == PGServicio.TipoEstadoServicio.Activo));
            // Processing happens on the service's own thread, so the test waits for Procesados to
            // be filled.
            manejador.ProcesarEvento(new PGEvento_Timer1s { Iteracion = 1 });
            Assert.True(Esperar(() => { lock (servicio.Procesados) return servicio.Procesados.Count == 1; }));
            manejador.Finalizar();
            Assert.True(Esperar(() => servicio.EstadoServicio == PGServicio.TipoEstadoServicio.Deshabilitado));
            // The container must receive exactly these four states, in this order.
            lock (contenedor.Estados)
                Assert.Equal(new[] { PGServicio.TipoEstadoServicio.Iniciando, PGServicio.TipoEstadoServicio.Activo,
                    PGServicio.TipoEstadoServicio.Finalizando, PGServicio.TipoEstadoServicio.Deshabilitado }, contenedor.Estados.ToArray());
        }

        [Fact]
        public void Servicio_InvocacionUnica_NoSeEncolaDosVeces()
        {
            var contenedor = new ContenedorPrueba();
            var servicio = new ServicioPrueba();
            typeof(PGServicio).GetField("_Servidor", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(servicio, contenedor);
            PGIManejadorServicio manejador = servicio;
            manejador.Iniciar();
            Assert.True(Esperar(() => servicio.EstadoServicio == PGServicio.TipoEstadoServicio.Activo));

            // Closing the gate makes the service's thread stop inside OnProcesarEvento after it
            // takes the next event.
            servicio.Bloqueo.Reset();
            manejador.ProcesarEvento(new EventoUnicoPrueba());      // el hilo lo saca de la cola y se queda bloqueado
            // The pause gives the thread time to take the first event off the queue, so the second
            // one is pending rather than being processed.
            Thread.Sleep(300);
            manejador.ProcesarEvento(new EventoUnicoPrueba());      // queda en la cola
            manejador.ProcesarEvento(new EventoUnicoPrueba());      // descartado: ya hay uno igual pendiente
            manejador.ProcesarEvento(new PGEvento_Timer1s());       // otro tipo: se encola
            servicio.Bloqueo.Set();

            // Trace: the first EventoUnicoPrueba (held) plus the second (queued) plus the Timer1s
            // makes 3; the third EventoUnicoPrueba was discarded.
            Assert.True(Esperar(() => { lock (servicio.Procesados) return servicio.Procesados.Count == 3; }));
            // The extra pause gives any further event time to be processed, so the count of
            // EventoUnicoPrueba must stay at 2.
            Thread.Sleep(300);
            lock (servicio.Procesados) Assert.Equal(2, servicio.Procesados.OfType<EventoUnicoPrueba>().Count());
            manejador.Finalizar();
            Assert.True(Esperar(() => servicio.EstadoServicio == PGServicio.TipoEstadoServicio.Deshabilitado));
        }

        /// <summary>
        /// The defaults differ from the values set in the test, so a round trip that lost a value
        /// would show up.
        /// </summary>
        public class ConfiguracionPrueba : PGConfiguracion
        {
            public string Saludo { get; set; } = "hola";
            public int Intervalo { get; set; } = 5;
            public bool Detallado { get; set; }
        }

        [Fact]
        public void ConfiguracionServicio_IdaYVuelta_ComoLaGuardaLaPaginaDelServicio()
        {
            // Registers the type under its class name so Deserializar can rebuild a
            // ConfiguracionPrueba from the text.
            PGObjetoSerializableXML.AñadirTablaDeTipos(new Dictionary<string, Type> { { nameof(ConfiguracionPrueba), typeof(ConfiguracionPrueba) } });
            var original = new ConfiguracionPrueba { Saludo = "buenas", Intervalo = 30, Detallado = true };

            // PGControlServicio guarda XElement.Parse(Serializar()) en PGT_Servicios.Configuracion y lee su ToString().
            string fila = XElement.Parse(original.Serializar()).ToString();
            // fila is the XElement rewrite of the serialized text, so its formatting may differ
            // from Serializar's output, and Deserializar has to accept it.
            var leida = (ConfiguracionPrueba)PGObjetoSerializableXML.Deserializar(fila);
            Assert.Equal("buenas", leida.Saludo);
            Assert.Equal(30, leida.Intervalo);
            Assert.True(leida.Detallado);

            // Editada en el GestorClase sin cambios, serializa igual: la página no reescribe la fila ni ofrece reiniciar.
            using (var ventana = new Form())
            {
                var gestor = new GestorClase();
                gestor.OrigenDatos = new GestorClase.OrigenDatos_Objeto(leida);
                gestor.RegenerarConfiguracionDefecto();
                ventana.Controls.Add(gestor);
                ventana.CreateControl();
                // Reads the controls back into the object without any edit, so serializing again
                // must give exactly the original text.
                gestor.LeerDatosDeControles();
                Assert.Equal(original.Serializar(), ((PGConfiguracion)gestor.Objeto).Serializar());
            }
        }
    }

    /// <summary>
    /// Reparto de eventos de la ventana del servidor (CrearServicio arma el mapa tipo → servicios, EnviarEvento
    /// reparte). CrearServicio lee la fila del servicio en PGT_Servicios, por eso usa el sustituto de SQL Server.
    /// </summary>
    [Collection("ServidorSQL")]
    public class ServidorRutasTests
    {
        /// <summary>
        /// Receives the ServidorSQLPrueba fixture of the ServidorSQL collection; xUnit does not run
        /// tests of one collection in parallel with each other.
        /// </summary>
        public ServidorRutasTests(ServidorSQLPrueba servidor) { }

        /// <summary>
        /// EventoHijoRuta derives from EventoBaseRuta; EventoAjenoRuta is a separate branch under
        /// PGEvento.
        /// </summary>
        public class EventoBaseRuta : PGEvento { }
        public class EventoHijoRuta : EventoBaseRuta { }
        public class EventoAjenoRuta : PGEvento { }

        /// <summary>
        /// Common no-op overrides for the routing services. Nombre comes from the concrete type
        /// name.
        /// </summary>
        public abstract class ServicioRuta : PGServicio
        {
            protected override Type ClaseVentana => null;
            public override string Nombre => GetType().Name;
            public override string Descripcion => "";
            public override System.Drawing.Image Imagen => null;
            public override bool RequiereLicencia => false;
            protected override void OnIniciar() { }
            protected override void OnFinalizar() { }
            protected override void OnProcesarEvento(PGEvento evento) { }
            /// <summary>Eventos recibidos: sin iniciar el servicio quedan en su cola.</summary>
            public List<PGEvento> EnCola => ((System.Collections.Queue)typeof(PGServicio).GetField("_ColaEventos", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this)).Cast<PGEvento>().ToList();
        }
        /// <summary>
        /// Subscribes to the base type; its ID matches the PGT_Servicios row the test inserts.
        /// </summary>
        public class ServicioDeLaBase : ServicioRuta
        {
            public override int IDServicio => 9111;
            public override List<Type> ClasesEventoRecepcion => new List<Type> { typeof(EventoBaseRuta) };
        }
        /// <summary>
        /// Subscribes only to EventoAjenoRuta, so it must receive neither of the events sent.
        /// </summary>
        public class ServicioAjeno : ServicioRuta
        {
            public override int IDServicio => 9112;
            public override List<Type> ClasesEventoRecepcion => new List<Type> { typeof(EventoAjenoRuta) };
        }

        [Fact]
        public void EnviarEvento_LlegaAQuienEstaSuscritoASuTipoOAUnTipoBase()
        {
            // The three event types are registered by class name.
            PGObjetoSerializableXML.AñadirTablaDeTipos(new[] { typeof(EventoBaseRuta), typeof(EventoHijoRuta), typeof(EventoAjenoRuta) }.ToDictionary(t => t.Name));
            using (var bd = new BDDataContext())
            {
                // CrearServicio reads each service's row, so rows with IDs 9111 and 9112 are
                // inserted first.
                bd.PGT_Servicios.InsertAllOnSubmit(new[] { new PGT_Servicio { ID = 9111, Nombre = "Base" }, new PGT_Servicio { ID = 9112, Nombre = "Ajeno" } });
                bd.SubmitChanges();
            }
            var servidor = new PGFContenedorServidor("Pruebas");
            try
            {
                // The private _VentanaControlServicios field is set to a PGFControlServicios
                // before CrearServicio is invoked.
                typeof(PGFContenedorServidor).GetField("_VentanaControlServicios", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(servidor, new PGFControlServicios());
                MethodInfo crear = typeof(PGFContenedorServidor).GetMethod("CrearServicio", BindingFlags.NonPublic | BindingFlags.Instance);
                // CrearServicio is private and is invoked by reflection with the service type;
                // each call adds one service to Servicios, which Single confirms.
                crear.Invoke(servidor, new object[] { typeof(ServicioDeLaBase) });
                crear.Invoke(servidor, new object[] { typeof(ServicioAjeno) });
                var deLaBase = ((PGIContenedorServidor)servidor).Servicios.OfType<ServicioDeLaBase>().Single();
                var ajeno = ((PGIContenedorServidor)servidor).Servicios.OfType<ServicioAjeno>().Single();

                // Trace: EventoHijoRuta is an EventoBaseRuta, so both events go to
                // ServicioDeLaBase; neither is an EventoAjenoRuta, so ServicioAjeno gets nothing.
                // The services are never started, so the events stay in _ColaEventos in the order
                // they were sent.
                servidor.EnviarEvento(new EventoHijoRuta());
                servidor.EnviarEvento(new EventoBaseRuta());

                Assert.Equal(new[] { typeof(EventoHijoRuta), typeof(EventoBaseRuta) }, deLaBase.EnCola.Select(e => e.GetType()));
                Assert.Empty(ajeno.EnCola);
            }
            finally
            {
                // El constructor se engancha a eventos estáticos del proceso (excepciones, salida): se sueltan.
                foreach (var (origen, tipo, evento, metodo) in new[] { ((object)null, typeof(Application), "ThreadException", "Application_ThreadException"),
                    (null, typeof(Application), "ThreadExit", "Application_ThreadExit"), (AppDomain.CurrentDomain, typeof(AppDomain), "UnhandledException", "CurrentDomain_UnhandledException"),
                    (AppDomain.CurrentDomain, typeof(AppDomain), "ProcessExit", "CurrentDomain_ProcessExit") })
                {
                    // Each tuple gives the event source (null for the static Application events),
                    // the declaring type, the event name and the private handler. A delegate built
                    // for the same servidor and method equals the one the constructor attached, so
                    // RemoveEventHandler detaches it.
                    EventInfo e = tipo.GetEvent(evento);
                    e.RemoveEventHandler(origen, Delegate.CreateDelegate(e.EventHandlerType, servidor, typeof(PGFContenedorServidor).GetMethod(metodo, BindingFlags.NonPublic | BindingFlags.Instance)));
                }
                // Disposed only after the handlers are detached.
                servidor.Dispose();
            }
        }
    }
}
