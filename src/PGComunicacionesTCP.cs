/*
 * Exchanges XML-serialized PGEvento objects over TCP, both as a client connected to one server and
 * as a server that accepts many clients. Both sides write events as UTF-16 text. To read them
 * back, they scan the accumulated text for a "<?xml" header, take the text of the next tag as the
 * event name, cut up to the matching closing tag, deserialize the result and raise EventoRecibido.
 * Outgoing events are handed to PGEnviadorEventosTCP, which keeps one queue and one sending thread
 * per remote address. Most events are raised on the background reading, listening or sending
 * threads, not on the caller's thread.
 */
using System;

using System.Net.Sockets;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PelveBex
{
    public class PGClienteEventosTCP
    {
        /// <summary>
        /// Written around each event by EnviarEventoPorClienteTCP; the readers only look for
        /// "&lt;?xml", so these markers are skipped as text outside any event.
        /// </summary>
        public static string TokenInicio = "<?_I_?>\r\n";
        public static string TokenFin = "\r\n<?_F_?>";

        /// <summary>
        /// Used as the ReadTimeout of both client and server streams; int.MaxValue milliseconds is
        /// about 24.8 days, so a Read effectively waits until data arrives or the socket closes.
        /// </summary>
        public static int TimeOutRead = int.MaxValue;
        /// <summary>
        /// Size in bytes of each client read and the starting capacity of the text accumulator in
        /// EscucharThread.
        /// </summary>
        public static int MaxBufferLectura = 100000;

        /// <summary>
        /// Last address given to a connect call; Reconectar connects to it again.
        /// </summary>
        private PGDireccionTCP _DireccionServidor = null;
        public PGDireccionTCP DireccionServidor { get { return _DireccionServidor; } }

        private TcpClient _ClienteTCP = null;

        private PGEnviadorEventosTCP _EnviadorEventos = new PGEnviadorEventosTCP();
        public delegate void Delegate_EventoEnviadoFallido(PGDireccionTCP direccion, PGEvento evento, Exception ex);
        public delegate void Delegate_EventoRecibido(PGClienteEventosTCP servidor, PGEvento evento);
        public delegate void Delegate_EventoRecibidoFallido(PGDireccionTCP direccion, Exception ex);
        public delegate void Delegate_ResultadoConexion(TEstadoConexion estado);

        public event Delegate_EventoRecibido EventoRecibido;
        public event Delegate_EventoEnviadoFallido EventoEnviadoFallido;
        public event Delegate_EventoRecibidoFallido EventoRecibidoFallido;
        public event Delegate_ResultadoConexion EstadoConexionModificado;

        private Thread _ThreadEscucha;

        /// <summary>
        /// Raised by Desconectar so the reading loop in EscucharThread stops; cleared again once
        /// the thread has been joined or aborted.
        /// </summary>
        private bool _Finalizar = false;

        public enum TEstadoConexion { Conectado, Desconectado, Conectando };

        private TEstadoConexion _EstadoConexion = TEstadoConexion.Desconectado;
        public TEstadoConexion EstadoConexion
        {
            get { return _EstadoConexion; }
            // Subscribers are notified only when the value actually changes.
            private set
            {
                if (value != _EstadoConexion)
                {
                    _EstadoConexion = value;
                    if (EstadoConexionModificado != null)
                        EstadoConexionModificado(_EstadoConexion);
                }
            }
        }

        /// <summary>
        /// Relies on TcpClient.Connected, which reflects the socket state as of its last I/O
        /// operation, so it can differ from EstadoConexion.
        /// </summary>
        public bool Conectado
        {
            get
            {
                if (_ClienteTCP == null)
                    return false;

                return _ClienteTCP.Connected;
            }
        }

        /// <summary>
        /// Send failures detected by the sender threads are forwarded to this class's own
        /// EventoEnviadoFallido.
        /// </summary>
        public PGClienteEventosTCP()
        {
            _EnviadorEventos.EventoEnviadoFallido += new PGEnviadorEventosTCP.Delegate_EventoEnviadoFallido(_EnviadorEventos_EventoEnviadoFallido);
        }

        private void _EnviadorEventos_EventoEnviadoFallido(PGDireccionTCP direccion, PGEvento evento, Exception ex)
        {
            // Informar al exterior
            if (EventoEnviadoFallido != null)
                EventoEnviadoFallido(direccion, evento, ex);
        }

        /// <summary>
        /// Blocking connect: returns once connected and the reading thread is running, or rethrows
        /// the exception from Connect after moving the state back to Desconectado.
        /// </summary>
        public void ConectarSincrono(PGDireccionTCP dirServidor)
        {
            // A connect attempt is already pending, so this call is ignored.
            if (this.EstadoConexion == TEstadoConexion.Conectando)
                return;

            // Same address (compared with ==) and still connected: nothing to do.
            if (dirServidor == _DireccionServidor && Conectado)
                return;

            _DireccionServidor = dirServidor;

            // Desconectar acts only if the old client is still connected; otherwise the old
            // TcpClient is simply replaced.
            if (_ClienteTCP != null)
                Desconectar();

            // Crear el cliente
            _ClienteTCP = new TcpClient();

            // Llamar a la conexion sincrona
            EstadoConexion = TEstadoConexion.Conectando;

            try
            {
                _ClienteTCP.Connect(dirServidor.IP, dirServidor.Puerto);
            }
            catch
            {
                EstadoConexion = TEstadoConexion.Desconectado;
                throw;
            }

            // Arrancar thread de escucha
            _ThreadEscucha = new Thread(EscucharThread);
            // The reading thread starts before the state becomes Conectado, so data can be read
            // before subscribers see that change.
            _ThreadEscucha.Name = "Cliente_Escucha";
            _ThreadEscucha.Start();


            // Informar al agregador que iniciado
            EstadoConexion = TEstadoConexion.Conectado;

            _EnviadorEventos.Iniciar();
        }
        /// <summary>
        /// Non-blocking variant: returns at once, and Callback_ConectadoConServidor later sets the
        /// state to Conectado or Desconectado.
        /// </summary>
        public void Conectar(PGDireccionTCP dirServidor)
        {
            if (this.EstadoConexion == TEstadoConexion.Conectando)
                return;

            if (dirServidor == _DireccionServidor && Conectado)
                return;

            _DireccionServidor = dirServidor;

            if (_ClienteTCP != null)
                Desconectar();

            // Crear el cliente
            _ClienteTCP = new TcpClient();

            // Llamar a la conexion asincrona
            EstadoConexion = TEstadoConexion.Conectando;

            // The callback ignores the state object and uses the _ClienteTCP field.
            _ClienteTCP.BeginConnect(dirServidor.IP, dirServidor.Puerto, Callback_ConectadoConServidor, _ClienteTCP);

            _EnviadorEventos.Iniciar();
        }

        /// <summary>
        /// Does nothing unless the socket reports connected. Closing the socket first makes a
        /// blocked Read in EscucharThread fail or return 0, so the thread can leave its loop on its
        /// own. It gets 50 ms to do so and is aborted after that.
        /// </summary>
        public void Desconectar()
        {
            if (!(Conectado))
                return;

            // Avisar a los thread para finalizar
            _Finalizar = true;

            // Cerrar el socket (desconectar)
            _ClienteTCP.Client.Close();

            _ClienteTCP.Close();

            // Matar al thread de escucha
            _ThreadEscucha.Join(50);
            if (_ThreadEscucha.IsAlive)
                _ThreadEscucha.Abort();

            // Cleared so that a reading thread started by a later connection is not stopped
            // straight away.
            _Finalizar = false;

            _EnviadorEventos.Finalizar();
        }

        /// <summary>
        /// Runs on a thread-pool thread when BeginConnect completes; a failed EndConnect only
        /// changes the state and raises no exception to the caller.
        /// </summary>
        void Callback_ConectadoConServidor(IAsyncResult ar)
        {
            // Finalizar la conexion
            try
            {
                _ClienteTCP.EndConnect(ar);
            }
            catch
            {
                EstadoConexion = TEstadoConexion.Desconectado;
                return;
            }

            // Arrancar thread de escucha
            _ThreadEscucha = new Thread(EscucharThread);
            _ThreadEscucha.Name = "Cliente_Escucha";
            _ThreadEscucha.Start();

            // Actualizar conexion
            // Informar al agregador que iniciado
            EstadoConexion = TEstadoConexion.Conectado;
        }
        /// <summary>
        /// Uses the asynchronous Conectar, so on return the connection may still be in Conectando.
        /// </summary>
        public void Reconectar()
        {
            Desconectar();
            Conectar(this._DireccionServidor);
        }

        /// <summary>
        /// Only queues the event; the write happens on the sender thread for this socket, and
        /// failures surface through EventoEnviadoFallido.
        /// </summary>
        public void EnviarEvento(PGEvento evento)
        {
            _EnviadorEventos.EnviarEvento(_ClienteTCP, evento);
        }

        #region Funcion del Thread de escucha de datos (mensajes) del Server

        /// <summary>
        /// Reads until the peer closes, a read fails or _Finalizar is set. Each event found is
        /// deserialized and raised in arrival order on this thread. On exit it closes the socket
        /// and reports Desconectado.
        /// </summary>
        private void EscucharThread()
        {
            try
            {
                NetworkStream stream = _ClienteTCP.GetStream();

                stream.ReadTimeout = PGClienteEventosTCP.TimeOutRead;

                byte[] dataIn = new byte[MaxBufferLectura];
                String data = "";
                int cuantosBytesLeidos;
                // The previous and current decoded chunks, kept so a closing tag split across two
                // reads is still detected by the shortcut below.
                String lineaPendienteUltimaIteracion = null;
                String lineaPendienteAhora = null;
                String nombreEvento;
                String cadenaEvento;
                // Closing tag of an event whose start has been seen but whose end has not arrived;
                // null when no event is pending.
                String tokenFin = null;
                StringBuilder builder = new StringBuilder(MaxBufferLectura);
                int posInicio = -1;
                int posInicio2 = -1;
                int posFin;
                // Bytes already held at the start of dataIn from an odd-length read.
                int bytesLeidosCambioUtf8 = 0;
                int cuantosLeerAhora = MaxBufferLectura;
                while (Conectado && !_Finalizar)
                {
                    try
                    {
                        cuantosBytesLeidos = stream.Read(dataIn, bytesLeidosCambioUtf8, cuantosLeerAhora);
                        if (cuantosBytesLeidos == 0)
                            break;  // El socket se ha quedado a cero bytes e indica que se cerro (finalizar thread)
                    }
                    catch
                    {
                        break;
                    }

                    // UTF-16 needs an even byte count. After an odd read of 1001 bytes, the next
                    // Read fetches one more byte at offset 1001, and the 1002 bytes are then
                    // decoded as 501 characters.
                    if ((bytesLeidosCambioUtf8 + cuantosBytesLeidos) % 2 != 0)
                    {
                        bytesLeidosCambioUtf8 = cuantosBytesLeidos;
                        cuantosLeerAhora = 1;
                        continue;
                    }
                    else
                    {
                        lineaPendienteUltimaIteracion = lineaPendienteAhora;

                        lineaPendienteAhora = System.Text.Encoding.Unicode.GetString(dataIn, 0, bytesLeidosCambioUtf8 + cuantosBytesLeidos);
                        builder.Append(lineaPendienteAhora);

                        bytesLeidosCambioUtf8 = 0;
                        cuantosLeerAhora = MaxBufferLectura;
                    }

                    // While an event is pending and the last two chunks do not contain its closing
                    // tag, the whole buffer is not rebuilt and scanned again.
                    if (lineaPendienteUltimaIteracion != null && lineaPendienteAhora != null && tokenFin != null && ((lineaPendienteUltimaIteracion + lineaPendienteAhora).IndexOf(tokenFin) < 0))
                        continue;

                    data = builder.ToString();

                    bool buscarSiguienteEvento = true;
                    while (buscarSiguienteEvento)
                    {
                        // Buscar el inicio de un nuevo evento
                        posInicio = data.IndexOf("<?xml", 0);

                        if (posInicio < 0)     // No hay inicio de un evento quedamonos con el resto
                        {
                            tokenFin = null;
                            break;
                        }

                        // Ahora buscamos el final de este evento. Para ello cortamos el nombre del evento
                        posInicio2 = data.IndexOf("<", posInicio + 1);
                        if (posInicio2 < 0)
                        {
                            tokenFin = null;
                            break;
                        }
                        posInicio2++;

                        int posInicio2_2 = data.IndexOf(">", posInicio2);
                        if (posInicio2_2 < 0)
                        {
                            tokenFin = null;
                            break;
                        }
                        nombreEvento = data.Substring(posInicio2, posInicio2_2 - posInicio2);

                        tokenFin = "</" + nombreEvento + ">";

                        // The search starts at the header, so text before the event is never
                        // matched.
                        posFin = data.IndexOf(tokenFin, posInicio);
                        if (posFin < 0)   // Todavia no tenemos todo el evento recogido
                        {
                            // The end is missing but a later header exists, so the incomplete
                            // event is dropped and scanning restarts at that header. Only data is
                            // trimmed here, and builder keeps its content until an event is fully
                            // cut out.
                            int nuevoInicio = data.IndexOf("<?xml", posInicio2) ;
                            if(nuevoInicio<0)                  
                                break;

                            data = data.Substring(nuevoInicio);

                            tokenFin = null;
                            continue;
                        }

                        // Moves past the closing tag: for "Ping", 4 + 3 = 7, the length of
                        // "</Ping>".
                        posFin += nombreEvento.Length + 3;

                        cadenaEvento = data.Substring(posInicio, posFin - posInicio);

                        tokenFin = null;
                        try
                        {
                            // A cast or deserialization failure is logged and reported through
                            // EventoRecibidoFallido, and the loop continues with the remaining
                            // text.
                            PGEvento evento = (PGEvento)PGObjetoSerializableXML.Deserializar(cadenaEvento);

                            if (EventoRecibido != null)
                                EventoRecibido(this, evento);
                        }
                        catch (Exception ex)
                        {
                            PGLog.LogError("Error deserializando el evento: '" + nombreEvento + "' con la cadena:\n" + cadenaEvento, ex);
                            if (EventoRecibidoFallido != null)
                                EventoRecibidoFallido(_DireccionServidor, ex);
                        }

                        // The remaining text after the event becomes both the scan text and the
                        // new content of builder, so unread bytes carry over to the next read.
                        data = data.Substring(posFin);

                        builder.Remove(0, builder.Length);
                        builder.Append(data);
                    }
                }


            }
            catch
            {
            }

            // Cerrar desde dentro
            _ClienteTCP.Client.Close();
            _ClienteTCP.Close();


            // The setter notifies only if the state was not already Desconectado.
            EstadoConexion = TEstadoConexion.Desconectado;


            // Raised unconditionally, in addition to any notification the setter just made.
            if (EstadoConexionModificado != null)
                EstadoConexionModificado(EstadoConexion);
        }

        #endregion

        /// <summary>
        /// Wraps the serialized event in the framing markers and writes it as UTF-16, the encoding
        /// the readers decode.
        /// </summary>
        public static void EnviarEventoPorClienteTCP(TcpClient clienteTCP, PGEvento evento)
        {
            NetworkStream stream = clienteTCP.GetStream();
            String bufferMsgOut = TokenInicio + evento.Serializar() + TokenFin;
            byte[] dataOut = System.Text.Encoding.Unicode.GetBytes(bufferMsgOut);

            // Polls every 100 ms until no unread incoming data remains on the stream before
            // writing.
            while (stream.DataAvailable)
            {
                Thread.Sleep(100);
            }

            stream.Write(dataOut, 0, dataOut.Length);
            stream.Flush();
        }
    }




    /// <summary>
    /// Listens on a port, runs one reading thread per accepted client, and keeps the open clients
    /// in a list keyed by remote address. That list is shared by the listener thread, the
    /// per-client threads and the callers, and every access to it takes lock(this).
    /// </summary>
    public class PGServidorEventosTCP
    {
        public delegate void Delegate_EventoEnviadoFallido(PGDireccionTCP direccion, PGEvento evento, Exception ex);
        public delegate void Delegate_EventoRecibido(PGServidorEventosTCP servidor, PGDireccionTCP direccion, PGEvento evento);
        public delegate void Delegate_EventoRecibidoFallido(PGDireccionTCP direccion, Exception ex);
        public delegate void Delegate_ResultadoConexion(PGDireccionTCP direccion, bool conectado);

        public event Delegate_EventoRecibido EventoRecibido;
        public event Delegate_EventoEnviadoFallido EventoEnviadoFallido;
        public event Delegate_EventoRecibidoFallido EventoRecibidoFallido;
        public event Delegate_ResultadoConexion ConexionProbada;

        /// <summary>
        /// A snapshot of the keys taken without the lock, so it can change as soon as it is
        /// returned.
        /// </summary>
        public List<PGDireccionTCP> ClientesConectados
        {
            get
            {
                return _ClientesConectados.Keys.ToList<PGDireccionTCP>();
            }
        }

        public bool Iniciado { get { return _Iniciado; } }

        private bool _Iniciado = false;

        /// <summary>
        /// Default only; IniciarServidor always overwrites it.
        /// </summary>
        private int _PuertoEscucha = 59999;

        private bool _Finalizar = false;

        private TcpListener _ServidorTCP = null;
        private Thread _TheadEscucha;

        /// <summary>
        /// Ordered by the default comparer of PGDireccionTCP. A new connection from the same
        /// address replaces the stored client.
        /// </summary>
        private SortedList<PGDireccionTCP, TcpClient> _ClientesConectados = new SortedList<PGDireccionTCP, TcpClient>();

        private PGEnviadorEventosTCP _EnviadorEventos = new PGEnviadorEventosTCP();

        public PGServidorEventosTCP()
        {
            _EnviadorEventos.EventoEnviadoFallido += new PGEnviadorEventosTCP.Delegate_EventoEnviadoFallido(_EnviadorEventos_EventoEnviadoFallido);
        }

        private void _EnviadorEventos_EventoEnviadoFallido(PGDireccionTCP direccion, PGEvento evento, Exception ex)
        {
            // Informar al exterior
            if (EventoEnviadoFallido != null)
                EventoEnviadoFallido(direccion, evento, ex);
        }

        /// <summary>
        /// Calling it while already running restarts the server: the listener, all clients and the
        /// sender threads are finalized first.
        /// </summary>
        public void IniciarServidor(int puertoEscucha)
        {
            _PuertoEscucha = puertoEscucha;

            // Si ya estaba iniciado finalizarlo
            if (_Iniciado)
                FinalizarServidor();

            // Instanciar el servidor
            _ServidorTCP = new TcpListener(System.Net.IPAddress.Any, _PuertoEscucha);
            // Listens on all local interfaces.
            _ServidorTCP.Start();

            _TheadEscucha = new Thread(EscucharClientes_Thread);
            _TheadEscucha.Name = "Servidor_Escucha_Conexiones";
            _TheadEscucha.Start();

            _Iniciado = true;

            _EnviadorEventos.Iniciar();
        }
        /// <summary>
        /// Stops the sender threads before the listener. The listener thread polls _Finalizar every
        /// 100 ms, so the 50 ms Join can expire and lead to Abort.
        /// </summary>
        public void FinalizarServidor()
        {
            if (!_Iniciado)
                return;

            _EnviadorEventos.Finalizar();

            _Finalizar = true;

            _TheadEscucha.Join(50);
            if (_TheadEscucha.IsAlive)
                _TheadEscucha.Abort();

            // Closing each client makes its reading thread leave its Read loop. Those threads then
            // take this same lock to remove themselves, so they wait until the list is cleared
            // here.
            lock (this)
            {
                // Desconectar a todos los clientes
                foreach (KeyValuePair<PGDireccionTCP, TcpClient> cl in _ClientesConectados)
                {
                    cl.Value.Client.Close();
                    cl.Value.Close();
                }
                _ClientesConectados.Clear();
            }
            _ServidorTCP.Stop();

            _Finalizar = false;
            _Iniciado = false;
        }

        /// <summary>
        /// True only if the address is in the list and its socket still reports connected.
        /// </summary>
        public bool ConectadoCon(PGDireccionTCP direccion)
        {
            TcpClient cli = ClienteDeDireccion(direccion);
            if (cli == null)
                return false;

            if (cli.Client.Connected)
                return true;

            return false;
        }

        /// <summary>
        /// Unknown or disconnected addresses are ignored silently. If queuing throws, the client is
        /// dropped from the list and both EventoEnviadoFallido and ConexionProbada(false) are
        /// raised.
        /// </summary>
        public void EnviarEnvento(PGDireccionTCP direccion, PGEvento evento)
        {
            if (!ConectadoCon(direccion))
                return;

            TcpClient cli = ClienteDeDireccion(direccion);

            try
            {
                _EnviadorEventos.EnviarEvento(cli, evento);
            }
            catch (Exception ex)
            {
                lock (this)
                {
                    if (_ClientesConectados.ContainsKey(direccion))
                        _ClientesConectados.Remove(direccion);
                }

                if (EventoEnviadoFallido != null)
                    EventoEnviadoFallido(direccion, evento, ex);

                if (ConexionProbada != null)
                    ConexionProbada(direccion, false);
            }
        }

        /// <summary>
        /// Returns null when the address has no entry; the lock keeps the lookup consistent with
        /// the other threads.
        /// </summary>
        private TcpClient ClienteDeDireccion(PGDireccionTCP direccion)
        {
            TcpClient cli = null;

            lock (this)
            {
                if (_ClientesConectados.ContainsKey(direccion))
                    cli = _ClientesConectados[direccion];
            }

            return cli;

        }

        #region Thread de atencion al cliente

        /// <summary>
        /// Polls Pending every 100 ms rather than blocking in AcceptTcpClient, so a stop request is
        /// seen between polls. It clears _Finalizar itself on exit.
        /// </summary>
        private void EscucharClientes_Thread()
        {
            while (true)
            {
                if (_Finalizar)
                {
                    _Finalizar = false;
                    return;
                }

                if (!_ServidorTCP.Pending())
                {
                    Thread.Sleep(100);
                    continue;
                }

                //  Esperar a que un cliente se conecte y capturar su objeto
                TcpClient objectoCliente = _ServidorTCP.AcceptTcpClient();

                // The remote endpoint becomes both the list key and part of the reading thread's
                // name.
                PGDireccionTCP dir = PGDireccionTCP.DeEndPoint((System.Net.IPEndPoint)objectoCliente.Client.RemoteEndPoint);

                // The reading thread is started before the client is added, so a client that
                // closes very quickly can try its removal before the add.
                Thread threadNuevoCliente = new Thread(AtenderCliente_Thread);
                threadNuevoCliente.Name = "Servidor_ClienteConectado_" + dir.ToString();
                threadNuevoCliente.Start(objectoCliente);

                // Añadirlo o reemplazarlo en la lista de conectados
                lock (this)
                {
                    if (_ClientesConectados.ContainsKey(dir))
                        _ClientesConectados[dir] = objectoCliente;
                    else
                        _ClientesConectados.Add(dir, objectoCliente);
                }

                // Enviar aviso
                if (ConexionProbada != null)
                    ConexionProbada(dir, true);
            }


        }
        #endregion

        #region Funcion del Thread de atencion a cada cliente (recepcion de mensaje)

        /// <summary>
        /// Same parsing as EscucharThread, but on a plain string that grows with every decoded
        /// read. When the loop ends, the client is removed from the list and ConexionProbada(dir,
        /// false) is raised.
        /// </summary>
        private void AtenderCliente_Thread(object tcpClienteParam)
        {
            TcpClient cliente = null;
            // Placeholder key, used if the thread fails before it reads the remote endpoint.
            PGDireccionTCP dir = new PGDireccionTCP();
            try
            {
                cliente = (TcpClient)tcpClienteParam;
                NetworkStream stream = cliente.GetStream();

                stream.ReadTimeout = PGClienteEventosTCP.TimeOutRead;

                dir = PGDireccionTCP.DeEndPoint((System.Net.IPEndPoint)cliente.Client.RemoteEndPoint);

                // Reads at most 10000 bytes at a time, with the same odd-byte handling as the
                // client.
                byte[] dataIn = new byte[10000];
                String data = "";
                int cuantosBytesLeidos;
                int cuantosLeerAhora = 10000;
                int bytesLeidosCambioUtf8 = 0;
                while (cliente.Connected)
                {
                    try
                    {
                        cuantosBytesLeidos = stream.Read(dataIn, bytesLeidosCambioUtf8, cuantosLeerAhora);
                        if (cuantosBytesLeidos == 0)
                            break;  // El socket se ha quedado a cero bytes e indica que se cerro (finalizar thread)
                    }
                    catch
                    {
                        break;
                    }

                    // An odd total holds back the bytes and reads one more, so no UTF-16 character
                    // is decoded from half its bytes.
                    if ((bytesLeidosCambioUtf8 + cuantosBytesLeidos) % 2 != 0)
                    {
                        bytesLeidosCambioUtf8 = cuantosBytesLeidos;
                        cuantosLeerAhora = 1;
                        continue;
                    }
                    else
                    {
                        // Decoded text is appended to what is left of earlier reads, so an event
                        // can span many reads.
                        data += System.Text.Encoding.Unicode.GetString(dataIn, 0, bytesLeidosCambioUtf8 + cuantosBytesLeidos);

                        bytesLeidosCambioUtf8 = 0;
                        cuantosLeerAhora = 10000;
                    }

                    bool buscarSiguienteEvento = true;
                    while (buscarSiguienteEvento)
                    {
                        // Buscar el inicio de un nuevo evento
                        int posInicio = data.IndexOf("<?xml", 0);

                        // No header yet, so the text is kept and the next read waits.
                        if (posInicio < 0)     // No hay inicio de un evento quedamonos con el resto
                            break;

                        // Ahora buscamos el final de este evento. Para ello cortamos el nombre del evento
                        int posInicio2 = data.IndexOf("<", posInicio+1);
                        if (posInicio2 < 0)
                            break;
                        posInicio2++;

                        int posInicio2_2 = data.IndexOf(">", posInicio2);
                        if (posInicio2_2 < 0)
                            break;
                        String nombreEvento = data.Substring(posInicio2, posInicio2_2 - posInicio2);

                        String tokenFin = "</" + nombreEvento + ">";

                        int posFin = data.IndexOf(tokenFin, posInicio);
                        if (posFin < 0)   // Todavia no tenemos todo el evento recogido
                        {
                            // A later header means the incomplete event is dropped and scanning
                            // resumes there.
                            int posXMLFin = data.IndexOf("<?xml", posInicio2);
                            if (posXMLFin < 0)
                                break;
                                
                            data = data.Substring(posXMLFin);
                            continue;
                        }

                        // Skips the closing tag, whose length is the name plus the three
                        // characters "</>".
                        posFin += nombreEvento.Length + 3;

                        String cadenaEvento = data.Substring(posInicio, posFin - posInicio);
                        try
                        {
                            PGEvento evento = (PGEvento)PGObjetoSerializableXML.Deserializar(cadenaEvento);

                            if (EventoRecibido != null)
                                EventoRecibido(this, dir, evento);
                        }
                        catch (Exception ex)
                        {
                            PGLog.LogError("Error deserializando el evento: '" + nombreEvento + "' con la cadena:\n" + cadenaEvento, ex);
                            if (EventoRecibidoFallido != null)
                                EventoRecibidoFallido(dir, ex);
                        }

                        // Keeps only the text after this event for the next scan.
                        data = data.Substring(posFin);
                    }
                }
            }
            catch
            {
            }

            lock (this)
            {
                // The cast failed, so there is no client to remove or report.
                if (cliente == null)
                    return;

                if (_ClientesConectados.ContainsKey(dir))
                    _ClientesConectados.Remove(dir);
            }

            if (ConexionProbada != null)
                ConexionProbada(dir, false);
        }
        #endregion
    }



    /// <summary>
    /// Queues events per remote address and sends them from one thread per address, so a slow peer
    /// does not block the caller.
    /// </summary>
    public class PGEnviadorEventosTCP
    {
        public static string TokenInicio = "<?_I_?>\r\n";
        public static string TokenFin = "\r\n<?_F_?>";

        private bool _Finalizar = false;

        /// <summary>
        /// Keyed by remote address; each entry owns its queue and sending thread. Entries are
        /// removed when their thread ends or on Finalizar.
        /// </summary>
        private SortedList<PGDireccionTCP, DestinoEventoTCP> _Destinos = new SortedList<PGDireccionTCP, DestinoEventoTCP>();

        /// <summary>
        /// Groups the socket, its pending events and the thread that drains them.
        /// </summary>
        public class DestinoEventoTCP
        {
            public TcpClient ClienteTCP { get; set; }
            public Queue<PGEvento> ColaEventos { get; set; }
            public Thread Thread { get; set; }

            public DestinoEventoTCP(TcpClient clienteTCP, Thread thread)
            {
                ClienteTCP = clienteTCP;
                Thread = thread;

                ColaEventos = new Queue<PGEvento>();
            }
        }

        private Queue<EventoTCP> EventosTCP = new Queue<EventoTCP>();

        public delegate void Delegate_EventoEnviadoFallido(PGDireccionTCP direccion, PGEvento evento, Exception ex);
        public event Delegate_EventoEnviadoFallido EventoEnviadoFallido;
        public void Iniciar()
        {
        }

        /// <summary>
        /// Aborts every sender thread, working from a copy of the values, then empties the table;
        /// events still queued are discarded.
        /// </summary>
        public void Finalizar()
        {
            _Finalizar = true;

            foreach (DestinoEventoTCP de in _Destinos.Values.ToList<DestinoEventoTCP>())
                de.Thread.Abort();

            lock (this)
            {
                _Destinos.Clear();
            }



            _Finalizar = false;
        }

        /// <summary>
        /// Sends the queued events for one destination until its socket reports disconnected or a
        /// write throws, then removes that destination.
        /// </summary>
        private void EnviarEventos_Thread(object objeto)
        {
            DestinoEventoTCP de = (DestinoEventoTCP)objeto;

            PGDireccionTCP dir = new PGDireccionTCP();
            PGEvento evento = null;
            try
            {
                // The address is read again here to match the key under which EnviarEvento stored
                // this entry.
                dir = PGDireccionTCP.DeEndPoint((System.Net.IPEndPoint)de.ClienteTCP.Client.RemoteEndPoint);

                while (de.ClienteTCP.Connected)
                {
                    // Polls every 40 ms while the queue is empty.
                    if (de.ColaEventos.Count == 0)
                    {
                        Thread.Sleep(40);
                        continue;
                    }


                    List<PGEvento> eventosADestino = new List<PGEvento>();

                    // The queue is emptied under the same lock EnviarEvento uses to enqueue, and
                    // the events are written outside the lock so senders are not blocked during
                    // network I/O.
                    lock (this)
                    {
                        while (de.ColaEventos.Count > 0)
                        {
                            eventosADestino.Add(de.ColaEventos.Dequeue());
                        }
                    }

                    // evento tracks the item being written, so a failure reports the event that
                    // was in flight.
                    foreach (PGEvento ev in eventosADestino)
                    {
                        evento = ev;
                        EnviarEventoPorClienteTCP(de.ClienteTCP, ev);
                    }

                }
            }
            catch (Exception ex)
            {
                // Events still queued after the failing one are dropped without any report.
                if (evento != null && EventoEnviadoFallido != null)
                    EventoEnviadoFallido(dir, evento, ex);
            }


            // Removing the entry lets a later EnviarEvento to the same address create a fresh
            // thread.
            lock (this)
            {
                if (_Destinos.ContainsKey(dir))
                    _Destinos.Remove(dir);
            }
        }

        /// <summary>
        /// Writes the serialized event as UTF-16 with no framing markers; the readers locate it by
        /// its "&lt;?xml" header.
        /// </summary>
        public static void EnviarEventoPorClienteTCP(TcpClient clienteTCP, PGEvento evento)
        {
            NetworkStream stream = clienteTCP.GetStream();
            String bufferMsgOut = evento.Serializar();
            byte[] dataOut = System.Text.Encoding.Unicode.GetBytes(bufferMsgOut);

            stream.Write(dataOut, 0, dataOut.Length);
            stream.Flush();
        }
        /// <summary>
        /// Lazily creates the destination and starts its thread on the first event for an address,
        /// then enqueues. Throws if the socket's remote endpoint can no longer be read.
        /// </summary>
        public void EnviarEvento(TcpClient clienteTCP, PGEvento evento)
        {
            PGDireccionTCP direccion = PGDireccionTCP.DeEndPoint((System.Net.IPEndPoint)clienteTCP.Client.RemoteEndPoint);


            lock (this)
            {
                // Checking and adding under one lock ensures a single thread per address even with
                // concurrent callers.
                if (!_Destinos.ContainsKey(direccion))
                {
                    DestinoEventoTCP de = new DestinoEventoTCP(clienteTCP, new Thread(EnviarEventos_Thread));
                    _Destinos.Add(direccion, de);

                    de.Thread.Name = "Enviador_" + clienteTCP.ToString();
                    de.Thread.Start(de);
                }

                _Destinos[direccion].ColaEventos.Enqueue(evento);
            }
        }


        private class EventoTCP
        {
            public PGEvento Evento { get; set; }
            public TcpClient ClienteTCP { get; set; }

            public EventoTCP(TcpClient clienteTCP, PGEvento evento)
            {
                Evento = evento;
                ClienteTCP = clienteTCP;
            }
        }
    }
}
