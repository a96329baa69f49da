/*
 * Sends and receives XML-serialized events over TCP, using one connection per message and marking
 * the end of each message by closing the connection. Events sent asynchronously are queued per
 * destination in _EventosPendientesEnvio, and a 400 ms one-shot timer sends each destination's
 * queue as one Evento_ListaEventos through BeginConnect, retrying connections that are refused.
 * Synchronous sends connect and write directly on the caller's thread. The listener accepts a
 * connection, reads until the peer closes, decodes UTF-16 XML, unpacks lists, replaces each
 * event's origin IP with the socket's remote address and raises EventoRecibido. _Conexiones gains
 * a destination after a successful write and loses it on any send failure; timer and socket
 * callbacks run on pool threads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Net.Sockets;
using System.Net;
using System.Timers;
using System.Threading;
using System.Xml.Serialization;
using System.Xml;

namespace PelveBex
{
    /// <summary>
    /// Define un gestor TCP de eventos, éste gestor será capaz de recibir eventos 
    /// a través de la llamada a EnviarEventoTCP_Sincrono o EnviarEventoTCP_Asincrono 
    /// siendo la dirección la dirección IP y el puerto de escucha del receptor y, el evento
    /// el Evento serializable que se desea comprobar
    /// </summary>
    public class PGGestorEventosTCP
    {
        #region CallBacks

        /// <summary>
        /// Raised with false when an asynchronous ping cannot connect, and with true after a ping
        /// has been written and the connection closed.
        /// </summary>
        public delegate void Delegate_ResultadoConexion(PGDireccionTCP direccion, bool conectado);
        public event Delegate_ResultadoConexion ConexionProbada = null;

        /// <summary>
        /// Raised on the listener's callback thread, once for each event inside a received list.
        /// </summary>
        public delegate void Delegate_EventoRecibido(PGGestorEventosTCP servidor, PGEvento evento);
        public event Delegate_EventoRecibido EventoRecibido = null;

        /// <summary>
        /// The exception is null when the retry limit is reached without any specific error.
        /// </summary>
        public delegate void Delegate_EventoEnviadoFallido(PGDireccionTCP direccion, PGEvento evento, Exception ex);
        public event Delegate_EventoEnviadoFallido EventoEnviadoFallido = null;

        /// <summary>
        /// The address may be the default PGDireccionTCP value when the failure happened before a
        /// client socket existed.
        /// </summary>
        public delegate void Delegate_EventoRecibidoFallido(PGDireccionTCP direccion, Exception ex);
        public event Delegate_EventoRecibidoFallido EventoRecibidoFallido = null;

        #endregion

        #region Propiedades

        /// <summary>
        /// Milliseconds slept on the callback thread before retrying a refused connection; with 20
        /// retries, a destination that keeps refusing is given up after about 20 seconds of
        /// waiting.
        /// </summary>
        private int _TiempoEsperaEnConexionFallida = 1000;
        private int _NIntentosReconexionPorFallo = 20;

        /// <summary>
        /// Stays 0 until IniciarServidor; while it is 0 the public send methods leave the origin
        /// port as it is.
        /// </summary>
        private int _PuertoEscucha;
        private TcpListener _ServidorTCP;
        /// <summary>
        /// One-shot 400 ms timer; the handler restarts it after each flush, so two flushes never
        /// overlap.
        /// </summary>
        System.Timers.Timer _Timer_EnvioEventos = new System.Timers.Timer(400);
        /// <summary>
        /// Set to true and not changed in this class; the false branch sends each event on its own
        /// connection instead of batching.
        /// </summary>
        bool _EnvioMultiple = true;

        /// <summary>
        /// Conexiones returns this live list, which socket callbacks change without a lock.
        /// </summary>
        private List<PGDireccionTCP> _Conexiones = new List<PGDireccionTCP>();
        /// <summary>
        /// Obtiene la lista de conexiones (en formato IP)con las que se ha establecido
        /// conexión y en los cuales se ha recibido confirmación positiva
        /// </summary>
        public List<PGDireccionTCP> Conexiones { get { return _Conexiones; } }
        /// <summary>
        /// Pending events per destination, also used as the lock object; SortedList orders keys
        /// with the default comparer, so PGDireccionTCP must be comparable or Add throws.
        /// </summary>
        SortedList<PGDireccionTCP, List<PGEvento>> _EventosPendientesEnvio = new SortedList<PGDireccionTCP, List<PGEvento>>();

        /// <summary>
        /// Obtiene la dirección IP del propio servidor
        /// </summary>
        public PGDireccionTCP DireccionEscucha
        {
            get
            {
                // Compared against destinations to skip sending to itself, and stamped as Origen
                // on single IP events.
                return PGDireccionTCP.LocalHost(_PuertoEscucha);
            }
        }


        #endregion

        #region Métodos Públicos

        public PGGestorEventosTCP()
        {
            // With AutoReset off, the timer fires only again when the handler calls Start at its
            // end.
            _Timer_EnvioEventos.AutoReset = false;
            if (_EnvioMultiple)
            {
                _Timer_EnvioEventos.Elapsed += new ElapsedEventHandler(_Timer_EnvioEventos_Elapsed);
                _Timer_EnvioEventos.Start();

            }
        }

        /// <summary>
        /// For each destination, the pending list itself is wrapped in a list event and handed to
        /// an asynchronous send, then the map is cleared; Clear drops only the map's references, so
        /// the handed-off lists stay intact. For example, three events queued to A and one to B
        /// within 400 ms give two connections, and A receives one list of three.
        /// </summary>
        void _Timer_EnvioEventos_Elapsed(object sender, ElapsedEventArgs e)
        {
            lock (_EventosPendientesEnvio)
            {
                foreach (PGDireccionTCP ip in _EventosPendientesEnvio.Keys)
                {
                    Evento_ListaEventos listaEventos = new Evento_ListaEventos();
                    listaEventos.Eventos = _EventosPendientesEnvio[ip];
                    TCPClienteEvento clienteEvento = new TCPClienteEvento(listaEventos, ip);
                    EnviarEventoTCP_Asincrono(clienteEvento);
                }
                _EventosPendientesEnvio.Clear();
            }
            // Restarted outside the lock so new events can be queued while the next interval runs.
            _Timer_EnvioEventos.Start();
        }

        #region Gestión del Servidor

        /// <summary>
        /// Listens on every interface; only one accept is pending at a time, and each accept
        /// callback starts the next one.
        /// </summary>
        public void IniciarServidor(int puertoEscucha)
        {
            _PuertoEscucha = puertoEscucha;
            // The port field is already updated, so restarting only replaces the listener.
            if (_Iniciado) FinalizarServidor();
            _ServidorTCP = new TcpListener(IPAddress.Any, _PuertoEscucha);
            _ServidorTCP.Start();
            _ServidorTCP.BeginAcceptTcpClient(new AsyncCallback(Callback_ConexionClienteAceptada), null);
            _Iniciado = true;
        }



        bool _Iniciado = false;

        /// <summary>
        /// _Iniciado is cleared before Stop so the pending accept callback, which fires when the
        /// listener stops, returns without calling EndAcceptTcpClient.
        /// </summary>
        public void FinalizarServidor()
        {
            if (!_Iniciado) return;
            _Iniciado = false;
            _ServidorTCP.Stop();
        }

        #endregion

        /// <summary>
        /// True only if a write to this address has succeeded since its last send failure; relies
        /// on PGDireccionTCP equality.
        /// </summary>
        public bool ConectadoCon(PGDireccionTCP direccion)
        {
            return Conexiones.Contains(direccion);
        }

        /// <summary>
        /// No reply is awaited: true means the connection opened and the ping bytes were written.
        /// </summary>
        public bool ProbarConexion_Sincrono(PGDireccionTCP direccion)
        {
            return EnviarEventoTCP_Sincrono(direccion, new Evento_Ping());
        }

        /// <summary>
        /// Bypasses the batching queue so the outcome is reported quickly through ConexionProbada.
        /// </summary>
        public void ProbarConexion_Asincrono(PGDireccionTCP direccion)
        {
            EnviarEventoTCP_Asincrono(new TCPClienteEvento(new Evento_Ping(), direccion));
        }

        /// <summary>
        /// Errors are reported through EventoEnviadoFallido rather than thrown to the caller.
        /// </summary>
        public void EnviarEventoTCP_Asincrono(PGDireccionTCP direccion, PGEvento evento)
        {
            try
            {
                // Keeps the origin IP but replaces the port with this listener's port, changing
                // the caller's event object; the receiver later replaces the IP with the address
                // it saw.
                if (evento is Eventos.PGEventoIP && _PuertoEscucha != 0)
                {
                    (evento as Eventos.PGEventoIP).Origen = new PGDireccionTCP((evento as Eventos.PGEventoIP).Origen.IP, _PuertoEscucha);
                }

                if (_EnvioMultiple)
                {
                    lock (_EventosPendientesEnvio)
                    {
                        // The first event for a destination creates its list; later ones in the
                        // same interval are appended.
                        if (!_EventosPendientesEnvio.Keys.Contains(direccion))
                        {
                            _EventosPendientesEnvio.Add(direccion, new List<PGEvento>());
                        }
                        _EventosPendientesEnvio[direccion].Add(evento);
                    }
                }
                else
                {
                    EnviarEventoTCP_Asincrono(new TCPClienteEvento(evento, direccion));
                }
            }
            catch (Exception ex)
            {
                TratarErrorAlEnviarEvento(direccion, evento, ex);
            }
        }

        public bool EnviarEventoTCP_Sincrono(PGDireccionTCP direccion, PGEvento evento)
        {
            if (evento is Eventos.PGEventoIP && _PuertoEscucha != 0)
            {
                (evento as Eventos.PGEventoIP).Origen = new PGDireccionTCP((evento as Eventos.PGEventoIP).Origen.IP, _PuertoEscucha);
            }
            // Connects and writes on the caller's thread and returns after the write.
            return EnviarEventoTCP_Sincrono(new TCPClienteEvento(evento, direccion));
        }

        #endregion

        #region Métodos Privados


        /// <summary>
        /// Lanza asincronamente el envío de un evento a un cliente
        /// </summary>
        private void EnviarEventoTCP_Asincrono(TCPClienteEvento ce)
        {
            // Each attempt, first or retry, counts itself in NIntentos and gets a new TcpClient,
            // because a failed client is closed by the callback.
            try
            {
                ce.NIntentos++;
                ce.Cliente = new TcpClient();

                // A single IP event gets this server's full listening address as origin.
                if (ce.Evento is Eventos.PGEventoIP)
                {
                    (ce.Evento as Eventos.PGEventoIP).Origen = DireccionEscucha;
                }

                // The 21st call reports failure with a null exception instead of connecting again.
                if (ce.NIntentos > _NIntentosReconexionPorFallo)
                {
                    TratarErrorAlEnviarEvento(ce.Direccion, ce.Evento, null);
                    return;
                }
                // Sending to its own listening address is dropped silently, with no success or
                // failure event.
                if (ce.Direccion == this.DireccionEscucha) return;
                // The state object carries the event, destination and retry count to the callback.
                ce.Cliente.BeginConnect(ce.Direccion.IP, ce.Direccion.Puerto, new AsyncCallback(Callback_ConectadoConServidor), ce);

            }
            catch (Exception ex)
            {
                TratarErrorAlEnviarEvento(ce.Direccion, ce.Evento, ex);
            }
        }

        /// <summary>
        /// Lanza sincronamente el envío de un evento a un cliente, devuelve si ha habido comunicación entre el servidor y el cliente
        /// </summary>
        private bool EnviarEventoTCP_Sincrono(TCPClienteEvento ce)
        {
            // Only SocketException from Connect is caught here; write errors are handled inside
            // EnviarEventoACliente, which adds the address to _Conexiones on success and removes
            // it on failure, so the return value reflects this write.
            TcpClient tclient = new TcpClient();
            try { tclient.Connect(ce.Direccion.IP, ce.Direccion.Puerto); }
            catch (SocketException ex) { tclient.Close(); TratarErrorAlEnviarEvento(ce.Direccion, ce.Evento, ex); return false; }
            EnviarEventoACliente(tclient, ce.Direccion, ce.Evento);
            return ConectadoCon(ce.Direccion);
        }

        /// <summary>
        /// Removing the address makes ConectadoCon false until a later write succeeds.
        /// </summary>
        private void TratarErrorAlEnviarEvento(PGDireccionTCP direccion, PGEvento evento, Exception ex)
        {
            _Conexiones.Remove(direccion);
            if (EventoEnviadoFallido != null) EventoEnviadoFallido(direccion, evento, ex);
        }

        private void TratarErrorAlRecibirEvento(PGDireccionTCP direccion, Exception ex)
        {
            if (EventoRecibidoFallido != null) EventoRecibidoFallido(direccion, ex);
        }

        /// <summary>
        /// Se encarga de enviar un evento a un cliente seleccionado
        /// </summary>
        private void EnviarEventoACliente(TcpClient cliente, PGDireccionTCP direccion, PGEvento evento)
        {
            try
            {

                NetworkStream stream = cliente.GetStream();
                // UTF-16 (Encoding.Unicode) with no length prefix; the receiver decodes the same
                // way and relies on the close below to find the end of the message.
                byte[] buffer = Encoding.Unicode.GetBytes(evento.Serializar());
                stream.Write(buffer, 0, buffer.Length);
                // Closing the connection is what ends the receiver's read loop.
                cliente.Close();

                if (!_Conexiones.Contains(direccion))
                {
                    _Conexiones.Add(direccion);
                }
                if (evento is Evento_Ping)
                {
                    if (ConexionProbada != null) ConexionProbada(direccion, true);
                }
            }
            catch (Exception ex)
            {
                TratarErrorAlEnviarEvento(direccion, evento, ex);
            }
        }

        #region CallBacks

        void Callback_ConexionClienteAceptada(IAsyncResult ar)
        {
            // After FinalizarServidor, the callback triggered by Stop ends here and no new accept
            // is started.
            if (!_Iniciado) return;

            TcpClient cliente = null;
            PGEvento evento = null;
            bool iniciadoEvento = false;
            try
            {

                // If EndAcceptTcpClient throws, iniciadoEvento stays false and the finally block
                // starts the next accept, so the listener keeps running.
                cliente = _ServidorTCP.EndAcceptTcpClient(ar);
                // La siguiente conexión se acepta ya, sin esperar a que ésta se cierre
                _ServidorTCP.BeginAcceptTcpClient(new AsyncCallback(Callback_ConexionClienteAceptada), null);
                // From here the next accept is already pending, so the finally block must not
                // start another.
                iniciadoEvento = true;
                NetworkStream stream = cliente.GetStream();

                int bytesReaded = 0;

                MemoryStream ms = new MemoryStream();
                int BufferLength = 1024;
                byte[] asyncBuffer = new byte[BufferLength];
                int totalBytes = 0;

                // Reads until the sender closes; each Read may return fewer bytes than asked, e.g.
                // 2500 bytes could arrive as 1024, 1024 and 452.
                while ((bytesReaded = stream.Read(asyncBuffer, 0, BufferLength)) != 0)
                {
                    ms.Write(asyncBuffer, 0, bytesReaded);
                    totalBytes += bytesReaded;
                }

                // GetBuffer returns the whole internal array, which can be longer than the data,
                // so totalBytes limits the decoded range.
                string xml = Encoding.Unicode.GetString(ms.GetBuffer(), 0, totalBytes);
                ms.Dispose();
                // Both endpoints are read before Close, since the socket cannot be queried
                // afterwards.
                IPEndPoint punto = (System.Net.IPEndPoint)cliente.Client.RemoteEndPoint;
                IPEndPoint puntoLocal = (System.Net.IPEndPoint)cliente.Client.LocalEndPoint;
                cliente.Close();

                try
                {
                    // A null result raises nothing.
                    evento = (PGEvento)PGObjetoSerializableXML.Deserializar(xml);
                    if (evento != null)
                    {
                        if (evento is Evento_ListaEventos)
                        {
                            foreach (PGEvento evp in (evento as Evento_ListaEventos).Eventos)
                            {
                                if (evp is Eventos.PGEventoIP)
                                {
                                    string ipReal = punto.Address.ToString();
                                    int puerto = (evp as Eventos.PGEventoIP).Origen.Puerto;
                                    (evp as Eventos.PGEventoIP).Origen = new PGDireccionTCP(ipReal, puerto);
                                }
                                // An exception from a handler goes to the catch below, and the
                                // remaining events in the list are not delivered.
                                EventoRecibido?.Invoke(this, evp);
                            }
                        }
                        else
                        {
                            if (evento is Eventos.PGEventoIP)
                            {
                                string ipReal = punto.Address.ToString();
                                int puerto = (evento as Eventos.PGEventoIP).Origen.Puerto;
                                (evento as Eventos.PGEventoIP).Origen = new PGDireccionTCP(ipReal, puerto);
                            }
                            EventoRecibido?.Invoke(this, evento);
                        }
                    }

                }
                catch (Exception ex)
                {
                    // The address reported is this server's local endpoint, not the sender's.
                    try
                    {
                        // cliente ya está cerrado: su dirección local se tomó antes de cerrarlo
                        if (cliente != null)
                            TratarErrorAlRecibirEvento(new PGDireccionTCP(puntoLocal), ex);
                        else
                        {
                            PGDireccionTCP direccion = default(PGDireccionTCP);
                            TratarErrorAlRecibirEvento(direccion, ex);
                        }
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                // Covers failures while accepting or reading; if reading the local endpoint throws
                // again, the empty catch discards it.
                try
                {
                    if (cliente != null)
                        TratarErrorAlRecibirEvento(new PGDireccionTCP(cliente.Client.LocalEndPoint as IPEndPoint), ex);
                    else
                    {
                        PGDireccionTCP direccion = default(PGDireccionTCP);
                        TratarErrorAlRecibirEvento(direccion, ex);
                    }
                }
                catch { }
            }
            finally { try { if (!iniciadoEvento) _ServidorTCP.BeginAcceptTcpClient(new AsyncCallback(Callback_ConexionClienteAceptada), null); } catch { } }
        }

        void Callback_ConectadoConServidor(IAsyncResult ar)
        {
            // The same TCPClienteEvento passed to BeginConnect, holding this attempt's client.
            TCPClienteEvento ce = (ar.AsyncState as TCPClienteEvento);

            TcpClient cliente = ce.Cliente;
            PGEvento evento = ce.Evento;
            try
            {

                try
                {
                    cliente.EndConnect(ar);
                }
                catch (SocketException ex)
                {
                    cliente.Close();
                    // A failed ping is reported once and not retried.
                    if (evento is Evento_Ping)
                    {
                        if (ConexionProbada != null)
                        {
                            ConexionProbada(ce.Direccion, false);
                        }
                        return;
                    }
                    else if (ex.ErrorCode == 10061)
                    {
                        // Error 10061 is Winsock's connection refused; the wait blocks this
                        // callback thread, and the retry reuses ce, so NIntentos keeps growing
                        // toward the limit.
                        Thread.Sleep(_TiempoEsperaEnConexionFallida);
                        EnviarEventoTCP_Asincrono(ce);
                        return;
                    }
                    else throw ex;
                }
                // Other socket errors are rethrown and reach the outer catch.
                EnviarEventoACliente(cliente, ce.Direccion, ce.Evento);
            }
            catch (Exception ex)
            {
                // Reached by rethrown connect errors and by any other exception in this callback.
                TratarErrorAlEnviarEvento(ce.Direccion, evento, ex);
            }
        }


        #endregion

        #endregion

        #region Clases Enviadas Servidor-Cliente

        /// <summary>
        /// Es una lista de eventos que se envían de golpe
        /// </summary>
        public class Evento_ListaEventos : PGEvento, IXmlSerializable
        {
            /// <summary>
            /// Replaced with a new list on every ReadXml.
            /// </summary>
            List<PGEvento> _Eventos = new List<PGEvento>();
            /// <summary>
            /// Obtiene o establece la lista de eventos que ha llegado
            /// </summary>
            public List<PGEvento> Eventos { get { return _Eventos; } set { _Eventos = value; } }

            public System.Xml.Schema.XmlSchema GetSchema()
            {
                // IXmlSerializable requires this member; no schema is given.
                return null;
            }

            public void ReadXml(XmlReader reader)
            {
                // Each child of the root element is one event; after reading one, the reader is
                // already on the next.
                _Eventos = new List<PGEvento>();
                // Cada hijo de la raíz es un evento; tras leer uno, el lector queda ya en el siguiente.
                reader.MoveToContent();
                // An empty wrapper element is consumed and leaves the list empty.
                if (reader.IsEmptyElement) { reader.Read(); return; }
                reader.ReadStartElement();
                while (reader.MoveToContent() == XmlNodeType.Element)
                {
                    // Names that map to no type, and nested lists, are skipped, so a received list
                    // never contains another list.
                    Type tipo = PGObjetoSerializableXML.TipoDeCadena(reader.Name);
                    if (tipo != null && tipo != typeof(Evento_ListaEventos))
                    {
                        PGEvento evento = (PGEvento)PGObjetoSerializableXML.Deserializar(reader);
                        _Eventos.Add(evento);
                    }
                    else reader.Skip();
                }
                // Consumes the wrapper's end tag so the caller's reader is left after the element.
                reader.ReadEndElement();
            }

            public void WriteXml(XmlWriter writer)
            {
                // Each event is written as a child element using a serializer for its runtime
                // type; these element names are what ReadXml maps back to types.
                foreach (PGEvento evento in _Eventos)
                {
                    XmlSerializer serializador = new XmlSerializer(evento.GetType());
                    serializador.Serialize(writer, evento);
                }
            }
        }

        /// <summary>
        /// Es el evento enviado cuando el usuario requiere de una auténtica prueba de conexión
        /// </summary>
        public class Evento_SolicitarPing : Eventos.PGEventoIP { }

        /// <summary>
        /// Es el evento enviado por un consumidor del servidor para comprobar conectividad.
        /// </summary>
        public class Evento_Ping : Eventos.PGEventoIP { }


        #endregion

        /// <summary>
        /// State for one asynchronous send across all its retries: Cliente is replaced on each
        /// attempt, while Evento, Direccion and the attempt count carry over.
        /// </summary>
        class TCPClienteEvento
        {
            public TcpClient Cliente { get; set; }
            public PGEvento Evento { get; set; }
            public PGDireccionTCP Direccion { get; set; }
            public int NIntentos { get; set; }

            public TCPClienteEvento(PGEvento evento, PGDireccionTCP direccion)
            {
                Evento = evento;
                Direccion = direccion;
                // The count starts at 0 and is incremented before each connection attempt,
                // including the first.
                NIntentos = 0;
            }
        }
    }
}
