/*
 * Sends notification emails about errors, improvement requests and other messages, either at once
 * or by collecting error incidents in a text file that is mailed on a schedule. The constructor
 * loads the core configuration and license data. NotificarPorEmail then either sends an immediate
 * mail through EnviarMensajeInstantaneoPorMail, whose asynchronous result comes back through
 * EnvioNotificacionFinalizado, or appends the incident to the file, and afterwards recalculates
 * the schedule. CalcularTimerPeriodicadNotificaciones sends the incidents file when it is due,
 * arms one static one-shot timer whose handler builds a fresh notifier and repeats the
 * calculation, and saves the configuration. All instances share the timer and the last unsaved
 * configuration, and writing and sending the incidents file are serialized by a lock on the
 * file-name string.
 */
using Ionic.Zip;
using System;
using System.IO;
using System.Net.Mail;
using System.Net.Mime;
using System.Timers;
using System.Windows.Forms;
using Timer = System.Timers.Timer;

namespace PelveBex
{
    public class PGNotificador
    {
        /// <summary>
        /// Error is 1, Mejora 2 and Otros 3; the type picks the subject tag and decides whether the
        /// body carries the user's Cuerpo text or the context and exception sections.
        /// </summary>
        public enum TipoNotificacion { Error = 1, Mejora, Otros };
        /// <summary>
        /// error is true and excepcion is set when building or sending the mail failed;
        /// objetoUsuario is the object the caller passed to the send, handed back unchanged.
        /// </summary>
        public delegate void Delegate_EnvioNotificacionFinalizado(PGNotificador sender, bool error, Exception excepcion, object objetoUsuario);
        /// <summary>
        /// Raised only for mails sent through EnviarMensajeInstantaneoPorMail, either from its
        /// catch block or from the SMTP completion callback; the scheduled incidents mail never
        /// raises it.
        /// </summary>
        public event Delegate_EnvioNotificacionFinalizado EnvioNotificacionFinalizado;

        /// <summary>
        /// One timer for the whole process; it is null in immediate mode and until the first
        /// periodic schedule is armed.
        /// </summary>
        static Timer _TimerPeriodicidad = null;
        /// <summary>
        /// Última configuración que no se pudo escribir en la BD: su fecha del último envío y su
        /// contador de incidencias siguen valiendo para los notificadores siguientes.
        /// </summary>
        static PGConfiguracionNucleo _ConfigNoGuardada = null;
        /// <summary>
        /// Relative path, so it resolves against the current working directory; the same string
        /// object is also the lock shared by the writer and the sender of the file.
        /// </summary>
        static string NOMBRE_FICHERO = "Incidencias.txt";
        static string NOMBRE_FICHERO_ZIP = "Incidencias.zip";
        /// <summary>
        /// Prefix of every bullet line in the mail bodies and the incidents file.
        /// </summary>
        public static string TokenLinea = Environment.NewLine + "   - ";

        #region -------PROPIEDADES PROTEGIDAS ------------
        TipoNotificacion _Tipo = TipoNotificacion.Error;
        string _Descripcion = "";
        string _Contexto = "";
        string _Responsable = "";
        string _ObservacionesUsuario = "";
        /// <summary>
        /// These placeholders stay when no license is found or when the constructor's loading
        /// throws.
        /// </summary>
        string _MAC = "(Desconocida)";
        string _LicenciaDemo = "(Desconocido)";
        System.Drawing.Bitmap _Imagen;
        /// <summary>
        /// When true, the mail goes to the server-error recipient and the responsible line is left
        /// out of the body.
        /// </summary>
        bool _NotificacionErrorServidor;
        /// <summary>
        /// Stays null if loading throws in the constructor; EnviarMensajeInstantaneoPorMail and
        /// CalcularTimerPeriodicadNotificaciones return early in that case.
        /// </summary>
        PGConfiguracionNucleo _Config;

        [System.ComponentModel.Category("ParametrosNotificacion")]
        public string Responsable
        {
            get { return _Responsable; }
            set { _Responsable = value; }
        }
        [System.ComponentModel.Category("ParametrosNotificacion")]
        public TipoNotificacion Tipo
        {
            get { return _Tipo; }
            set { _Tipo = value; }
        }
        [System.ComponentModel.Category("ParametrosNotificacion")]
        public string ObservacionesUsuario
        {
            get { return _ObservacionesUsuario; }
            set { _ObservacionesUsuario = value; }
        }
        [System.ComponentModel.Browsable(false)]
        public string Cabecera { get; set; }
        [System.ComponentModel.Browsable(false)]
        public string Cuerpo { get; set; }
        [System.ComponentModel.Browsable(false)]
        public string Contexto
        {
            get { return _Contexto; }
            set { _Contexto = value; }
        }
        [System.ComponentModel.Browsable(false)]
        public string Descripcion
        {
            get { return _Descripcion; }
            set { _Descripcion = value; }
        }
        [System.ComponentModel.Browsable(false)]
        public System.Drawing.Bitmap Imagen
        {
            get { return _Imagen; }
            set { _Imagen = value; }
        }
        [System.ComponentModel.Browsable(false)]
        public Exception Excepcion { get; set; }
        [System.ComponentModel.Browsable(false)]
        public bool NotificacionErrorServidor
        {
            set { _NotificacionErrorServidor = value; }
            get { return _NotificacionErrorServidor; }
        }


        #endregion

        #region ------------- METODOS -----------------

        /// <summary>
        /// Genera una cabecerá de texto de un mensaje automático, con líneas pares de guiones
        /// </summary>
        /// <param name="texto">Texto de la cabecera</param>
        /// <returns>Texto de la cabecera con formato</returns>
        public static string GenerarCabecera(string texto)
        {
            // For example, "Origen" gives two line breaks followed by "_________ORIGEN_________";
            // a null text throws on ToUpper.
            return Environment.NewLine + Environment.NewLine +
                "_________" + texto.ToUpper() + "_________";
        }

        /// <summary>
        /// Constructor del notificador de eventos
        /// </summary>
        public PGNotificador()
        {
            // Any exception is swallowed, leaving _Config null or the MAC and demo flag at their
            // placeholders, depending on where it stopped.
            try
            {
                _Config = PGConfiguracionNucleo.DeBD();
                // The static field is read once into a local so the null check and both copies use
                // the same object.
                PGConfiguracionNucleo noGuardada = _ConfigNoGuardada;
                if (noGuardada != null)
                {
                    // Takes over the send date and pending count that never reached the database,
                    // so the schedule and incident numbering carry on after a failed save instead
                    // of restarting from the stored values.
                    _Config.FechaUltimaNotificacion = noGuardada.FechaUltimaNotificacion;
                    _Config.NumeroErroresParaEnviar = noGuardada.NumeroErroresParaEnviar;
                }

                PGLicencia licencia = PGLicencia.DeBD(true, false);

                if (licencia != null)
                {
                    _MAC = licencia.MAC;

                    // The development-mode flag is what the mails report as the demo line.
                    if(licencia.ModoDesarrollo)
                        _LicenciaDemo ="Si";                    
                    else
                        _LicenciaDemo = "No";
                }
            }
            catch { }
        }

        /// <summary>
        /// Notifica un evento guardándolo en el fichero de incidencias si el modo de envio está en modo periodicidad o envía el mail a instantáneamente.
        /// </summary>
        /// <param name="enviadoPorUsuario">Define si la notificación ha sido enviada por un usuario o si ha sido generada automáticamente por el sistema</param>
        public void NotificarPorEmail(object objetoUsuario, bool enviadoPorUsuario)
        {
            // User-sent notifications always go out immediately, whatever the periodicity, and
            // never touch the incidents file.
            if (enviadoPorUsuario)
                EnviarMensajeInstantaneoPorMail(objetoUsuario);
            else
            {
                // In immediate mode, incidents left over from an earlier periodic setting are
                // flushed first, then this notification is mailed.
                if (_Config.PeriodicidadNotificacion == PGConfiguracionNucleo.TipoPeriodicidad.Inmediato)
                {
                    EnviarFicheroIncidencias();
                    EnviarMensajeInstantaneoPorMail(objetoUsuario);
                }
                else
                {
                    // Prefix increment: with a pending count of 0 this incident is numbered 1 and
                    // the count becomes 1. The count is persisted by the GuardarConfiguracion that
                    // runs at the end of the recalculation below.
                    GuardarInformacionEnFichero(Excepcion, ++_Config.NumeroErroresParaEnviar);
                }
            }
            // Besides rescheduling, this persists the updated pending count; in immediate mode it
            // calls EnviarFicheroIncidencias again, which returns at once if the file was already
            // sent and deleted.
            CalcularTimerPeriodicadNotificaciones();
        }
        /// <summary>
        /// Envía un mail con la información correspondiente
        /// </summary>
        /// <param name="objetoUsuario">objeto del usuario que se devuelve al finalizar el envío</param>
        public void EnviarMensajeInstantaneoPorMail(object objetoUsuario)
        {
            // Failures while building the mail or starting the send are reported through
            // EnvioNotificacionFinalizado with error set to true instead of being thrown.
            try
            {
                // Returns without raising EnvioNotificacionFinalizado, so a caller waiting for the
                // event gets no answer.
                if (_Config == null)
                    return;

                String cuerpo;
                // The origin block (version, MAC, demo flag, center data, date, executable path)
                // matches the one in EnviarFicheroIncidencias.
                cuerpo = GenerarCabecera(PelveBex.Properties.Resources.PGNotificador_ORIGEN);
                cuerpo += "\n";
                cuerpo += TokenLinea + "Versión: " + Application.ProductVersion;
                cuerpo += TokenLinea + "MAC Servidor: " + _MAC;
                cuerpo += TokenLinea + "Modo DEMO activado: " + _LicenciaDemo;
                cuerpo += TokenLinea + "Centro: " + _Config.NombreCentro;
                cuerpo += TokenLinea + "EMail Centro: " + _Config.Email;
                cuerpo += TokenLinea + "Teléfono Centro: " + _Config.Telefono;
                cuerpo += TokenLinea + PelveBex.Properties.Resources.PGNotificador_Fecha + ": " + DateTime.Now.ToString();
                cuerpo += TokenLinea + PelveBex.Properties.Resources.PGNotificador_Aplicacion + ": " + Application.ExecutablePath;
                if (!NotificacionErrorServidor)
                {
                    cuerpo += TokenLinea + PelveBex.Properties.Resources.PGNotificador_Responsable + ": " + _Responsable;
                }

                // Otros mails carry the caller's free Cuerpo text; Error and Mejora carry context,
                // observations and exception details instead.
                if (Tipo == TipoNotificacion.Otros)
                {
                    if (_ObservacionesUsuario != "")
                    {
                        cuerpo += GenerarCabecera(PelveBex.Properties.Resources.PGNotificador_OBSERVACIONESUSUARIO);
                        cuerpo += TokenLinea + _ObservacionesUsuario;
                    }

                    cuerpo += GenerarCabecera(PelveBex.Properties.Resources.PGNotificador_CONTENIDO);
                    cuerpo += Environment.NewLine;
                    cuerpo += Cuerpo;
                }
                else
                {
                    if (_Contexto != "")
                    {
                        cuerpo += GenerarCabecera(PelveBex.Properties.Resources.PGNotificador_CONTEXTO + "");
                        // The context is appended as given, without a bullet prefix.
                        cuerpo += _Contexto;
                    }

                    if (_ObservacionesUsuario != "")
                    {
                        cuerpo += GenerarCabecera(PelveBex.Properties.Resources.PGNotificador_OBSERVACIONESUSUARIO);
                        cuerpo += TokenLinea + _ObservacionesUsuario;
                    }

                    if (Excepcion != null)
                    {
                        cuerpo += GenerarCabecera(PelveBex.Properties.Resources.PGNotificador_EXCEPCION);
                        cuerpo += TokenLinea + PelveBex.Properties.Resources.PGNotificador_Tipo + ": " + Excepcion.GetType().ToString();
                        cuerpo += TokenLinea + PelveBex.Properties.Resources.PGNotificador_Modulo + ": " + Excepcion.Source;
                        cuerpo += TokenLinea + PelveBex.Properties.Resources.PGNotificador_Metodo + ": " + Excepcion.TargetSite;

                        cuerpo += TokenLinea + PelveBex.Properties.Resources.PGNotificador_Mensaje + ":";
                        // Walks the whole inner-exception chain, outermost first, one bullet line
                        // per message.
                        for (Exception ex = Excepcion; ex != null; ex = ex.InnerException)
                            cuerpo += TokenLinea + ex.Message;

                        cuerpo += GenerarCabecera(PelveBex.Properties.Resources.PGNotificador_DATA);
                        // Each Data entry is written as key and value; a null value throws on
                        // ToString, which ends in the catch and is reported as a failed send.
                        foreach (var key in Excepcion.Data.Keys)
                            cuerpo += TokenLinea + key.ToString() + ": " + Excepcion.Data[key].ToString();

                        cuerpo += GenerarCabecera(PelveBex.Properties.Resources.PGNotificador_CALLSTACK);
                        // A stack trace that is null adds only the bullet prefix.
                        cuerpo += TokenLinea + Excepcion.StackTrace;
                    }
                }

                MailMessage correo = new MailMessage();
                correo.BodyEncoding = System.Text.Encoding.UTF8;
                correo.Body = cuerpo;
                // MailAddress throws on an empty or malformed address, which is reported through
                // the event.
                correo.From = new MailAddress(_Config.UsuarioEmailOrigen);

                // The recipient follows NotificacionErrorServidor: the server-error address when
                // set, the general notification address otherwise.
                if (_NotificacionErrorServidor)
                    correo.To.Add(new MailAddress(_Config.EmailNotificacionErrorServidorDestino));
                else
                    correo.To.Add(new MailAddress(_Config.EmailNotificacionDestino));

                // Otros without Cabecera keeps the bare subject with no bracketed tag.
                correo.Subject = PelveBex.Properties.Resources.PGNotificador_NotificacionPlataformaAsistencial;
                if (Tipo == TipoNotificacion.Error)
                {
                    correo.Subject += "[" + PelveBex.Properties.Resources.TituloMensaje_Error + "]";
                }
                else if (Tipo == TipoNotificacion.Mejora)
                {
                    correo.Subject += "[" + PelveBex.Properties.Resources.PGNotificador_Mejora + "]";
                }
                else if (Tipo == TipoNotificacion.Otros && this.Cabecera != null)
                {
                    correo.Subject += "[" + this.Cabecera + "]";
                }

                if (_Imagen != null)
                {
                    // The stream is left open because the attachment reads it during the
                    // asynchronous send, after this method has returned.
                    MemoryStream ms = new MemoryStream();
                    _Imagen.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                    ms.Position = 0;

                    Attachment data = new Attachment(ms, "Captura.jpg", "image/jpeg");
                    correo.Attachments.Add(data);
                }

                if (File.Exists(PGLog.NombreFichero))
                {
                    // Copia en memoria (la parte reciente): un adjunto abierto sobre el log impediría a
                    // log4net escribir en él (el correo no se cierra al terminar el envío asíncrono)
                    Attachment dataLog = new Attachment(new MemoryStream(PGLog.DatosLog), "Log.txt", "text/plain");
                    correo.Attachments.Add(dataLog);
                }


                bool smtpGMail = false;
                // The name check is a case-insensitive substring test; a null server name throws
                // here.
                if (_Config.ServidorSMTP.ToUpper().Contains("GMAIL"))
                {
                    smtpGMail = true;
                }
                
                SmtpClient cliente = new SmtpClient(_Config.ServidorSMTP, _Config.PuertoServidorSMTP);

                // Gmail-like servers use SSL and log in with the sender address; the others use no
                // SSL and the SMTP user name, both with the sender's password.
                if (smtpGMail)
                {
                    cliente.UseDefaultCredentials = false;
                    
                    cliente.DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network;
                    cliente.Credentials = new System.Net.NetworkCredential(_Config.UsuarioEmailOrigen,
                                _Config.PasswordEmailOrigen);
                    cliente.EnableSsl = true;
                }
                else  // resto de servidores
                {
                    cliente.UseDefaultCredentials = false;
                    cliente.EnableSsl = false;
                    cliente.DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network;
                    cliente.Credentials = new System.Net.NetworkCredential(_Config.UsuarioServidorSMTP,
                                            _Config.PasswordEmailOrigen);
                }
                // Each call creates its own client, so the handler is attached once per message.
                cliente.SendCompleted += new System.Net.Mail.SendCompletedEventHandler(cliente_SendCompleted);
                // Returns immediately; the outcome arrives in cliente_SendCompleted with
                // objetoUsuario as its UserState.
                cliente.SendAsync(correo, objetoUsuario);
            }
            catch (Exception ex)
            {
                if (EnvioNotificacionFinalizado != null)
                    EnvioNotificacionFinalizado(this, true, ex, objetoUsuario);
            }
        }

        /// <summary>
        /// Converts the SMTP completion into EnvioNotificacionFinalizado, passing the error when
        /// there is one and success otherwise, with the caller's object in both cases.
        /// </summary>
        void cliente_SendCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                if (EnvioNotificacionFinalizado != null)
                    EnvioNotificacionFinalizado(this, true, e.Error, e.UserState);
            }
            else if (EnvioNotificacionFinalizado != null)
                EnvioNotificacionFinalizado(this, false, null, e.UserState);
        }

        /// <summary>
        /// Guarda la información del mensaje al fichero de incidencias
        /// </summary>
        /// <param name="indice">Número de la incidencia</param>
        private void GuardarInformacionEnFichero(Exception ex, int indice)
        {
            // The check is on the Excepcion property; the only call site passes that same property
            // as ex, so both name the same exception.
            if (Excepcion == null)  // Las notificaciones en envio periódico sólo son para incidencias y otros.
                return;

            // The same lock as EnviarFicheroIncidencias, so an append cannot interleave with the
            // sending and deleting of the file.
            lock (NOMBRE_FICHERO)
            {
                string cadenaInformar = "";
                cadenaInformar = GenerarCabecera("INCIDENCIA #" + indice);
                cadenaInformar += "\n";
                cadenaInformar += TokenLinea + " FECHA: " + DateTime.Now.ToString();
                // Bare line feeds inside the message are replaced with the platform line break so
                // the entry keeps its layout in the text file.
                cadenaInformar += TokenLinea + " ex.MESSAGE: " + ex.Message.Replace("\n", Environment.NewLine);
                // The inner exception is written through its ToString, or as nothing when it is
                // null.
                cadenaInformar += TokenLinea + " ex.INNER_EXCEPTION: " + ex.InnerException;
                cadenaInformar += TokenLinea + " " + PelveBex.Properties.Resources.PGNotificador_CALLSTACK + ": " + Excepcion.StackTrace.Replace("\n", Environment.NewLine);
                // AppendAllText creates the file when it does not exist, so the first incident
                // after a send starts a new file.
                System.IO.File.AppendAllText(NOMBRE_FICHERO, cadenaInformar);
        }
        }

        /// <summary>
        /// Startup entry point: the new notifier loads its own configuration, then sends any
        /// overdue file and arms the timer.
        /// </summary>
        public static void IniciarProgramacionNotificacionesError(PGConfiguracionNucleo ConfiguracionNucleo)
        {
            PGNotificador notificador = new PGNotificador();
            notificador.CalcularTimerPeriodicadNotificaciones();
        }

        /// <summary>
        /// Calcula el próximo envío de notificación de la forma que esté configurada en la instalación
        /// </summary>
        void CalcularTimerPeriodicadNotificaciones()
        {
            // Without configuration nothing is sent, saved or scheduled, and an armed timer is
            // left as it is.
            if (_Config == null)
                return;

            // Immediate mode flushes the file and drops the shared timer, since there is nothing
            // left to schedule.
            if (_Config.PeriodicidadNotificacion == PGConfiguracionNucleo.TipoPeriodicidad.Inmediato)
            {
                EnviarFicheroIncidencias();
                // The date is set even when there was no file to send.
                _Config.FechaUltimaNotificacion = System.DateTime.Now;

                if (_TimerPeriodicidad != null)
                {
                    _TimerPeriodicidad.Stop();
                    _TimerPeriodicidad.Close();
                    _TimerPeriodicidad = null;
                }
            }
            else  // Periódico...
            {
                // Both settings are nullable; .Value throws when they are unset.
                int multiploTiempo = _Config.UnidadesNotificacion.Value;
                DateTime ultimaNotificacion = _Config.FechaUltimaNotificacion;

                if (_Config.PeriodicidadNotificacion == PGConfiguracionNucleo.TipoPeriodicidad.CadaXHoras)
                {
                    // Example: last send at 10:00 every 6 hours means due at 16:00. At 17:00 the
                    // file is sent and the timer is armed for 23:00; at 12:00 the timer is only
                    // armed for 16:00.
                    if (ultimaNotificacion.AddHours(multiploTiempo) < System.DateTime.Now)  // si ya ha pasado, hay que notificar
                    {
                        EnviarFicheroIncidencias();

                        _Config.FechaUltimaNotificacion = System.DateTime.Now;
                        // After a late send the next one is counted from now, not from the missed
                        // due time.
                        InicializarTimer(System.DateTime.Now.AddHours(multiploTiempo));
                    }
                    else
                        InicializarTimer(ultimaNotificacion.AddHours(multiploTiempo));
                }
                else  // Por días concretos
                {
                    int horaActual = _Config.HoraNotificacionDiaria.Value;
                    // The due time is the day of the last send at the configured hour plus the
                    // interval: a last send on day D at 15:20, hour 8 and every 2 days give day
                    // D+2 at 08:00. An hour outside 0–23 makes the DateTime constructor throw.
                    DateTime fechaProgramada = new DateTime(ultimaNotificacion.Year, ultimaNotificacion.Month, ultimaNotificacion.Day, horaActual, 0, 0).AddDays(multiploTiempo);

                    if (fechaProgramada < System.DateTime.Now) // si ya ha pasado, hay que notificar
                    {
                        EnviarFicheroIncidencias();

                        _Config.FechaUltimaNotificacion = System.DateTime.Now;
                        DateTime ahora = System.DateTime.Now;
                        // After sending, the next due time counts from today at the configured
                        // hour.
                        InicializarTimer(new DateTime(ahora.Year, ahora.Month, ahora.Day, horaActual, 0, 0).AddDays(multiploTiempo));
                    }
                    else
                        InicializarTimer(fechaProgramada);
                }
            }

            // Saved in every branch, so the new send date and the pending count reach the database
            // or the in-memory fallback.
            GuardarConfiguracion();
        }

        /// <summary>
        /// Escribe la configuración en la BD; si no se puede (la serialización cifra con una clave
        /// que puede no ser válida), la guarda en memoria para los notificadores siguientes.
        /// </summary>
        void GuardarConfiguracion()
        {
            // A successful write clears the in-memory fallback; a failure keeps this configuration
            // for later constructors and logs only the first of a run of failures.
            try
            {
                _Config.EscribirEnBD(PGConfiguracion.TipoConfiguracion.Nucleo);
                _ConfigNoGuardada = null;
            }
            catch (Exception ex)
            {
                if (_ConfigNoGuardada == null)
                    PGLog.LogError("No se ha podido guardar la configuración del núcleo; el notificador sigue con sus datos en memoria", ex);
                _ConfigNoGuardada = _Config;
            }
        }

        /// <summary>
        /// Inicializa u ontiene el timer de envío de periodicidad con la configuración  actual
        /// </summary>
        static void InicializarTimer(System.DateTime fechaProximoEnvio)
        {
            // AutoReset is false, so the timer fires once; each firing re-arms it through
            // CalcularTimerPeriodicadNotificaciones.
            if (_TimerPeriodicidad == null)
            {
                _TimerPeriodicidad = new Timer();
                _TimerPeriodicidad.AutoReset = false;
                _TimerPeriodicidad.Elapsed += new ElapsedEventHandler(_TimerPeriodicidad_Elapsed);
            }
            else  // El timer ya existía
                _TimerPeriodicidad.Stop();

            // Timer admite hasta int.MaxValue ms (unos 24 días): si el envío está más lejos, salta
            // antes y CalcularTimerPeriodicadNotificaciones lo vuelve a programar sin enviar.
            _TimerPeriodicidad.Interval = Math.Min(int.MaxValue, Math.Max(1, (fechaProximoEnvio - System.DateTime.Now).TotalMilliseconds));
            // A due time already in the past is clamped to 1 ms, so the timer fires almost at once
            // and the handler sends the overdue file.
            _TimerPeriodicidad.Start();
        }

        /// <summary>
        /// Runs on a timer thread; the new instance reloads the configuration and merges any
        /// unsaved date and count before deciding whether to send.
        /// </summary>
        static void _TimerPeriodicidad_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Envía el fichero sólo si ya toca (el timer puede saltar antes, ver InicializarTimer)
            PGNotificador notificador = new PGNotificador();
            notificador.CalcularTimerPeriodicadNotificaciones();
        }

        /// <summary>
        /// Mete en un correo el fichero de las incidencias y lo envía al destinatario correspondiente.
        /// </summary>
        private void EnviarFicheroIncidencias()
        {
            // Shares the lock with GuardarInformacionEnFichero, so no incident is appended while
            // the file is being mailed and deleted.
            lock (NOMBRE_FICHERO)
            {
                MailMessage correo = null;
                try
                {
                    // With no file there is nothing to send; the early return leaves the date
                    // unchanged and skips GuardarConfiguracion.
                    if (!File.Exists(NOMBRE_FICHERO))
                        return;

                    correo = new MailMessage();
                    correo.BodyEncoding = System.Text.Encoding.UTF8;
                    correo.From = new MailAddress(_Config.UsuarioEmailOrigen);

                    // The incidents mail always goes to the server-error recipient with the Error
                    // subject tag.
                    correo.To.Add(new MailAddress(_Config.EmailNotificacionErrorServidorDestino));

                    correo.Subject = PelveBex.Properties.Resources.PGNotificador_NotificacionPlataformaAsistencial;
                    correo.Subject += "[" + PelveBex.Properties.Resources.TituloMensaje_Error + "]";

                    String cuerpo;
                    cuerpo = GenerarCabecera(PelveBex.Properties.Resources.PGNotificador_ORIGEN);
                    cuerpo += TokenLinea + "Versión: " + Application.ProductVersion;
                    cuerpo += TokenLinea + "MAC Servidor: " + _MAC;
                    cuerpo += TokenLinea + "Modo DEMO activado: " + _LicenciaDemo;
                    cuerpo += TokenLinea + "Centro: " + _Config.NombreCentro;
                    cuerpo += TokenLinea + "EMail Centro: " + _Config.Email;
                    cuerpo += TokenLinea + "Teléfono Centro: " + _Config.Telefono;
                    cuerpo += TokenLinea + PelveBex.Properties.Resources.PGNotificador_Fecha + ": " + DateTime.Now.ToString();
                    cuerpo += TokenLinea + PelveBex.Properties.Resources.PGNotificador_Aplicacion + ": " + Application.ExecutablePath;

                    cuerpo += Environment.NewLine + Environment.NewLine +
                    GenerarCabecera("Lista de incidencias");

                    // These values still describe the period since the previous send, because the
                    // date and count are reset only after a successful send.
                    cuerpo += TokenLinea + "Fecha del anterior envío de correo: " + _Config.FechaUltimaNotificacion.ToString();
                    cuerpo += TokenLinea + "Número de incidencias recogidas: " +
                        _Config.NumeroErroresParaEnviar.ToString();

                    // Compressed mode attaches the file zipped by path; otherwise its text is
                    // inlined at the end of the body.
                    if (_Config.EnviarIncidenciaComprimida)
                    {
                        ContentType ctype = new ContentType("application/zip");
                        string zipToAttach = NOMBRE_FICHERO_ZIP;
                        using (ZipFile configZip = new ZipFile())
                        {
                            configZip.AddFile(NOMBRE_FICHERO);
                            configZip.Save(zipToAttach);
                        }

                        Attachment attachment = new Attachment(zipToAttach, ctype);

                        correo.Attachments.Add(attachment);
                    }
                    else
                    {
                        string mensajeTemporal = File.ReadAllText(NOMBRE_FICHERO);
                        cuerpo += mensajeTemporal;
                    }

                    correo.Body = cuerpo;

                    // Comprueba el tamaño del log actual y los de los días desde la última notificación
                    long tamañoLogs = 0;
                    // Sums the size of the current log and of the rotated daily logs named with a
                    // "_yyyy-MM-dd.txt" suffix, from the day of the last send up to yesterday.
                    string ficheroLog = PGLog.NombreFichero;
                    if (File.Exists(ficheroLog))
                    {
                        System.IO.FileInfo fi = new System.IO.FileInfo(ficheroLog);
                        tamañoLogs += fi.Length;
                    }
                    // If the last send was today the loop runs zero times and only the current log
                    // counts.
                    for (DateTime diaLog = _Config.FechaUltimaNotificacion.Date; diaLog < DateTime.Today; diaLog = diaLog.AddDays(1))
                    {
                        ficheroLog = PGLog.NombreFichero + string.Format("_{0:d4}-{1:d2}-{2:d2}.txt", diaLog.Year, diaLog.Month, diaLog.Day);
                        if (File.Exists(ficheroLog))
                        {
                            System.IO.FileInfo fi = new System.IO.FileInfo(ficheroLog);
                            tamañoLogs += fi.Length;
                        }
                    }

                    // Above 1,048,576 bytes all those logs go into a single zip; otherwise each
                    // one is attached separately as an in-memory copy.
                    if (tamañoLogs > 1024 * 1024)  // si supera 1 MB utilizamos un fichero zip para enviarlos
                    {
                        string zipLogs = "Logs.zip";

                        using (ZipFile configZip = new ZipFile())
                        {
                            if (File.Exists(PGLog.NombreFichero))
                                configZip.AddFile(PGLog.NombreFichero);

                            // Metemos en el zip también los últimos ficheros
                            for (DateTime diaLog = _Config.FechaUltimaNotificacion.Date; diaLog < DateTime.Today; diaLog = diaLog.AddDays(1))
                            {
                                ficheroLog = PGLog.NombreFichero + string.Format("_{0:d4}-{1:d2}-{2:d2}.txt", diaLog.Year, diaLog.Month, diaLog.Day);
                                if (File.Exists(ficheroLog))
                                {
                                    configZip.AddFile(ficheroLog);
                                }
                            }

                            configZip.Save(zipLogs);
                        }

                        ContentType ctype = new ContentType("application/zip");
                        Attachment attachmentLogs = new Attachment(zipLogs, ctype);
                        correo.Attachments.Add(attachmentLogs);
                    }
                    else  
                    {
                        // Metemos el fichero log actual
                        Attachment dataLog;
                        // The current log is copied to memory so the logger can keep writing to it
                        // during the send.
                        if (File.Exists(PGLog.NombreFichero))
                            correo.Attachments.Add(AdjuntoEnMemoria(PGLog.NombreFichero));

                        // Añadimos archivo adjunto de los Logs desde la última fecha enviada de logs
                        for (DateTime diaLog = _Config.FechaUltimaNotificacion.Date; diaLog < DateTime.Today; diaLog = diaLog.AddDays(1))
                        {
                            ficheroLog = PGLog.NombreFichero + string.Format("_{0:d4}-{1:d2}-{2:d2}.txt", diaLog.Year, diaLog.Month, diaLog.Day);
                            if (File.Exists(ficheroLog))
                            {
                                dataLog = AdjuntoEnMemoria(ficheroLog);
                                correo.Attachments.Add(dataLog);
                            }
                        }
                    }

                    bool smtpGMail = false;
                    if (_Config.ServidorSMTP.ToUpper().Contains("GMAIL"))
                    {
                        smtpGMail = true;
                    }

                    // SMTP setup matches EnviarMensajeInstantaneoPorMail: SSL and the sender login
                    // for Gmail-like servers, no SSL and the SMTP user for the rest.
                    SmtpClient cliente = new SmtpClient(_Config.ServidorSMTP, _Config.PuertoServidorSMTP);

                    if (smtpGMail)
                    {
                        cliente.UseDefaultCredentials = false;
                        cliente.EnableSsl = true;
                        cliente.DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network;
                        cliente.Credentials = new System.Net.NetworkCredential(_Config.UsuarioEmailOrigen,
                                                _Config.PasswordEmailOrigen);
                    }
                    else // resto de servidores
                    {
                        cliente.UseDefaultCredentials = false;
                        cliente.EnableSsl = false;
                        cliente.DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network;
                        cliente.Credentials = new System.Net.NetworkCredential(_Config.UsuarioServidorSMTP,
                                                _Config.PasswordEmailOrigen);
                    }


                    // Envío síncrono dentro del bloqueo: las incidencias se borran y el contador se
                    // reinicia sólo si el correo ha salido
                    cliente.Send(correo);
                    // Disposing the message also releases its attachments, including the open zip
                    // files, before the incidents file is deleted.
                    correo.Dispose();
                    // Deleting the file and zeroing the count makes the next incident start a new
                    // file numbered from 1.
                    File.Delete(NOMBRE_FICHERO);
                    _Config.FechaUltimaNotificacion = System.DateTime.Now;
                    _Config.NumeroErroresParaEnviar = 0;
                }
                catch (Exception ex)
                {
                    // On failure the file and the pending count are kept, so their content goes
                    // out with the next send; the return also skips GuardarConfiguracion.
                    if (correo != null)
                        correo.Dispose();
                    PGLog.LogError("No se ha podido enviar el fichero de incidencias; se enviará en el próximo envío", ex);
                    return;
                }
            }
            // Reached only after a successful send, to persist the reset date and count.
            GuardarConfiguracion();
        }

        /// <summary>
        /// Adjunto con una copia en memoria del fichero: un adjunto abierto sobre el log durante el
        /// envío impediría a log4net escribir en él, y se perderían esas líneas.
        /// </summary>
        static Attachment AdjuntoEnMemoria(string fichero)
        {
            // FileShare.ReadWrite allows opening a log that the logger still holds open for
            // writing; the whole file is copied and the file stream is closed when the using block
            // ends, while the returned attachment owns the memory copy.
            using (FileStream fs = new FileStream(fichero, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                MemoryStream copia = new MemoryStream();
                fs.CopyTo(copia);
                copia.Position = 0;
                return new Attachment(copia, Path.GetFileName(fichero), "text/plain");
            }
        }
        #endregion
    }
}
