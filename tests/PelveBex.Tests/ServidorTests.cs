using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using PelveBex.Eventos;
using Xunit;

namespace PelveBex.Tests
{
    public class ServidorTests
    {
        static int PuertoLibre()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int puerto = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return puerto;
        }

        static bool Esperar(Func<bool> condicion, int ms = 5000)
        {
            var fin = DateTime.UtcNow.AddMilliseconds(ms);
            while (!condicion() && DateTime.UtcNow < fin) Thread.Sleep(20);
            return condicion();
        }

        [Fact]
        public void GestorEventosTCP_EnviaRecibeYPruebaConexionEntreDosInstancias()
        {
            int pa = PuertoLibre(), pb = PuertoLibre(), cerrado = PuertoLibre();
            var a = new PGGestorEventosTCP();
            var b = new PGGestorEventosTCP();
            var recibidos = new List<PGEvento>();
            var pings = new List<KeyValuePair<int, bool>>();
            b.EventoRecibido += (s, e) => { lock (recibidos) recibidos.Add(e); };
            a.ConexionProbada += (d, ok) => { lock (pings) pings.Add(new KeyValuePair<int, bool>(d.Puerto, ok)); };
            a.IniciarServidor(pa);
            b.IniciarServidor(pb);
            try
            {
                a.EnviarEventoTCP_Asincrono(PGDireccionTCP.LocalHost(pb), new PGEvento_IniciarServicio { IDServicio = 7 });
                a.EnviarEventoTCP_Asincrono(PGDireccionTCP.LocalHost(pb), new PGEvento_SolicitarConexionBD());

                Assert.True(Esperar(() => { lock (recibidos) return recibidos.Count >= 2; }));
                lock (recibidos)
                {
                    Assert.Equal(7, recibidos.OfType<PGEvento_IniciarServicio>().Single().IDServicio);
                    // El receptor ve como origen la IP real y el puerto de escucha del emisor.
                    PGDireccionTCP origen = recibidos.OfType<PGEvento_SolicitarConexionBD>().Single().Origen;
                    Assert.Equal(pa, origen.Puerto);
                    Assert.Equal("127.0.0.1", origen.IP);
                }

                Assert.True(a.ProbarConexion_Sincrono(PGDireccionTCP.LocalHost(pb)));
                Assert.False(a.ProbarConexion_Sincrono(PGDireccionTCP.LocalHost(cerrado)));
                a.ProbarConexion_Asincrono(PGDireccionTCP.LocalHost(cerrado));
                Assert.True(Esperar(() => { lock (pings) return pings.Any(p => p.Key == cerrado); }));
                lock (pings)
                {
                    Assert.Contains(new KeyValuePair<int, bool>(pb, true), pings);
                    Assert.Contains(new KeyValuePair<int, bool>(cerrado, false), pings);
                }
            }
            finally
            {
                a.FinalizarServidor();
                b.FinalizarServidor();
            }
        }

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
            servidor.IniciarServidor(puerto);
            try
            {
                cliente.ConectarSincrono(PGDireccionTCP.LocalHost(puerto));
                Assert.True(Esperar(() => servidor.ClientesConectados.Count == 1));
                cliente.EnviarEvento(new PGEvento_Timer10s { Iteracion = 2 });
                cliente.EnviarEvento(new PGEvento_SolicitarConexionBD());

                Assert.True(Esperar(() => { lock (enCliente) return enCliente.Count == 1; }));
                Assert.Equal("cadena", ((PGEvento_InformarConexionBD)enCliente[0]).CadenaConexion);
                lock (enServidor) Assert.Equal(2UL, enServidor.OfType<PGEvento_Timer10s>().Single().Iteracion);
            }
            finally
            {
                cliente.Desconectar();
                servidor.FinalizarServidor();
            }
        }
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

        public class EventoUnicoPrueba : PGEvento_InvocacionUnica { }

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
            PGIManejadorServicio manejador = servicio;

            manejador.Iniciar();
            Assert.True(Esperar(() => servicio.EstadoServicio == PGServicio.TipoEstadoServicio.Activo));
            manejador.ProcesarEvento(new PGEvento_Timer1s { Iteracion = 1 });
            Assert.True(Esperar(() => { lock (servicio.Procesados) return servicio.Procesados.Count == 1; }));
            manejador.Finalizar();
            Assert.True(Esperar(() => servicio.EstadoServicio == PGServicio.TipoEstadoServicio.Deshabilitado));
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

            servicio.Bloqueo.Reset();
            manejador.ProcesarEvento(new EventoUnicoPrueba());      // el hilo lo saca de la cola y se queda bloqueado
            Thread.Sleep(300);
            manejador.ProcesarEvento(new EventoUnicoPrueba());      // queda en la cola
            manejador.ProcesarEvento(new EventoUnicoPrueba());      // descartado: ya hay uno igual pendiente
            manejador.ProcesarEvento(new PGEvento_Timer1s());       // otro tipo: se encola
            servicio.Bloqueo.Set();

            Assert.True(Esperar(() => { lock (servicio.Procesados) return servicio.Procesados.Count == 3; }));
            Thread.Sleep(300);
            lock (servicio.Procesados) Assert.Equal(2, servicio.Procesados.OfType<EventoUnicoPrueba>().Count());
            manejador.Finalizar();
            Assert.True(Esperar(() => servicio.EstadoServicio == PGServicio.TipoEstadoServicio.Deshabilitado));
        }

    }
}
