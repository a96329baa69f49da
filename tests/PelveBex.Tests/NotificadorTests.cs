/*
 * Tests PGNotificador without its database-reading constructor: how far away the next periodic
 * send is, what a user-triggered error report carries, and how collected incidents are kept or
 * cleared depending on whether the send succeeds. Notifier objects are built uninitialized, with
 * their private configuration injected, and private methods and the static timer are reached
 * through reflection. A local one-message SMTP receiver on a loopback port captures the mail, and
 * Partes splits it into body and decoded attachments. Each test stops the shared static timer
 * before it ends.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace PelveBex.Tests
{
    /// <summary>
    /// PGNotificador: cuándo toca el próximo envío, qué lleva el informe y qué pasa con las
    /// incidencias si el envío falla. El SMTP es un receptor propio en 127.0.0.1.
    /// </summary>
    public class NotificadorTests
    {
        #region Ayudas

        /// <summary>
        /// Matches both instance and static non-public members, since the config field and methods
        /// are instance members but the timer is static.
        /// </summary>
        const BindingFlags Privado = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts without a leftover
        /// Incidencias.txt; File.Delete does nothing if the file is missing.
        /// </summary>
        public NotificadorTests()
        {
            // Como los programas: directorio actual el de la aplicación (log4net.xml, Incidencias.txt, Log);
            // log4net lo configura el constructor estático de PGLog
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete("Incidencias.txt");
        }

        /// <summary>Notificador con la configuración dada en vez de la de la BD.</summary>
        static PGNotificador Notificador(PGConfiguracionNucleo config)
        {
            // Sin el constructor, que lee la configuración y la licencia de la BD
            var n = (PGNotificador)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(PGNotificador));
            // The type, context, user remarks and person in charge are set to non-null values
            // because no constructor ran. Only _Config is injected, so anything else still reads
            // its default.
            n.Tipo = PGNotificador.TipoNotificacion.Error;
            n.Contexto = n.ObservacionesUsuario = n.Responsable = "";
            typeof(PGNotificador).GetField("_Config", Privado).SetValue(n, config);
            return n;
        }

        /// <summary>
        /// One unit of the given periodicity, with mail sent to a local SMTP server on the given
        /// port.
        /// </summary>
        static PGConfiguracionNucleo Config(int puertoSMTP, PGConfiguracionNucleo.TipoPeriodicidad periodicidad = PGConfiguracionNucleo.TipoPeriodicidad.CadaXHoras)
        {
            return new PGConfiguracionNucleo { ServidorSMTP = "127.0.0.1", PuertoServidorSMTP = puertoSMTP, PeriodicidadNotificacion = periodicidad, UnidadesNotificacion = 1 };
        }

        /// <summary>
        /// Invokes a private parameterless method and lets any exception surface wrapped by
        /// reflection.
        /// </summary>
        static void Llamar(PGNotificador n, string metodo)
        {
            typeof(PGNotificador).GetMethod(metodo, Privado).Invoke(n, null);
        }

        /// <summary>
        /// The field is static, so every notifier built here shares this one timer.
        /// </summary>
        static System.Timers.Timer Timer
        {
            get { return (System.Timers.Timer)typeof(PGNotificador).GetField("_TimerPeriodicidad", Privado).GetValue(null); }
        }

        /// <summary>
        /// The exception is actually thrown so it has a stack trace, and its inner exception's
        /// message is derived from the outer one so both can be found in the report.
        /// </summary>
        static Exception Lanzada(string mensaje)
        {
            try { throw new InvalidOperationException(mensaje, new IOException("interna de " + mensaje)); }
            catch (Exception ex) { return ex; }
        }

        /// <summary>
        /// Binding to port 0 lets the system pick a free port. Stopping the listener leaves that
        /// port with nothing listening, so a connection to it fails.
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
        /// Receptor SMTP de un solo mensaje en 127.0.0.1; Partes devuelve el cuerpo ("") y cada
        /// adjunto por su nombre, ya decodificados.
        /// </summary>
        class ReceptorSMTP
        {
            /// <summary>
            /// Port 0 again: the real port is only known after Start and is read through Puerto.
            /// </summary>
            readonly TcpListener _Escucha = new TcpListener(IPAddress.Loopback, 0);
            /// <summary>
            /// Completes with the DATA text once the client sends QUIT or closes the connection.
            /// </summary>
            public readonly Task<string> Mensaje;
            public int Puerto { get { return ((IPEndPoint)_Escucha.LocalEndpoint).Port; } }

            /// <summary>
            /// Start runs in the constructor, before any client tries to connect, so a connection
            /// made right after creation is queued rather than refused.
            /// </summary>
            public ReceptorSMTP()
            {
                _Escucha.Start();
                Mensaje = Task.Run(() =>
                {
                    using (TcpClient cliente = _Escucha.AcceptTcpClient())
                    using (var lector = new StreamReader(cliente.GetStream(), Encoding.ASCII))
                    using (var escritor = new StreamWriter(cliente.GetStream(), Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" })
                    {
                        var datos = new StringBuilder();
                        // The 220 greeting goes first; an SMTP client waits for it before sending
                        // any command.
                        escritor.WriteLine("220 pruebas");
                        for (string linea; (linea = lector.ReadLine()) != null;)
                        {
                            // Only DATA and QUIT are told apart. Every other command, such as
                            // HELO/EHLO, MAIL or RCPT, gets a plain 250.
                            string orden = linea.ToUpperInvariant();
                            if (orden.StartsWith("DATA"))
                            {
                                escritor.WriteLine("354 adelante");
                                // Reads until the lone "." that ends DATA and undoes dot-stuffing:
                                // a line starting ".." loses one dot. Lines are rejoined with
                                // CRLF.
                                for (string l; (l = lector.ReadLine()) != ".";) datos.Append(l.StartsWith("..") ? l.Substring(1) : l).Append("\r\n");
                                escritor.WriteLine("250 recibido");
                            }
                            else if (orden.StartsWith("QUIT")) { escritor.WriteLine("221 adios"); break; }
                            else escritor.WriteLine("250 ok");
                        }
                        // Only one session is served; the listener stops after it.
                        _Escucha.Stop();
                        return datos.ToString();
                    }
                });
            }

            /// <summary>
            /// Returns a map from attachment name to bytes; the body part has no name= header, so
            /// it is stored under "".
            /// </summary>
            public static Dictionary<string, byte[]> Partes(string mensaje)
            {
                var partes = new Dictionary<string, byte[]>();
                // The MIME boundary is taken from the first boundary= parameter, quoted or not.
                string frontera = Regex.Match(mensaje, "boundary=\"?([^\"\r\n;]+)").Groups[1].Value;
                foreach (string parte in mensaje.Split(new[] { "--" + frontera }, StringSplitOptions.None))
                {
                    // Parts without a blank line between headers and content, or without a
                    // Content-Type header, such as the preamble and the closing "--" remnant, are
                    // skipped.
                    int corte = parte.IndexOf("\r\n\r\n");
                    if (corte < 0 || parte.IndexOf("content-type", StringComparison.OrdinalIgnoreCase) < 0) continue;
                    string cabeceras = parte.Substring(0, corte), contenido = parte.Substring(corte + 4);
                    // A failed match yields an empty group value, which is how the body gets the
                    // "" key.
                    string nombre = Regex.Match(cabeceras, "name=\"?([^\"\r\n;]+)").Groups[1].Value;
                    // Base64 content has its line breaks and any trailing hyphens removed before
                    // decoding. Any other content is returned as the UTF-8 bytes of the received
                    // text.
                    partes[nombre] = cabeceras.Contains("base64") ? Convert.FromBase64String(contenido.Replace("\r\n", "").TrimEnd('-')) : Encoding.UTF8.GetBytes(contenido);
                }
                return partes;
            }
        }

        #endregion

        /// <summary>
        /// Stops the shared timer at the end so it cannot fire during later tests.
        /// </summary>
        [Fact]
        public void Programacion_ProximoEnvioSegunPeriodicidadYAcotadoAlMaximoDelTimer()
        {
            var config = Config(25);
            config.UnidadesNotificacion = 2;
            config.FechaUltimaNotificacion = DateTime.Now.AddMinutes(-30);
            Llamar(Notificador(config), "CalcularTimerPeriodicadNotificaciones");
            // Every 2 hours with the last send 30 minutes ago gives 90 minutes. The lower bound of
            // 89 allows for time spent before the interval was computed.
            Assert.InRange(Timer.Interval, TimeSpan.FromMinutes(89).TotalMilliseconds, TimeSpan.FromMinutes(90).TotalMilliseconds);

            // Cada día a las 2: desde la fecha del último envío, al día siguiente a esa hora
            config = Config(25, PGConfiguracionNucleo.TipoPeriodicidad.CadaXDias);
            config.HoraNotificacionDiaria = 2;
            config.FechaUltimaNotificacion = DateTime.Today.AddHours(10);
            Llamar(Notificador(config), "CalcularTimerPeriodicadNotificaciones");
            // The last send was today at 10 and the daily hour is 2, so the next send is tomorrow
            // at 2. The expected value is computed after the timer's, so it is slightly smaller,
            // hence the small upper tolerance.
            double esperado = (DateTime.Today.AddDays(1).AddHours(2) - DateTime.Now).TotalMilliseconds;
            Assert.InRange(Timer.Interval, esperado - 60000, esperado + 1000);

            // Cada 40 días: más de lo que admite Timer (int.MaxValue ms); salta antes y reprograma sin enviar
            config.UnidadesNotificacion = 40;
            Llamar(Notificador(config), "CalcularTimerPeriodicadNotificaciones");
            Assert.Equal(int.MaxValue, Timer.Interval);
            Timer.Stop();
        }

        [Fact]
        public void InformeDelUsuario_LlevaNotaExcepcionCapturaYLog()
        {
            // The receiver must exist before the notifier sends, and its port goes into the
            // config.
            var receptor = new ReceptorSMTP();
            string marca = "marca-" + Guid.NewGuid();
            // Otra clase de pruebas puede estar reconfigurando log4net (PGLog.Inicializar) y perder la línea
            for (int i = 0; i < 50 && !Encoding.UTF8.GetString(PGLog.DatosLog).Contains(marca); i++, Thread.Sleep(100)) PGLog.LogInfo(marca);
            // The unique marker is logged until PGLog.DatosLog shows it, at most 50 tries, 100 ms
            // apart, so the log attachment checked later must include it.
            PGNotificador n = Notificador(Config(receptor.Puerto));
            n.Excepcion = Lanzada("Fallo al guardar");
            n.ObservacionesUsuario = "Pulsé Guardar";
            n.Imagen = new Bitmap(8, 8);
            object devuelto = null;
            bool? error = null;
            var fin = new ManualResetEvent(false);
            // The handler gets the error flag, the exception and the object passed to
            // NotificarPorEmail, and records them before releasing the wait.
            n.EnvioNotificacionFinalizado += (s, e, ex, usuario) => { error = e; devuelto = usuario; fin.Set(); };
            object ventana = new object();

            // Sending is asynchronous: the result arrives only through
            // EnvioNotificacionFinalizado, so the test waits on the event and then on the
            // receiver.
            n.NotificarPorEmail(ventana, true);

            Assert.True(fin.WaitOne(20000) && receptor.Mensaje.Wait(5000));
            Assert.False(error);
            Assert.Same(ventana, devuelto);
            var partes = ReceptorSMTP.Partes(receptor.Mensaje.Result);
            string cuerpo = Encoding.UTF8.GetString(partes[""]);
            Assert.Contains("Pulsé Guardar", cuerpo);
            Assert.Contains("Fallo al guardar", cuerpo);
            Assert.Contains("interna de Fallo al guardar", cuerpo);
            // The 8×8 bitmap is attached as a JPEG; its first two bytes must be the JPEG
            // start-of-image marker.
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, new[] { partes["Captura.jpg"][0], partes["Captura.jpg"][1] });
            Assert.Contains(marca, Encoding.UTF8.GetString(partes["Log.txt"]));
            Timer.Stop();
        }

        [Fact]
        public void Incidencias_SeGuardanSinEnvioFallidoYSeBorranAlEnviarse()
        {
            var config = Config(PuertoLibre());   // nada escucha: el envío falla
            config.FechaUltimaNotificacion = DateTime.Now;
            var n = Notificador(config);
            // Three notifications while sending fails; the middle one has no exception.
            foreach (Exception ex in new[] { Lanzada("uno"), null, Lanzada("dos") })
            {
                n.Excepcion = ex;
                n.NotificarPorEmail(null, false);
            }
            Assert.Equal(3, config.NumeroErroresParaEnviar);   // sin excepción se cuenta pero no se escribe
            // With nothing listening, sending the incident file fails, so the file and the count
            // of 3 both remain.
            Llamar(n, "EnviarFicheroIncidencias");
            Assert.True(File.Exists("Incidencias.txt"));
            Assert.Equal(3, config.NumeroErroresParaEnviar);

            // Only the port changes; the same notifier and config now reach a live receiver.
            var receptor = new ReceptorSMTP();
            config.PuertoServidorSMTP = receptor.Puerto;
            Llamar(n, "EnviarFicheroIncidencias");

            // A successful send deletes the file and resets the counter.
            Assert.False(File.Exists("Incidencias.txt"));
            Assert.Equal(0, config.NumeroErroresParaEnviar);
            Assert.True(receptor.Mensaje.Wait(5000));
            var partes = ReceptorSMTP.Partes(receptor.Mensaje.Result);
            Assert.Contains("recogidas: 3", Encoding.UTF8.GetString(partes[""]));
            using (var zip = Ionic.Zip.ZipFile.Read(new MemoryStream(partes["Incidencias.zip"])))
            using (var texto = new MemoryStream())
            {
                zip["Incidencias.txt"].Extract(texto);
                string incidencias = Encoding.UTF8.GetString(texto.ToArray());
                // Numbering follows the counter. The second notification had no exception and
                // wrote nothing, so #3 is present and #2 is not.
                Assert.Contains("INCIDENCIA #3", incidencias);
                Assert.DoesNotContain("INCIDENCIA #2", incidencias);
            }
            Timer.Stop();
        }
    }
}
