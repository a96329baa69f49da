/*
 * Runs a service hosted by a server container on its own worker thread, fed through a locked event
 * queue and an auto-reset wait handle. CrearServicio builds the instance by reflection, attaches
 * the container and loads the configuration from the BD. The container then drives it through the
 * PGIManejadorServicio members Iniciar, ProcesarEvento, Finalizar and Abortar. The worker calls
 * OnIniciar, then loops: it drains queued events into OnProcesarEvento in descending priority and
 * sends periodic internal pings, until a private end-of-service event makes it run OnFinalizar.
 * Every change of EstadoServicio is reported to the container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Collections;
using System.Windows.Forms;
using System.Xml.Serialization;
using BD;

namespace PelveBex
{
    /// <summary>
    /// Clase distintiva de los servicios que se pueden iniciar en el servidor
    /// </summary>
    public abstract class PGServicio : PGIManejadorServicio
    {
        
        #region Propiedades

        public virtual bool Monitorizable { get { return false; } }

        private PGIContenedorServidor _Servidor = null;
        private PGVentanaServicio _Ventana = null;
        /// <summary>
        /// Type of the window built lazily by Ventana through Activator.CreateInstance, so it needs
        /// a public parameterless constructor; null means the service has no window.
        /// </summary>
        protected abstract Type ClaseVentana { get; }

        /// <summary>
        /// When not null, CargarConfiguracionServicio instantiates this type as the default
        /// configuration, and Info publishes its name.
        /// </summary>
        protected virtual Type ClaseConfiguracion { get { return null; } }

        internal Thread _ThreadServicio = null;

        private PGConfiguracion _Configuracion = null;

        /// <summary>
        /// Indica la configuración la cual se guarda en la BD y en la ui se puede modificar.
        /// </summary>
        public PGConfiguracion Configuracion
        {
            get { return _Configuracion; }
            set { _Configuracion = value; }
        }

        /// <summary>
        /// Indica el Número de Milisegundos en los cuales si un servicio no ha enviado mensajes se le expulsa del servicios iniciable
        /// </summary>
        public virtual int TiempoAdicionalFinalizacionServicio { get { return 0; } }

        internal bool _PendienteReiniciar = false;

        public TipoEstadoServicio EstadoServicio
        {
            get { return _EstadoServicio; }
            // Only a real change of value notifies the container, so _Servidor must already be set
            // (CrearServicio does this) before any state change. Otherwise the notification
            // throws.
            set
            {
                if (_EstadoServicio != value)
                {
                    _EstadoServicio = value;
                    _Servidor.OnCambioEstadoServicio(this);
                }
            }
        }

        public PGIContenedorServidor Servidor { get { return _Servidor; } }
        public PGVentanaServicio Ventana
        {
            get
            {
                if (ClaseVentana == null) return null;
                if (_Ventana == null)
                {
                    _Ventana = (PGVentanaServicio)Activator.CreateInstance(ClaseVentana);
                }
                return _Ventana;
            }
        }

        #endregion

        #region MetodosPublicos

        /// <summary>
        /// Configuration is loaded here, so a service whose IDServicio has no row in PGT_Servicios
        /// cannot be created: CargarConfiguracionServicio throws.
        /// </summary>
        public static PGServicio CrearServicio(Type tipo, PGIContenedorServidor iServidor)
        {
            PGServicio servicio = (PGServicio)Activator.CreateInstance(tipo);
            servicio._Servidor = iServidor;
            servicio.CargarConfiguracionServicio();
            return servicio;
        }

        #endregion


        #region IServicio Miembros

        /// <summary>
        /// Shared by the threads that call ProcesarEvento and the worker thread. All access goes
        /// through a lock on SyncRoot, except the Clear calls made when no worker is draining it.
        /// </summary>
        Queue _ColaEventos = new Queue();
        /// <summary>
        /// AutoReset: one Set wakes one WaitOne. Several events queued before the worker wakes are
        /// still taken together, because the worker empties the whole queue on each wake-up.
        /// </summary>
        EventWaitHandle _EWH_ColaDeEventosModificada = new EventWaitHandle(false, EventResetMode.AutoReset);

        private int NumSegundosPing = 10;

        /// <summary>
        /// Indica los IDs de los servicios que comparten [[LicenciaUsoServicioDTS]]
        /// </summary>
        public virtual List<int> ServiciosCompañerosDeLicencia
        {
            get
            {
                return new List<int>();
            }
        }

        private DateTime _FechaUltimoPingInternoEnviado = DateTime.UtcNow;


        /// <summary>
        /// Sends the error notification and then rethrows, so the loop in Thread_Servicio still
        /// logs the event and keeps running.
        /// </summary>
        private void OnProcesarEventoTryCatch(PGEvento evento)
        {

            try
            {
                OnProcesarEvento(evento);
            }
            catch (Exception ex)
            {
                EnviarEmailNotificacionErrorServicio(Nombre, ex);

                throw ex;
            }

        }



        private void EnviarEmailNotificacionErrorServicio(string servicio, Exception excepcion)
        {
            try
            {
                string cabecera = "Error en " + servicio;
                string cuerpo = "El  " + servicio + " se ha detenido inesperadamente. Por favor, póngase en contacto con la empresa de soporte";
                PGNotificador notificador = new PGNotificador();
                notificador.Imagen = null;
                notificador.Tipo = PGNotificador.TipoNotificacion.Error;
                notificador.Cabecera = cabecera;
                notificador.Cuerpo = cuerpo;
                notificador.NotificacionErrorServidor = true;
                notificador.Responsable = "";
                notificador.Excepcion = excepcion;
                notificador.EnvioNotificacionFinalizado += new PGNotificador.Delegate_EnvioNotificacionFinalizado(notificador_EnvioNotificacionFinalizado);
                // The completion handler only logs the result. Any exception thrown while the
                // notification is being built or started is caught below and only logged, so a
                // failing notification never hides the service's own error.
                notificador.NotificarPorEmail(null, false);
            }
            catch (Exception ex)
            {
                PGLog.LogError("Error enviando notificación de detención inesperada del servicio " + servicio, ex);
            }


        }

        void notificador_EnvioNotificacionFinalizado(PGNotificador sender, bool error, Exception excepcion, object objetoUsuario)
        {
            // With no PGVentanaError passed as the user object, as in the call above, this branch
            // is skipped.
            if (objetoUsuario != null && objetoUsuario is PGVentanaError)
            {
                if ((objetoUsuario as PGVentanaError).Visible)
                {
                    (objetoUsuario as PGVentanaError).BotonEnviarActivo = true;
                }
            }
            if (error)
            {
                PGLog.LogError("Se ha producido un error enviando la notificación de error de un servicio", excepcion);
            }
            else PGLog.LogInfo("Se ha enviado una notificación de error de un servicio");
        }

        private void Thread_Servicio(object param)
        {
            try
            {
                OnIniciar();
                // With NumSegundosPing at 10 this sets the last ping 10 seconds into the future.
                // HayEnviarPing then first returns true about 20 seconds after OnIniciar ends.
                _FechaUltimoPingInternoEnviado = DateTime.UtcNow.AddSeconds(-(NumSegundosPing - 20));
            }
            catch (Exception ex)
            {
                PGLog.LogError("Error al Iniciar el Servicio " + Nombre + ".", ex);

                EnviarEmailNotificacionErrorServicio(Nombre, ex);

                // A failed start ends the thread without entering the loop, leaving the service
                // Deshabilitado so that Iniciar may be called again.
                EstadoServicio = TipoEstadoServicio.Deshabilitado;
                return;
            }
            EstadoServicio = TipoEstadoServicio.Activo;

            bool Detenido = false;

            DateTime ultimoChequeoMin = DateTime.UtcNow;
            while (!Detenido)
            {
                // The one-second timeout wakes the loop even when no events arrive, so pings keep
                // going out. resultado is true only when ProcesarEvento signalled.
                bool resultado = _EWH_ColaDeEventosModificada.WaitOne(1000);

                if ((DateTime.UtcNow - ultimoChequeoMin).TotalSeconds >= 1)
                {
                    // Pings are sent only while Activo, not while Finalizando.
                    if (EstadoServicio == TipoEstadoServicio.Activo)
                    {
                        if (HayEnviarPing())
                        {
                            EnviarPing();
                        }
                    }
                    ultimoChequeoMin = DateTime.UtcNow;
                }

                if (resultado)
                {
                    List<PGEvento> _ListaEventos = new List<PGEvento>();
                    // The queue is copied out under the lock and processed outside it, so
                    // ProcesarEvento callers are not blocked while events run.
                    lock (_ColaEventos.SyncRoot)
                    {
                        while (_ColaEventos.Count > 0)
                        {
                            PGEvento evento = (PGEvento)_ColaEventos.Dequeue();
                            _ListaEventos.Add(evento);
                        }
                    }
                    foreach (PGEvento evento in _ListaEventos.OrderByDescending(ev => ev.Prioridad))
                    {
                        if (evento != null)
                        {
                            if (evento is PGEvento_FinServicio)
                            {
                                Detenido = true;
                                break;
                            }

                            try
                            {
                                if (evento is Eventos.PGEvento_LanzarExcepcion)
                                {
                                    // Thrown before OnProcesarEventoTryCatch, so this test event
                                    // is logged by the catch below but sends no error email.
                                    throw new Exception("Evento PGEvento_LanzarExcepcion: " + evento.Descripcion);
                                }
                                OnProcesarEventoTryCatch(evento);
                            }
                            catch (Exception ex)
                            {
                                PGLog.LogError("Excepción en Servicio [" + Nombre + "] Procesando Evento [" + evento.NombreEvento + "]", ex);

                                // Every other exception is logged and the loop moves on to the
                                // next event; OutOfMemoryException leaves the thread.
                                if (ex is OutOfMemoryException) throw ex;
                            }
                        }
                    }
                }
            }
            _ColaEventos.Clear();


            try
            {
                OnFinalizar();
            }
            catch (Exception ex)
            {
                PGLog.LogError("Error al Finalizar el Servicio " + Nombre + ".", ex);
                EstadoServicio = TipoEstadoServicio.Deshabilitado;
                return;
            }
            EstadoServicio = TipoEstadoServicio.Deshabilitado;
        }

        void PGIManejadorServicio.Iniciar()
        {
            // Only a stopped service can start, which also blocks a second start while Iniciando
            // or Activo.
            if (EstadoServicio != TipoEstadoServicio.Deshabilitado) return;

            EstadoServicio = TipoEstadoServicio.Iniciando;

            // Rereads the stored configuration on each start, so changes written to the BD since
            // creation take effect. Without a configuration class the reload is skipped.
            if (ClaseConfiguracion != null)
            {
                CargarConfiguracionServicio();
            }

            _ColaEventos.Clear();
            // Reading the property forces the window to be created here, on the thread that calls
            // Iniciar, rather than later on the service thread.
            PGVentanaServicio v = Ventana;
            _ThreadServicio = new Thread(Thread_Servicio);
            _ThreadServicio.Name = this.GetType().ToString();
            // The worker takes the caller's UI culture, so texts produced by the service use the
            // same language.
            _ThreadServicio.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            _ThreadServicio.Start();
        }

        void PGIManejadorServicio.Finalizar()
        {
            // Only an Activo service is asked to stop. The worker performs the actual shutdown
            // once it dequeues the end event.
            if (EstadoServicio != TipoEstadoServicio.Activo) return;
            EstadoServicio = TipoEstadoServicio.Finalizando;
            PGEvento_FinServicio evento = new PGEvento_FinServicio();
            evento.Prioridad = 255;
            ((PGIManejadorServicio)this).ProcesarEvento(evento);

        }

        void PGIManejadorServicio.ProcesarEvento(PGEvento evento)
        {
            lock (_ColaEventos.SyncRoot)
            {
                // An event of the InvocacionUnica kind is dropped if an event of exactly the same
                // runtime type is still waiting in the queue. Once the worker has drained it, the
                // same type can be queued again.
                if (evento is Eventos.PGEvento_InvocacionUnica)
                {
                    if (_ColaEventos.OfType<Eventos.PGEvento_InvocacionUnica>().ToList().Exists(ev => ev.GetType() == evento.GetType())) return;
                }
                _ColaEventos.Enqueue(evento);
            }
            // Set outside the lock; the worker re-locks before reading, so an event is never
            // missed.
            _EWH_ColaDeEventosModificada.Set();
        }

        void PGIManejadorServicio.Abortar()
        {
            if (EstadoServicio == TipoEstadoServicio.Deshabilitado) return;
            if (_ThreadServicio == null) return;
            // Stops the worker without running OnFinalizar, so the state is forced to
            // Deshabilitado here instead of by the thread.
            _ThreadServicio.Abort();
            EstadoServicio = TipoEstadoServicio.Deshabilitado;
        }

        #region Miembros Virtuales

        /// <summary>
        /// Método invocado cuando se inicia el servicio
        /// </summary>
        protected abstract void OnIniciar();

        /// <summary>
        /// Método invocado cuando se finaliza el servicio
        /// </summary>
        protected abstract void OnFinalizar();

        /// <summary>
        /// Método invocado cuando un evento se recibe por el servicio
        /// </summary>
        /// <param name="evento"></param>
        protected abstract void OnProcesarEvento(PGEvento evento);

        #endregion

        #endregion

        #region Miembros Propiedades De servicio

        public abstract int IDServicio { get; }
        public abstract string Nombre { get; }
        public abstract string Descripcion { get; }
        public abstract System.Drawing.Image Imagen { get; }
        public abstract List<Type> ClasesEventoRecepcion { get; }
        public abstract bool RequiereLicencia { get; }

        #endregion


        public bool HayEnviarPing()
        {
            // Strictly greater than NumSegundosPing: with 10 seconds, a ping goes out on the first
            // one-second check after more than 10 seconds have passed since the last ping.
            return ((DateTime.UtcNow - _FechaUltimoPingInternoEnviado).TotalSeconds > NumSegundosPing);
        }

        public void EnviarPing()
        {
            Eventos.PGEVento_PingInterno evento = new Eventos.PGEVento_PingInterno();
            evento.IDServicio = IDServicio;
            evento.Servicio = Nombre;
            // The timestamp is updated before sending, so a slow or failing EnviarEvento does not
            // make the next check resend at once.
            _FechaUltimoPingInternoEnviado = DateTime.UtcNow;
            _Servidor.EnviarEvento(this, evento);
        }

        /// <summary>
        /// Starts Deshabilitado, the only state from which Iniciar proceeds.
        /// </summary>
        PGServicio.TipoEstadoServicio _EstadoServicio = PGServicio.TipoEstadoServicio.Deshabilitado;

        /// <summary>
        /// Builds a new snapshot on each read, for transfer as PGInfoServicio. The image is copied
        /// only when it is a Bitmap, and that class skips it in XML.
        /// </summary>
        public PGInfoServicio Info
        {
            get
            {
                PGInfoServicio servicioXML = new PGInfoServicio();
                servicioXML.IDServicio = IDServicio;
                servicioXML.Estado = EstadoServicio;
                servicioXML.Nombre = Nombre;
                servicioXML.Descripcion = Descripcion;
                if (ClaseConfiguracion != null)
                    servicioXML.NombreClaseConfiguracion = ClaseConfiguracion.Name;
                if (Imagen != null && Imagen is System.Drawing.Bitmap)
                {
                    servicioXML.Imagen = Imagen as System.Drawing.Bitmap;
                }
                return servicioXML;
            }
        }

        /// <summary>
        /// Private to this class, so only Finalizar can queue it and only Thread_Servicio reacts to
        /// it.
        /// </summary>
        class PGEvento_FinServicio : PGEvento
        {
            public PGEvento_FinServicio() {}
        }

        public enum TipoEstadoServicio { Activo, Deshabilitado, Iniciando, Finalizando }


        public void EscribirConfiguracionBD()
        {
            if (Configuracion != null)
            {
                Configuracion.EscribirEnBD(PGConfiguracion.TipoConfiguracion.Servicio, IDServicio);
            }
        }

        public void CargarConfiguracionServicio()
        {
            using (BDDataContext DC = new BDDataContext())
            {
                // The row must exist even for services without a configuration class; the check
                // runs before the ClaseConfiguracion test.
                PGT_Servicio servicio = DC.PGT_Servicios.FirstOrDefault(s => s.ID == IDServicio);
                if (servicio == null)
                {
                    throw new Exception("El servicio " + Nombre + " a iniciar no está registrado en la BD.");
                }

                if (ClaseConfiguracion == null) 
                {
                    return;
                }

                //Si hay servicio y clase configuración
                if (servicio.Configuracion == null) 
                {
                    //Si no hay configuración en la BD
                    Configuracion = (PGConfiguracion)Activator.CreateInstance(ClaseConfiguracion);
                    servicio.Configuracion = System.Xml.Linq.XElement.Parse(Configuracion.Serializar());
                    DC.SubmitChanges();
                }
                else
                {
                    try
                    {
                        Configuracion = (PGConfiguracion)PGObjetoSerializableXML.Deserializar(servicio.Configuracion.ToString());
                    }catch(Exception ex)
                    {
                        PGLog.LogError("Error al Iniciar Servicio " + Nombre + ": No ha podido desearilizar la configuración del servicio. Se establecerá la configuración por defecto", ex);
                        Configuracion = (PGConfiguracion)Activator.CreateInstance(ClaseConfiguracion);
                        servicio.Configuracion = System.Xml.Linq.XElement.Parse(Configuracion.Serializar());
                        DC.SubmitChanges();
                    }
                }
            }
        }
    }
}
