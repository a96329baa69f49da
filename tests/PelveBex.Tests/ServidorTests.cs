using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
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
    }
}
