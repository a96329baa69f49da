/*
 * Hosts the server's plug-in services in a window and routes events between them, the TCP event
 * server and the container itself. When the window is first shown, it connects to the database and
 * registers serializable types from the DLLs. It then checks the licence, loads the service
 * classes from Servicio_*.dll files and filters them against the licence. It creates a tab and a
 * control row for each service, starts the services marked active in the database, and starts
 * three self-rearming timers that broadcast periodic events and recheck the licence. Optionally it
 * contacts a remote version-control web service to update the database and the program, then
 * restarts. Restart, shutdown and unhandled-exception paths share the _ForzarCierre and
 * _ReiniciandoServidor flags, which change how FormClosing behaves.
 */
using BD;
using ComponentFactory.Krypton.Navigator;
using ComponentFactory.Krypton.Toolkit;
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using static PelveBex.PGServicio;
using Application = System.Windows.Forms.Application;
using Form = System.Windows.Forms.Form;
using Image = System.Drawing.Image;

namespace PelveBex
{
    /// <summary>
    /// Main server window and the PGIContenedorServidor implementation that services use to send
    /// events, read the core configuration and the licence, and report state changes.
    /// </summary>
    public class PGFContenedorServidor : KryptonForm, PGIContenedorServidor
    {
        /// <summary>
        /// Default cap, in seconds, used by the parameterless FinalizarTodosLosServicios when
        /// waiting for services to stop.
        /// </summary>
        private const int TIEMPO_FINALIZACION_SERVICIOS = 10;
        private const int MINUTOS_VALIDACION_LICENCIA_TEMPORAL = 1;

        #region Campos

        private PGFControlServicios _VentanaControlServicios;
        private PGFDebugServidor _VentanaDebug;
        private PGLicencia _Licencia;
        private PGServidorEventosTCP _ServidorEventos;
        /// <summary>
        /// When true, FormClosing skips the user confirmation; it is set during startup, before a
        /// self-update close and before a restart.
        /// </summary>
        internal bool _ForzarCierre;
        private bool _VersionDesarrollo;
        private bool _ReiniciandoServidor;
        private bool _LicenciaDeshabilitada;
        private bool _CerrandoPorUsuario;
        private PGConfiguracionNucleo _ConfiguracionNucleo;
        /// <summary>
        /// Every service instance created in this session, in creation order; lookups by ID go
        /// through ServicioDeIDServicio.
        /// </summary>
        private List<PGServicio> _Servicios = new List<PGServicio>();
        /// <summary>
        /// Maps an exact runtime event type to the services that receive it; CrearServicio fills
        /// one key for each declared event type and one for each of its subclasses, so EnviarEvento
        /// can look up by evento.GetType() alone.
        /// </summary>
        private Dictionary<Type, List<PGServicio>> _ServiciosDeEvento = new Dictionary<Type, List<PGServicio>>();
        /// <summary>
        /// Base number of 200 ms polls while waiting for services to stop, about 20 seconds, before
        /// each service's extra finalisation time is added.
        /// </summary>
        private int _NIntentosFinalizacionServicio = 100;
        /// <summary>
        /// Pause between polls in FinalizarTodosLosServicios, also the divisor that turns seconds
        /// into a poll count.
        /// </summary>
        private int _TiempoEsperaFinalizaciónMS = 200;
        /// <summary>
        /// The three System.Timers timers run with AutoReset off and rearm themselves in their
        /// handlers, so ticks never overlap; they fire on thread-pool threads, not the UI thread.
        /// </summary>
        private System.Timers.Timer _Timer_EventosPeriodicos10s;
        private System.Timers.Timer _Timer_EventosPeriodicos1m;
        private System.Timers.Timer _Timer_EventosPeriodicos1s;
        private List<LogEvento> _LogEventos = new List<LogEvento>();
        private WebPAInstalacionSW.PAServicioWebControlVersiones _SWControlVersiones;
        #endregion Campos

        private PGVersionSoftware _VersionSoftware;
        /// <summary>
        /// Installation identifier sent with every call to the version-control service; it is
        /// filled from the licence during startup, with a fixed fallback when the licence has none.
        /// </summary>
        private string _MAC = "";
        /// <summary>
        /// Starts far in the past so that the first time-window check in
        /// SW_ComprobarSiActualizarVersion always passes the one-hour gap test.
        /// </summary>
        private DateTime _UltimaComprobarSiActualizarVersion = new DateTime(2000, 1, 1);

        #region Propiedades

        /// <summary>
        /// Resolves to null whenever the active form is not this server window, or when no form is
        /// active.
        /// </summary>
        private static PGFContenedorServidor ContenedorServidor
        {
            get { return ActiveForm as PGFContenedorServidor; }
        }

        /// <summary>
        /// Takes the first entry of Application.OpenForms, which is the server window when it was
        /// the first form opened; null when no form is open.
        /// </summary>
        internal static PGFContenedorServidor _VentanaPrincipal
        {
            get
            {
                if (Application.OpenForms.Count == 0) return null;
                return Application.OpenForms[0] as PGFContenedorServidor;
            }
        }

        #region IPGIContenedorServidor
        /// <summary>
        /// Static access point for code that needs the container through its interface; it returns
        /// whatever _VentanaPrincipal resolves to.
        /// </summary>
        public static PGIContenedorServidor IContenedorServidor
        {
            get { return _VentanaPrincipal; }
        }

        public List<PGServicio> Servicios
        {
            get { return _Servicios; }
        }

        #endregion IPGIContenedorServidor

        #endregion Propiedades

        #region Metodos

        /// <summary>
        /// Logs the exception with a generic localized prefix followed by a colon; it goes to the
        /// log only and does not report to the version server.
        /// </summary>
        private void TratarExcepcionGenerica(Exception excepcion)
        {
            TratarExcepcionGenerica(Properties.Resources.PGFContenedorServidor_LaOperacionNoSeHaPodidoRealizarDebidoAlSiguien_Etc + ":", excepcion);
        }
        private void TratarExcepcionGenerica(string mensaje, Exception excepcion)
        {
            PGLog.LogError(mensaje, excepcion);
        }

        #region Constructor

        /// <summary>
        /// Hooks the process-wide exception and exit events before anything else, so failures
        /// during InitializeComponent and the later Shown startup are logged and can trigger a
        /// restart.
        /// </summary>
        public PGFContenedorServidor(string titulo)
        {
            // ThreadException covers exceptions thrown on the UI message loop; UnhandledException
            // covers all other threads, including the timer threads.
            Application.ThreadException += Application_ThreadException;
            Application.ThreadExit += Application_ThreadExit;
            AppDomain currentDomain = AppDomain.CurrentDomain;
            currentDomain.UnhandledException += CurrentDomain_UnhandledException;
            currentDomain.ProcessExit += CurrentDomain_ProcessExit;

            // The log must be initialised before the banner lines and before any handler below can
            // write to it.
            PGLog.Inicializar("LogServidor");
            PGLog.LogInfo("****************************************************");
            PGLog.LogInfo("********   El Servidor ha arrancado.    ************");
            PGLog.LogInfo("****************************************************");

            InitializeComponent();
            this.Text = titulo;

        }

        #endregion Constructor

        #region PGFContenedor

        #region Eventos Windows

        /// <summary>
        /// Sets the window icon from a 16x16 bitmap generated from the application image resource.
        /// </summary>
        private void FContenedor_Load(object sender, EventArgs e)
        {
            this.Icon = PGUtilidades.IconoDeBitmap(PGUtilidades.GenerarBitmapDeImagen(Properties.Resources.AplicacionServidor, new Size(16, 16)));
        }

        /// <summary>
        /// Runs the whole server startup synchronously on the UI thread, with Application.DoEvents
        /// keeping the progress window painted. The order matters: database first, then
        /// serializable types, configuration, version service, licence, service discovery, UI
        /// pages, TCP server, service start and finally timers. Any exception that escapes ends the
        /// message loop.
        /// </summary>
        private void PGFContenedorServidor_Shown(object sender, EventArgs e)
        {
            // Closing during startup must not ask for confirmation; it is reset to false only
            // after every service has been started.
            _ForzarCierre = true;
            _VersionSoftware = PGVersionSoftware.Current;

            var mensajes = new List<string>();

            PGEspera progreso = null;
            try
            {
                // Without a database nothing else can run, so the window closes and the method
                // returns right away.
                if (PGFContenedorCliente.ConectarConBD(true) == false)
                {
                    PGLog.LogInfo(Properties.Resources.PGFContenedorServidor_ConexionConBaseDeDatosFallidaElServidorSeCerra_Etc);
                    this.Close();
                    return;
                }


                // Registers every PGObjetoSerializableXML subclass from the DLLs in the current
                // directory whose path contains one of four name fragments, so that events and
                // objects from those assemblies can be deserialized and listed by subclass later.
                string[] _FicherosConClases = Directory.GetFiles(".\\", "*.dll");
                foreach (string ficheroConClases in _FicherosConClases)
                {
                    if (ficheroConClases.Contains("Eventos") || ficheroConClases.Contains("Comun") || ficheroConClases.Contains("Servicio") || ficheroConClases.Contains("Nucleo"))
                    {
                        PGObjetoSerializableXML.AñadirTablaDeTipos(PGEnsamblado.LeerSubClasesFichero(ficheroConClases, typeof(PGObjetoSerializableXML)));
                        Application.DoEvents();
                    }
                }



                PGNotificador.IniciarProgramacionNotificacionesError(PGConfiguracionNucleo.DeBD());

                // The wait window is disposed when the using block ends, but the outer catch still
                // holds the reference so it can hide it on failure.
                using (progreso = new PGEspera(this))
                {

                    progreso.Progreso.Modo = PGControlProgreso.ModoProgreso.Animacion;
                    progreso.Texto = Properties.Resources.FContenedorCliente_ComprobarBD;
                    progreso.MostrarBoton = false;
                    progreso.Mostrar();
                    Application.DoEvents();

                    progreso.Texto = Properties.Resources.FContenedorServidor_ActualizandoClases;
                    Application.DoEvents();


                    using (BDDataContext _BD = new BDDataContext())
                    {
                        string tipoBD = InterfazBD.GestionBD.LeerTipoBD();
                        // A specific database type string marks a development installation, which
                        // skips the per-service licence check in the discovery loop below.
                        _VersionDesarrollo = (tipoBD == "FENBENIA_DEVELOPER");



                        // Loaded once here; the one-minute timer reloads it on every tick, so
                        // later changes in the database take effect without a restart.
                        _ConfiguracionNucleo = PGConfiguracionNucleo.DeBD();


                        PelveBex.Clases.Areas.PGBuscador.PGConfigBuscador.MaxResultados = _ConfiguracionNucleo.MaxResultadosBuscador;

                        progreso.Texto = Properties.Resources.PGFContenedorServidor_ConectandoConActualizadorDeVersionesRemoto;
                        Application.DoEvents();
                        // Must come before the notifications and the database update below,
                        // because those calls do nothing while the version-service proxy is null.
                        ConectarConPAInstalacionSW();

                        SW_NotificarAsync(WebPAInstalacionSW.TTipoEstado.Arranque, null);


                        // Database upgrades run only when automatic updating is enabled; a failed
                        // upgrade is logged and reported but does not stop startup.
                        if (_ConfiguracionNucleo.ActualizacionAutomatica_Activacion)
                        {
                            if (SW_ExisteNuevaVersionBD())
                            {
                                try
                                {
                                    progreso.Texto = "Actualizando Versión de BD";
                                    Application.DoEvents();

                                    SW_ActualizarBD();
                                    PGLog.LogInfo("La base de datos se ha actualizado correctamente.");

                                }
                                catch (Exception exc)
                                {
                                    SW_NotificarExcepcionAsync("Ha fallado SW_ActualizarBD()", exc);
                                    PGLog.LogError("Error al actualizar la BD:", exc);
                                }
                            }
                        }

                        progreso.Texto = Properties.Resources.FContenedorCliente_ComprobarLicencia;
                        Application.DoEvents();
                        string error = "";
                        // An error message does not stop startup; the licence object is still
                        // used, and an interactive user also sees the error in a dialog.
                        _Licencia = PGFContenedorCliente.LeerLicencia(out error, true, true);

                        if (error != "")
                        {
                            PGLog.LogInfo(error);
                            if (PGUtilidades.UsuarioInteractivo == true)
                            {
                                PGMessageBox.Error("Error validando la licencia debido a:\n" + error, "PAServidor Licencia no válida");
                            }
                        }

                        _MAC = _Licencia.MAC;
                        // When the licence carries no identifier, a fixed placeholder is used so
                        // that calls to the version service always send a non-empty value.
                        if (string.IsNullOrEmpty(_MAC)) { _MAC = "000011112222"; }

                        // The status bar shows the IP taken from the Origen of a freshly created
                        // event object, the configured TCP port and the installation identifier.
                        _LConexion.Text = "      IP:"+ new Eventos.PGEvento_InformarActivacionApartado().Origen.IP.ToString() + ", Port: " + _ConfiguracionNucleo.DireccionServidor.Puerto + ", MAC: "+  _MAC;



                        #region Control Licencia Temporal
                        // Control Reinicio.
                        bool persistido;
                        bool trampaDetectada;
                        // Reads the last stored validation date, lets the licence decide whether
                        // the clock has been tampered with, and stores the result, so each start
                        // and each minute compares against the previous run.
                        DateTime? fechaAnterior = PGLicencia.LeerFechaUltimaValidacion(out persistido, out trampaDetectada);
                        trampaDetectada = _Licencia.TrampaDetectada(fechaAnterior, persistido);
                        PGLicencia.GuardarFechaValidacion(trampaDetectada);

                        // Control caducidad licencia.
                        if (_Licencia.FechaFinLicencia != null && _Licencia.FechaFinLicencia.Value.Date < DateTime.UtcNow.Date)
                        {
                            PGMessageBox.Error("Error validando la licencia debido a:\nLa licencia ha expirado. Póngase en contacto con Fenbenia para actualizar la licencia");
                            PGLog.LogInfo(string.Format("LICENCIA CADUCADA!!!! Su licencia de HELPNEX ha caducado!!"));
                            PGLog.LogInfo("LICENCIA CADUCADA!!!! Pongase en contacto con Fenbenia para renovar la licencia");

                            DeshabilitarLicencia();
                        }

                        // Ha detectado cambios en la hora del sistema. Deshabilitar licencia temporal.
                        if (trampaDetectada)
                        {
                            PGLog.LogInfo("AVISO!!!! Se ha detectado que la fecha del sistema ha sido alterada y se han deshabilitado las licencias temporales");
                            PGLog.LogInfo("Vuelva a poner el sistema en hora para disfrutar de las licencias temporales adquiridas");
                            // A tampered clock disables the whole licence only when the licence
                            // itself has an end date; otherwise only the temporary services are
                            // dropped, in the loop below.
                            if (_Licencia.FechaFinLicencia != null)
                            {
                                PGLog.LogInfo("Hasta entonces, la licencia de Helpnex queda cancelada");
                                DeshabilitarLicencia();
                            }
                        }
                        #endregion Control Licencia Temporal

                        progreso.Texto = Properties.Resources.FContenedorServidor_ActualizandoClasesServicio;
                        Application.DoEvents();

                        List<Type> tiposServiciosCorrectos = new List<Type>();

                        // Every Servicio_*.dll except Servicio_BaseActividades is scanned for
                        // PGServicio subclasses; each class is instantiated once here only to read
                        // its ID, name and licence requirements.
                        string[] _FicherosConServicios = Directory.GetFiles(".\\", "Servicio_*.dll");
                        foreach (string ficheroConServicios in _FicherosConServicios)
                        {
                            // The excluded assembly is neither scanned nor instantiated as a
                            // service source.
                            if (!ficheroConServicios.Contains("Servicio_BaseActividades"))
                            {

                                SortedDictionary<String, Type> tiposServicios = PGEnsamblado.LeerSubClasesFichero(ficheroConServicios, typeof(PGServicio));
                                foreach (Type tipoServicio in tiposServicios.Values)
                                {
                                    try
                                    {
                                        PGServicio _servicio = (PGServicio)Activator.CreateInstance(tipoServicio);
                                        PGT_Servicio pgservicioBD = _BD.PGT_Servicios.FirstOrDefault(s => s.ID == _servicio.IDServicio);

                                        // A service seen for the first time gets a database row
                                        // marked active, so it is started automatically in this
                                        // same run.
                                        if (pgservicioBD == null)
                                        {
                                            pgservicioBD = new BD.PGT_Servicio();
                                            pgservicioBD.ID = _servicio.IDServicio;
                                            pgservicioBD.Activo = true;
                                            _BD.PGT_Servicios.InsertOnSubmit(pgservicioBD);
                                        }
                                        pgservicioBD.Nombre = _servicio.Nombre; ;
                                        // The row is saved before the licence filter below, so
                                        // unlicensed services are still recorded in the database
                                        // even though they are not created. The filter then skips
                                        // a service that requires a licence when any of these
                                        // holds: outside development it is neither licensed nor a
                                        // companion of any licensed ID; the licence is disabled;
                                        // it is temporary and the clock was tampered with; or its
                                        // temporary licence has expired.
                                        _BD.SubmitChanges();

                                        // Compruebo que la licencia es válida o que el servicio es utilizado como apoyo a una licenciado.
                                        if (!_VersionDesarrollo && _servicio.RequiereLicencia && !_Licencia.ServiciosLicenciados.Contains(_servicio.IDServicio) && !_Licencia.ServiciosLicenciados.Any(s => _servicio.ServiciosCompañerosDeLicencia.Contains(s)))
                                        {
                                            continue;
                                        }
                                        if (_servicio.RequiereLicencia && _LicenciaDeshabilitada)
                                        {
                                            continue;
                                        }
                                        if (_servicio.RequiereLicencia && _Licencia.ServiciosTemporales.ContainsKey(_servicio.IDServicio) && trampaDetectada)
                                        {
                                            continue;
                                        }
                                        if (_servicio.RequiereLicencia && _Licencia.ServiciosTemporales.ContainsKey(_servicio.IDServicio))
                                        {
                                            // Example: a temporary licence valid to the 10th still
                                            // loads on the 10th (UTC); on the 11th the ID is added
                                            // to ServiciosCaducados and skipped, and the
                                            // per-minute check then ignores it.
                                            if (DateTime.UtcNow.Date > _Licencia.ServiciosTemporales[_servicio.IDServicio].Date)
                                            {
                                                _Licencia.ServiciosCaducados.Add(_servicio.IDServicio);
                                                continue;
                                            }
                                        }


                                        // Only types that pass every check are created below; an
                                        // exception from instantiation or from the database is
                                        // logged and reported, and only that type is skipped.
                                        tiposServiciosCorrectos.Add(tipoServicio);

                                    }
                                    catch (Exception exc)
                                    {
                                        TratarExcepcionGenerica(tipoServicio.Name + ": " + Properties.Resources.FContenedorServido_ServicioNoIniciado, exc);
                                        SW_NotificarExcepcionAsync(tipoServicio.Name + ": " + Properties.Resources.FContenedorServido_ServicioNoIniciado, exc);
                                    }
                                }

                            }
                        }

                        progreso.Texto = Properties.Resources.PGFContenedorServidor_CreandoServicios + "..";
                        Application.DoEvents();

                        ///
                        /// Creación Ventanas de los servicios
                        ///
                        _TabServicios.Pages.Clear();
                        // The control and debug pages are always the first two tabs, ahead of any
                        // service tab.
                        _VentanaControlServicios = new PGFControlServicios();
                        CrearPagina(_VentanaControlServicios).Tag = _VentanaControlServicios;
                        _VentanaDebug = new PGFDebugServidor();
                        CrearPagina(_VentanaDebug).Tag = _VentanaDebug;
                        // The control window's table is emptied so that CrearServicio can append
                        // exactly one auto-sized row per created service.
                        _VentanaControlServicios._TLServicios.Controls.Clear();
                        _VentanaControlServicios._TLServicios.RowStyles.Clear();

                        foreach (Type claseServicio in tiposServiciosCorrectos)
                        {
                            try
                            {
                                Application.DoEvents();
                                CrearServicio(claseServicio);
                            }
                            catch (Exception exc)
                            {

                                TratarExcepcionGenerica(claseServicio.Name + ": El servicio no ha podido ser creado debido al siguiente problema:", exc);
                                SW_NotificarExcepcionAsync(claseServicio.Name + ": El servicio no ha podido ser creado debido al siguiente problema:", exc);
                            }


                        }



                        // The debug window's event-class list is filled only after all services
                        // exist, so it includes the event types registered from the loaded
                        // assemblies.
                        IniciarVentanaDebug();
                        _ServidorEventos = new PGServidorEventosTCP();
                        _ServidorEventos.EventoRecibido += _ServidorEventos_EventoRecibido;
                        // The TCP server starts before the services are started, so events the
                        // services send while starting can already go out over TCP.
                        _ServidorEventos.IniciarServidor(_ConfiguracionNucleo.DireccionServidor.Puerto);
                        ///
                        /// Iniciar los servicios que estaban activos la última vez
                        /// 
                        List<BD.PGT_Servicio> LServiciosBD = _BD.PGT_Servicios.ToList();
                        // Only services with an existing database row marked active are started;
                        // they start with metodoManual false, so their Activo flag is not
                        // rewritten.
                        foreach (PGServicio servicio in _Servicios)
                        {
                            BD.PGT_Servicio servicioBD = LServiciosBD.FirstOrDefault(s => s.ID == servicio.IDServicio);
                            if (servicioBD != null && servicioBD.Activo)
                            {
                                progreso.Texto = Properties.Resources.PGFContenedorServidor_IniciandoServicio + " " + servicio.Nombre;

                                Application.DoEvents();
                                IniciarServicio(servicio.IDServicio, false);
                            }
                        }
                        progreso.Ocultar();
                        // From here on, closing the window asks the interactive user for
                        // confirmation again.
                        _ForzarCierre = false;

                        ///
                        /// Arrancar los timers de eventos periódicos
                        /// 
                        _Timer_EventosPeriodicos10s = new System.Timers.Timer();
                        // Each timer fires once; its Elapsed handler restarts it in a finally
                        // block, so the period is measured from the end of the previous tick.
                        _Timer_EventosPeriodicos10s.Interval = 1000 * 10;
                        _Timer_EventosPeriodicos10s.AutoReset = false;
                        _Timer_EventosPeriodicos10s.Elapsed += _Timer_EventosPeriodicos10s_Elapsed;
                        _Timer_EventosPeriodicos10s.Start();

                        _Timer_EventosPeriodicos1m = new System.Timers.Timer();
                        _Timer_EventosPeriodicos1m.Interval = 1000 * 60;
                        _Timer_EventosPeriodicos1m.AutoReset = false;
                        _Timer_EventosPeriodicos1m.Elapsed += _Timer_EventosPeriodicos1m_Elapsed;
                        _Timer_EventosPeriodicos1m.Start();

                        _Timer_EventosPeriodicos1s = new System.Timers.Timer();
                        _Timer_EventosPeriodicos1s.Interval = 1000;
                        _Timer_EventosPeriodicos1s.AutoReset = false;
                        _Timer_EventosPeriodicos1s.Elapsed += _Timer_EventosPeriodicos1s_Elapsed;
                        _Timer_EventosPeriodicos1s.Start();



                    }


                }
            }
            catch (Exception exc)
            {
                // Any startup failure is logged and reported, and ExitThread then ends the UI
                // message loop instead of leaving a half-started server running.
                if (progreso != null) progreso.Ocultar();
                TratarExcepcionGenerica("Se ha producido un error al iniciar el servidor, la aplicación se cerrará:", exc);
                SW_NotificarExcepcionAsync("Se ha producido un error al iniciar el servidor, la aplicación se cerrará:", exc);
                Application.ExitThread();
            }

        }



        /// <summary>
        /// SW (Software Web)
        /// Conecta con PASoftwareWeb para gestionar la aplicación
        /// </summary>
        private void ConectarConPAInstalacionSW()
        {
            // Connects at most once; later calls return immediately while a proxy exists.
            if (_SWControlVersiones != null)
            {
                // ya está conectado
                return;
            }
            // With automatic updating off, the proxy stays null, and every SW_ method then becomes
            // a no-op.
            if (_ConfiguracionNucleo.ActualizacionAutomatica_Activacion == true)
            {
                try
                {
                    _SWControlVersiones = new WebPAInstalacionSW.PAServicioWebControlVersiones();
                    // The service URL is the configured version-server base with the asmx endpoint
                    // path appended.
                    _SWControlVersiones.Url = _ConfiguracionNucleo.ActualizacionAutomatica_ServidorVersiones + "/PAServicioWebControlVersiones.asmx";
                    _SWControlVersiones.UltimaVersionDisponibleCompleted += _SWControlVersiones_UltimaVersionDisponibleCompleted;
                    _SWControlVersiones.CombrobarForzarActualizacionCompleted += _SWControlVersiones_CombrobarForzarActualizacionCompleted;

                    // The first forced-update check starts asynchronously, so startup does not
                    // wait for the web service; the result arrives in
                    // _SWControlVersiones_CombrobarForzarActualizacionCompleted.
                    _SWControlVersiones.CombrobarForzarActualizacionAsync(_MAC, this);

                }
                catch (Exception exc)
                {
                    // Resetting the proxy to null on failure keeps later SW_ calls silent instead
                    // of throwing.
                    _SWControlVersiones = null;
                    PGLog.LogError("Error al conectar con PAInstalacionSW", exc);
                }
            }
        }

        /// <summary>
        /// Handles the result of the forced-update query; it proceeds only when the call succeeded,
        /// the installation is registered, and the service answered true.
        /// </summary>
        private void _SWControlVersiones_CombrobarForzarActualizacionCompleted(object sender, WebPAInstalacionSW.CombrobarForzarActualizacionCompletedEventArgs e)
        {
            if (e.Error != null || e.Cancelled)
            {
                PGLog.LogInfo("_SWControlVersiones_CombrobarForzarActualizacionCompleted: Estado fallido.");

                return;
            }

            try
            {
                // Synchronous web call; an unregistered installation never updates.
                if (!_SWControlVersiones.InstalacionRegistrada(_MAC))
                {
                    PGLog.LogInfo("MAC no registrada.");
                    return;
                }

                bool resultado = (bool)e.Result;
                if (resultado == true)
                {
                    PGLog.LogInfo("Forzar la actualización comprobado.. ");


                    // Fetches the latest version string synchronously; a null reply ends the check
                    // without updating.
                    string ultimaVersion = _SWControlVersiones.UltimaVersionDisponible(_MAC);
                    if (ultimaVersion == null) return;
                    PGVersionSoftware nuevaVersion = PGVersionSoftware.DeCadena(ultimaVersion);

                    PGLog.LogInfo("Versión Nueva = " + nuevaVersion.ToString() + " Versión Actual = " + _VersionSoftware.ToString());


                    // Updates only to a strictly newer version; an equal or older published
                    // version is ignored.
                    if (nuevaVersion > _VersionSoftware)
                    {
                        SW_ActualizarVersion(nuevaVersion);
                    }
                }
                else
                {
                    PGLog.LogInfo("_SWControlVersiones_CombrobarForzarActualizacionCompleted, estado fallido. ");
                }



            }
            catch (Exception exc)
            {
                PGLog.LogError("_SWControlVersiones_CombrobarForzarActualizacionCompleted ha fallado. ", exc);
            }
        }

        /// <summary>
        /// SW (Software Web)
        /// Comprueba si es necesario actualizar
        /// </summary>
        private void SW_ComprobarSiActualizarVersion()
        {

            // Chooses between two checks. Near the scheduled update time of day it asks for the
            // latest version, at most once an hour; otherwise it asks whether an update is forced.
            // Both answers arrive in the completion handlers wired in ConectarConPAInstalacionSW.
            try
            {
                if (_SWControlVersiones == null)
                {
                    return;
                }


                PGLog.LogInfo("Comprobando si es el momento de actualizar .. ");
                // Si la hora de actualización automática es próxima hago una consulta cada hora. 
                if (Math.Abs((_ConfiguracionNucleo.ActualizacionAutomatica_Fecha.TimeOfDay - DateTime.Now.TimeOfDay).TotalSeconds) < 90
                    && (DateTime.Now - _UltimaComprobarSiActualizarVersion).TotalHours > 1)
                {
                    // Hace 1 hora que no lo compruebo, lo hago
                    PGLog.LogInfo("Comprobando si hay una nueva versión disponible .. ");

                    // Example: scheduled 03:00:00, now 02:59:00, gives a 60-second difference,
                    // which is inside the 90-second window; the timestamp stored here blocks
                    // another latest-version query for the next hour.
                    _UltimaComprobarSiActualizarVersion = DateTime.Now;
                    _SWControlVersiones?.UltimaVersionDisponibleAsync(_MAC, this);
                }
                else
                {
                    // Outside the window, the forced-update flag set on the server side is polled
                    // instead.
                    PGLog.LogInfo("Comprobando si se debe forzar la actualización .. ");

                    _SWControlVersiones.CombrobarForzarActualizacionAsync(_MAC, this);
                }


            }
            catch (Exception exc)
            {
                PGLog.LogError("SW_ComprobarSiActualizarVersion ha fallado. ", exc);
            }



        }

        /// <summary>
        /// Handles the latest-version reply in the same way as the forced-update handler: it needs
        /// success and a registered installation, and a null result means no update.
        /// </summary>
        private void _SWControlVersiones_UltimaVersionDisponibleCompleted(object sender, WebPAInstalacionSW.UltimaVersionDisponibleCompletedEventArgs e)
        {
            if (e.Error != null || e.Cancelled)
            {
                PGLog.LogInfo("_SWControlVersiones_UltimaVersionDisponibleCompleted: Estado fallido.");

                return;
            }

            try
            {
                if (!_SWControlVersiones.InstalacionRegistrada(_MAC))
                {
                    PGLog.LogInfo("MAC no registrada.");
                    return;
                }

                // The reply is a version string parsed by PGVersionSoftware.DeCadena; comparison
                // uses that type's ordering.
                string resultado = (string)e.Result;
                if (resultado == null) return;

                PGVersionSoftware nuevaVersion = PGVersionSoftware.DeCadena(resultado);


                PGLog.LogInfo("Versión Nueva = " + nuevaVersion.ToString() + " Versión Actual = " + _VersionSoftware.ToString());


                if (nuevaVersion > _VersionSoftware)
                {
                    SW_ActualizarVersion(nuevaVersion);
                }

            }
            catch (Exception exc)
            {
                PGLog.LogError("_SWControlVersiones_UltimaVersionDisponibleCompleted ha fallado. ", exc);
            }
        }

        /// <summary>
        /// SW: Software Web
        /// Se baja la última versión disponibe y se reemplaza el exe
        /// </summary>
        /// <param name="nuevaVersion"></param>
        private void SW_ActualizarVersion(PGVersionSoftware nuevaVersion)
        {
            // Downloads and installs a newer version, reporting each stage to the version service
            // with synchronous calls, then stops the services and closes the window so the
            // installed version can take over.
            try
            {


                if (_SWControlVersiones == null)
                {
                    return;
                }
                PGLog.LogInfo("Se va a actualizar a la versión " + nuevaVersion.ToString());

                // Repeats the newer-than check because this method is reachable from both
                // completion handlers.
                if (nuevaVersion > _VersionSoftware)
                {
                    PGLog.LogInfo("Actualizando versión, descarga ...");
                    // The IIS path must be set before any PGVersionUpdater call, since the client
                    // install below depends on it.
                    PGVersionUpdater.PathIIS = _ConfiguracionNucleo.ActualizacionAutomatica_IIS;

                    _SWControlVersiones.NotificarEstado(_MAC, WebPAInstalacionSW.TTipoEstado.Descarga_Version, null);
                    // The whole version package is downloaded into memory as a byte array before
                    // anything is extracted.
                    byte[] ficheroVersion = _SWControlVersiones.ObtenerFicheroVersion(nuevaVersion.ToString());
                    _SWControlVersiones.NotificarEstado(_MAC, WebPAInstalacionSW.TTipoEstado.Version_Descargada, null);


                    PGLog.LogInfo("Extrayendo versión ....");
                    // The package is saved and extracted before either install step runs.
                    PGVersionUpdater.GuardarDatosVersion(ficheroVersion, nuevaVersion);

                    // The web client is installed only when an IIS path is configured and exists;
                    // otherwise the method skips straight to the server install.
                    if (String.IsNullOrEmpty(PGVersionUpdater.PathIIS) || !Directory.Exists(PGVersionUpdater.PathIIS))
                    {
                        PGLog.LogInfo("IIS no disponible, no se instala el cliente ...");

                    }
                    else
                    {
                        _SWControlVersiones.NotificarEstado(_MAC, WebPAInstalacionSW.TTipoEstado.Instalación_Cliente, null);

                        // A failed client install is logged and reported but does not prevent the
                        // server install.
                        try
                        {
                            PGLog.LogInfo("Actualizando versión, instalación cliente ...");
                            PGVersionUpdater.InstalarVersionClienteWeb(nuevaVersion);
                        }
                        catch (Exception exc)
                        {
                            PGLog.LogError("SW_ActualizarVersion del Cliente ha fallado", exc);
                            SW_NotificarExcepcion("SW_ActualizarVersion del Cliente ha fallado", exc);
                        }

                        _SWControlVersiones.NotificarEstado(_MAC, WebPAInstalacionSW.TTipoEstado.Cliente_Instalado, null);
                    }

                    // Unlike the client install, a failure here propagates to the outer catch,
                    // which leaves the current server running.
                    PGLog.LogInfo("Actualizando versión, instalación servidor ...");

                    _SWControlVersiones.NotificarEstado(_MAC, WebPAInstalacionSW.TTipoEstado.Instalación_Servidor, null);
                    PGVersionUpdater.ActualizarVersionServidor(nuevaVersion);
                    _SWControlVersiones.NotificarEstado(_MAC, WebPAInstalacionSW.TTipoEstado.Servidor_Instalado, null);



                    try
                    {
                        // Gives the services at most 5 seconds, then closes without confirmation;
                        // if stopping or closing throws, the process exits outright with code 0.
                        FinalizarTodosLosServicios(5);
                        _ForzarCierre = true;
                        this.Close();

                    }
                    catch (Exception exc)
                    {
                        Environment.Exit(0);
                    }
                }
            }
            catch (Exception exc)
            {
                PGLog.LogError("SW_ActualizarVersion ha fallado", exc);
                SW_NotificarExcepcion("SW_ActualizarVersion ha fallado", exc);
            }

        }

        /// <summary>
        /// SW (Software Web)
        /// Notifica al servidor de versiones si es necesario reiniciar
        /// </summary>
        private void SW_Notificar(WebPAInstalacionSW.TTipoEstado tipo, string observaciones)
        {
            // Synchronous state notification; it does nothing when there is no proxy, and failures
            // are only logged.
            try
            {
                _SWControlVersiones?.NotificarEstado(_MAC, tipo, observaciones);
            }
            catch (Exception exc)
            {
                PGLog.LogError("PAInstalacionSW - Error en Notificación de Estado", exc);
            }
        }

        private void SW_NotificarAsync(WebPAInstalacionSW.TTipoEstado tipo, string observaciones)
        {
            try
            {
                // The main proxy doubles as the "connected" flag even though the call below uses a
                // separate instance.
                if (_SWControlVersiones == null) return;

                // Builds a separate proxy with the same URL, starts the asynchronous notification
                // on it, and disposes it when the using block ends.
                using (WebPAInstalacionSW.PAServicioWebControlVersiones _SW_NotificarAsync = new WebPAInstalacionSW.PAServicioWebControlVersiones())
                {
                    _SW_NotificarAsync.Url = _ConfiguracionNucleo.ActualizacionAutomatica_ServidorVersiones + "/PAServicioWebControlVersiones.asmx";

                    _SW_NotificarAsync.NotificarEstadoAsync(_MAC, tipo, observaciones, this);
                }

            }
            catch (Exception exc)
            {
                PGLog.LogError("PAInstalacionSW - Error en Notificación de Estado", exc);
            }
        }

        private void SW_NotificarExcepcion(string mensaje, Exception ex)
        {
            try
            {
                // Sends the message, the exception message and the stack trace as one Error
                // notification; any failure is swallowed so that error reporting never throws into
                // its caller.
                _SWControlVersiones?.NotificarEstado(_MAC, WebPAInstalacionSW.TTipoEstado.Error, mensaje + "\nEXCEPCION: " + ex.Message + "\n" + ex.StackTrace);
            }
            catch { }

        }

        /// <summary>
        /// Asynchronous variant of SW_NotificarExcepcion that uses the shared proxy; it does not
        /// wait, and it swallows every error.
        /// </summary>
        private void SW_NotificarExcepcionAsync(string mensaje, Exception ex)
        {
            try
            {
                _SWControlVersiones?.NotificarEstadoAsync(_MAC, WebPAInstalacionSW.TTipoEstado.Error, mensaje + "\nEXCEPCION: " + ex.Message + "\n" + ex.StackTrace, this);
            }
            catch { }

        }

        /// <summary>
        /// Actualiza la BD mediante una DLL gestora
        /// </summary>
        private bool SW_ExisteNuevaVersionBD()
        {

            // Splits the configured connection string into server, database, user and password,
            // and asks the database management component whether upgrades exist; any failure is
            // logged and treated as "no update".
            try
            {


                string ServidorMasterBD;
                string BaseDatosBD;
                string UsuarioBD;
                string ClaveBD;

                InterfazBD.GestionBD.ObtenerParametrosConexionDeCadena(BD.Properties.Settings.Default.ConexionBD, out ServidorMasterBD, out BaseDatosBD, out UsuarioBD, out ClaveBD);
                if (InterfazBD.GestionBD.HayActualizacionesBDDisponibles(ServidorMasterBD, BaseDatosBD, UsuarioBD, ClaveBD))
                {
                    return true;
                }
                return false;
            }
            catch (Exception exc)
            {
                PGLog.LogError("SW_ExisteNuevaVersionBD ha fallado", exc);
                return false;
            }



        }

        /// <summary>
        /// Applies the pending database upgrades and reports the outcome to the version service. It
        /// throws on failure, so the caller logs the error and notifies the version service.
        /// </summary>
        private void SW_ActualizarBD()
        {
            // A second check, so the method is a no-op when nothing is pending even if called
            // directly.
            if (!SW_ExisteNuevaVersionBD())
            {
                return;
            }

            string ServidorMasterBD;
            string BaseDatosBD;
            string UsuarioBD;
            string ClaveBD;
            if (_SWControlVersiones != null)
            {
                _SWControlVersiones.NotificarEstado(_MAC, WebPAInstalacionSW.TTipoEstado.Actualización_BD, null);

            }

            // Receives the upgrade log keyed by version number, with the lines produced for that
            // version.
            Dictionary<int, List<string>> resultadoActualizacion = new Dictionary<int, List<string>>();

            InterfazBD.GestionBD.ObtenerParametrosConexionDeCadena(BD.Properties.Settings.Default.ConexionBD, out ServidorMasterBD, out BaseDatosBD, out UsuarioBD, out ClaveBD);
            bool resultado = InterfazBD.GestionBD.ActualizarBD(ServidorMasterBD, BaseDatosBD, UsuarioBD, ClaveBD, out resultadoActualizacion);
            string msg = "";
            if (resultado) msg = "Actualización Correcta - ";
            else
                msg = "ERROR - ";
            // Example: result true with {5: ["a", "b"]} builds "Actualización Correcta - VERSION
            // 5\n a\n b\n", and the trim below drops the trailing newline.
            foreach (KeyValuePair<int, List<string>> par in resultadoActualizacion)
            {
                msg += "VERSION " + par.Key.ToString();

                foreach (string linea in par.Value)
                {
                    msg += "\n " + linea;
                }
                // Separador
                msg += "\n";
            }
            // Trims newlines, spaces and carriage returns from both ends only; the separators
            // inside stay.
            msg = msg.Trim(new char[] { '\n', ' ', '\r' });

            if (resultado)
            {
                _SWControlVersiones?.NotificarEstado(_MAC, WebPAInstalacionSW.TTipoEstado.BD_Actualizada, msg);
            }
            else
            {
                _SWControlVersiones?.NotificarEstado(_MAC, WebPAInstalacionSW.TTipoEstado.Error, "Error actualizando BD:\n" + msg);
            }

            // The exception carries the full upgrade log as its message.
            if (resultado == false)
            {
                throw new Exception(msg);
            }
        }

        /// <summary>
        /// Handles every kind of close: a user close, a forced close after update or licence loss,
        /// and a restart. It decides about confirmation, stops the timers and the TCP server, and
        /// then stops the services with a timeout that depends on whether a restart is under way.
        /// </summary>
        private void FContenedor_FormClosing(object sender, FormClosingEventArgs e)
        {

            // Only an interactive, non-forced close asks; answering no cancels the close and
            // leaves everything running.
            if (_ForzarCierre == false && PGUtilidades.UsuarioInteractivo)
            {

                if (PGMessageBox.Preguntar(Properties.Resources.FContenedorServidor_ConfirmarSalir) == false)
                {
                    e.Cancel = true;
                    return;
                }

                // Marks a user-initiated shutdown so that the unhandled-exception handlers stop
                // triggering restarts while the services wind down.
                _CerrandoPorUsuario = true;
            }

            PGLog.LogInfo("Finalizando la aplicación PAServidor");

            ///
            /// Eliminar los timers periódicos
            /// 
            if (_Timer_EventosPeriodicos10s != null) _Timer_EventosPeriodicos10s.Stop();
            if (_Timer_EventosPeriodicos1m != null) _Timer_EventosPeriodicos1m.Stop();
            if (_Timer_EventosPeriodicos1s != null) _Timer_EventosPeriodicos1s.Stop();


            // Stopped before the services so no new TCP events are dispatched to services that are
            // finishing.
            if (_ServidorEventos != null)
            {
                _ServidorEventos.FinalizarServidor();
            }

            // A normal close waits up to the default 10 seconds for the services.
            if (!_ReiniciandoServidor)
            {
                FinalizarTodosLosServicios();

                // After an interactive close, if the Windows service version is installed but not
                // running, it is started, so the server keeps running as a service once the window
                // goes away.
                NXServiceInstaller askForInstallation = new NXServiceInstaller();
                if (askForInstallation != null)
                    if (PGUtilidades.UsuarioInteractivo)
                    {
                        if (askForInstallation.IsServiceInstalled())
                        {
                            if (!askForInstallation.IsServiceRunning())
                            {
                                askForInstallation.Start();
                                PGLog.LogInfo("Arrancado PAServidor como Servicio.");
                            }
                        }
                    }
            }
            else
            {
                // A restart waits only 1 second before aborting any services still running.
                FinalizarTodosLosServicios(1);
            }




        }

        /// <summary>
        /// Disposes the three timers after the form has closed; a timer handler that is still
        /// running can still reach its finally block, where the null check does not prevent a
        /// restart of a disposed timer.
        /// </summary>
        private void FContenedor_FormClosed(object sender, FormClosedEventArgs e)
        {

            if (_Timer_EventosPeriodicos10s != null)
            {
                _Timer_EventosPeriodicos10s.Close();
                _Timer_EventosPeriodicos10s.Dispose();
            }

            if (_Timer_EventosPeriodicos1s != null)
            {
                _Timer_EventosPeriodicos1s.Dispose();
                _Timer_EventosPeriodicos1s.Close();
            }

            if (_Timer_EventosPeriodicos1m != null)
            {
                _Timer_EventosPeriodicos1m.Close();
                _Timer_EventosPeriodicos1m.Dispose();
            }
        }
        #endregion Eventos Windows

        #region Eventos AppDomain

        /// <summary>
        /// Logs process exit only; no cleanup happens here.
        /// </summary>
        private void CurrentDomain_ProcessExit(object sender, EventArgs e)
        {
            PGLog.LogInfo("El proceso ha finalizado.");
        }

        /// <summary>
        /// Logs the exception object when it is an Exception, then restarts the server unless the
        /// user is closing it.
        /// </summary>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            PGLog.LogInfo("Procesando unhandledException");
            if (e.ExceptionObject is Exception)
            {
                PGLog.LogError("Excepción No Controlada de Dominio", e.ExceptionObject as Exception);
            }
            // During a user close, exceptions from stopping services are logged but do not cause a
            // restart.
            if (_CerrandoPorUsuario == false)
            {
                PGLog.LogInfo("El proceso se reiniciará por CurrentDomain_UnhandledException.");
                ProcesamientoExcepciones();
            }
        }
        #endregion Eventos AppDomain

        #region Eventos Application
        private void Application_ThreadExit(object sender, EventArgs e)
        {
            PGLog.LogInfo("ThreadExEl thread ha finalizado.");
        }
        /// <summary>
        /// Same rule as the domain handler: exceptions on the UI thread restart the server unless
        /// the user is closing it; during a user close they are not even logged.
        /// </summary>
        private void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {

            if (_CerrandoPorUsuario == false)
            {
                PGLog.LogError("Excepción No Controlada de Thread", e.Exception);
                ProcesamientoExcepciones();
            }
        }

        /// <summary>
        /// Shared recovery path for both unhandled-exception handlers.
        /// </summary>
        private void ProcesamientoExcepciones()
        {
            PGLog.LogInfo("Reniciando el servidor por captura de excepción...");
            ReiniciarServidor();

        }

        #endregion Eventos Application

        private void PonTextoVentana(string texto)
        {
            this.Text = texto;
        }


        #endregion PGFContenedor

        #region Eventos Sistema



        /// <summary>
        /// Tick counters for the three timers; each is incremented before its event is sent, so the
        /// first event carries iteration 1.
        /// </summary>
        private ulong _IteracionEventosTimer10s;
        private ulong _IteracionEventosTimer1m;
        private ulong _IteracionEventosTimer1s;

        /// <summary>
        /// Runs on a thread-pool thread every minute. It reloads the configuration, broadcasts
        /// PGEvento_Timer1m, rechecks the licence, and every 90 ticks rereads the licence from the
        /// database.
        /// </summary>
        private void _Timer_EventosPeriodicos1m_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                _IteracionEventosTimer1m++;

                // Replacing the shared configuration here is what makes
                // IContenedorServidor.ConfiguracionNucleo return fresh values.
                _ConfiguracionNucleo = PGConfiguracionNucleo.DeBD();



                // Enviar evento periódico
                Eventos.PGEvento_Timer1m eventoPeriodico = new Eventos.PGEvento_Timer1m();
                eventoPeriodico.Iteracion = _IteracionEventosTimer1m;
                EnviarEvento(eventoPeriodico);

                ///
                /// Comprobar la validez de las licencias
                /// 
                if (_LicenciaDeshabilitada) return;

                // A modulus of 1 is always zero, so this check runs on every tick whenever a
                // licence is loaded; returning early above when the licence is disabled still
                // rearms the timer in finally.
                if ((_IteracionEventosTimer1m % 1 == 0) && (_Licencia != null))
                {
                    bool persistido;
                    bool trampaDetectada;
                    DateTime? fechaAnterior = PGLicencia.LeerFechaUltimaValidacion(out persistido, out trampaDetectada);
                    trampaDetectada = _Licencia.TrampaDetectada(fechaAnterior, persistido);
                    PGLicencia.GuardarFechaValidacion(trampaDetectada);

                    // Control caducidad licencia.
                    if (_Licencia.FechaFinLicencia != null && _Licencia.FechaFinLicencia.Value.Date < DateTime.UtcNow.Date)
                    {
                        // At runtime an expired licence triggers a restart rather than a direct
                        // disable, so the startup path disables it and drops the licensed
                        // services.
                        PGLog.LogInfo(string.Format("LICENCIA CADUCADA!!!! Su licencia de HELPNEX ha caducado!!"));
                        PGLog.LogInfo("LICENCIA CADUCADA!!!! Pongase en contacto con Fenbenia para renovar la licencia");
                        PGLog.LogInfo("LICENCIA CADUCADA!!!! El sistema se reiniciará ahora");
                        ReiniciarServidor();
                    }

                    // Ha detectado cambios en la hora del sistema. Deshabilitar licencia temporal.
                    if (trampaDetectada && persistido == false)
                    {
                        // Fires only when tampering is detected and the validation date was not
                        // persisted; the restart then applies the startup rules for temporary
                        // licences.
                        PGLog.LogInfo("AVISO!!!! Se ha detectado que la fecha del sistema ha sido alterada y se han deshabilitado las licencias temporales");
                        PGLog.LogInfo("Vuelva a poner el sistema en hora para disfrutar de las licencias temporales adquiridas");
                        ReiniciarServidor();
                    }

                    // Comprobación de caducidad de licencias temporales
                    foreach (int idServicio in _Licencia.ServiciosLicenciados)
                    {
                        // Checks each licensed service that requires a licence, has a temporary
                        // end date and was not already marked expired at startup; the first expiry
                        // found restarts the server and ends the loop.
                        if (!_Licencia.ServiciosCaducados.Contains(idServicio) && ServicioDeIDServicio(idServicio).RequiereLicencia && _Licencia.ServiciosTemporales.ContainsKey(idServicio))
                        {
                            if (DateTime.UtcNow.Date > _Licencia.ServiciosTemporales[idServicio].Date)
                            {
                                PGLog.LogInfo(string.Format("LICENCIA TEMPORAL CADUCADA!!!! Se ha detectado que la licencia temporal del servicio {0} ha caducado.", idServicio));
                                PGLog.LogInfo("LICENCIA TEMPORAL CADUCADA!!!! Pongase en contacto con Fenbenia para renovar la licencia");
                                PGLog.LogInfo("LICENCIA TEMPORAL CADUCADA!!!! El sistema se reiniciará ahora");
                                ReiniciarServidor();
                                break;
                            }
                        }
                    }
                }

                // Matches iterations 2, 92, 182 and so on: the first check comes about two minutes
                // after start, then one every 90 minutes.
                if (((_IteracionEventosTimer1m - 2) % 90 == 0))
                {
                    PGLicencia licencia = null;
                    try
                    {
                        // Any failure while reading the licence from the database is treated as
                        // having no licence.
                        licencia = PGLicencia.DeBD(true, true);
                    }
                    catch (Exception exc)
                    {
                        licencia = null;
                    }
                    finally
                    {
                        if (licencia == null)
                        {
                            // Si no puedo conectar con el repositorio de licencias, la licencia no es válida.
                            PGLog.LogError("La licencia no es válida, PAServidor ser cerrará.", null);

                            // Running on a timer thread, the close is marshalled to the UI thread
                            // with Invoke; forcing it skips the confirmation dialog.
                            _ForzarCierre = true;
                            this.Invoke(new Action(Close));

                        }

                    }
                }


            }
            catch
            {
                // si falla un timer el resto no funciona.
                return;
            }
            finally
            {
                // Rearming in finally keeps the timer alive after a failed tick; the bare catch
                // only keeps exceptions away from the thread pool.
                if (_Timer_EventosPeriodicos1m != null) _Timer_EventosPeriodicos1m.Start();
            }

        }

        /// <summary>
        /// Broadcasts PGEvento_Timer10s with an increasing iteration number; it runs on a
        /// thread-pool thread and rearms itself whether or not sending succeeds.
        /// </summary>
        private void _Timer_EventosPeriodicos10s_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                _IteracionEventosTimer10s++;

                // Enviar evento periódico
                Eventos.PGEvento_Timer10s eventoPeriodico = new Eventos.PGEvento_Timer10s();
                eventoPeriodico.Iteracion = _IteracionEventosTimer10s;
                EnviarEvento(eventoPeriodico);

            }
            catch
            {
                // si falla un timer el resto no funciona.
                return;
            }
            finally
            {
                if (_Timer_EventosPeriodicos10s != null) _Timer_EventosPeriodicos10s.Start();
            }

        }

        /// <summary>
        /// Same pattern as the 10-second timer, at one-second intervals with PGEvento_Timer1s.
        /// </summary>
        private void _Timer_EventosPeriodicos1s_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                _IteracionEventosTimer1s++;

                // Enviar evento periódico
                Eventos.PGEvento_Timer1s eventoPeriodico = new Eventos.PGEvento_Timer1s();
                eventoPeriodico.Iteracion = _IteracionEventosTimer1s;
                EnviarEvento(eventoPeriodico);

            }
            catch
            {
                // si falla un timer el resto no funciona.
                return;
            }
            finally
            {
                if (_Timer_EventosPeriodicos1s != null) _Timer_EventosPeriodicos1s.Start();
            }

        }

        /// <summary>
        /// Called by the TCP server for each incoming event, possibly off the UI thread. It stamps
        /// the source address, logs the event in the debug window, and dispatches it on the UI
        /// thread.
        /// </summary>
        private void _ServidorEventos_EventoRecibido(PGServidorEventosTCP servidor, PGDireccionTCP direccion, PGEvento evento)
        {
            // La respuesta a un evento IP vuelve por la misma conexión.
            if (evento is Eventos.PGEventoIP) (evento as Eventos.PGEventoIP).Origen = direccion;
            if (_VentanaDebug != null)
            {
                _VentanaDebug.AñadirLogEvento(new LogEvento("ReceptorTCP", LogEvento.TAccion.Recibe, LogEvento.TCanal.TCP, direccion.ToString(), "Servidor", evento));
            }

            // Dispatch always runs on the UI thread, because control events create and update
            // window controls.
            if (InvokeRequired)
            {
                Invoke(new Delegate_EventoRecibido(OnEventoRecibidoServidor), new object[] { evento });
            }
            else
            {
                OnEventoRecibidoServidor(evento);
            }
        }

        /// <summary>
        /// Target of the Invoke above; it exists so the delegate has a method taking only the
        /// event.
        /// </summary>
        private void OnEventoRecibidoServidor(PGEvento evento)
        {

            EnviarEvento(evento);
        }


        #endregion Eventos Sistema

        #region Servicios

        /// <summary>
        /// Linear search by ID; it returns null when no created service has that ID, for example
        /// when it was filtered out by the licence.
        /// </summary>
        public PGServicio ServicioDeIDServicio(int idServicio)
        {
            return _Servicios.FirstOrDefault(s => s.IDServicio == idServicio);
        }
        /// <summary>
        /// Builds one service and wires it into the container: the service list, the event routing
        /// table, a tab page when it has a window, and a row in the control window. The order of
        /// these steps is not checked elsewhere.
        /// </summary>
        private void CrearServicio(Type claseServicio)
        {


            PGServicio servicio = PGServicio.CrearServicio(claseServicio, this);
            _Servicios.Add(servicio);
            foreach (Type tipoEvento in servicio.ClasesEventoRecepcion)
            {


                // Each declared event type also registers all of its subclasses, because
                // EnviarEvento matches on the exact runtime type. Example: listening to a base
                // event type also adds the service under every known subclass key.
                List<Type> tiposValidos = new List<Type> { tipoEvento };
                tiposValidos.AddRange(PGObjetoSerializableXML.ListarSubClases(tipoEvento));

                foreach (Type tipoRecibidoValido in tiposValidos)
                {
                    List<PGServicio> servicios = null;

                    // The key is created on first use, and the Contains check stops a service from
                    // being added twice when two declared types share subclasses.
                    if (_ServiciosDeEvento.ContainsKey(tipoRecibidoValido) == false)
                    {
                        _ServiciosDeEvento.Add(tipoRecibidoValido, new List<PGServicio>());
                    }

                    servicios = _ServiciosDeEvento[tipoRecibidoValido];
                    if (servicios.Contains(servicio) == false)
                    {
                        servicios.Add(servicio);
                    }

                }
            }
            // Creación ventana.
            if (servicio.Ventana != null)
            {
                // The service window receives its title, description, owner and image before
                // CrearPagina reads Titulo and Imagen from it.
                servicio.Ventana.Titulo = servicio.Nombre;
                servicio.Ventana.Descripcion = servicio.Descripcion;
                servicio.Ventana.Servicio = servicio;
                servicio.Ventana.Imagen = servicio.Imagen;
                KryptonPage ventanaServicio = CrearPagina(servicio.Ventana);
                // The tab image is regenerated at 32x32, overriding the 40x40 one set by
                // CrearPagina.
                ventanaServicio.ImageSmall = PGUtilidades.GenerarBitmapDeImagen(servicio.Imagen, new Size(32, 32));
                ventanaServicio.ImageMedium = ventanaServicio.ImageSmall;
                ventanaServicio.ImageLarge = ventanaServicio.ImageSmall;


                ventanaServicio.Tag = servicio;


            }

            // Creación control de servicio
            _VentanaControlServicios._TLServicios.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            // One control row per service; its Tag and InfoServicio tie the button events back to
            // the service ID.
            PGControlServicio controlServicio = new PGControlServicio();
            controlServicio.Dock = DockStyle.Top;
            controlServicio.InfoServicio = servicio.Info;
            controlServicio.Actualizar();
            controlServicio.Tag = servicio;
            // The buttons call the same start, stop and abort paths as remote control events;
            // start and stop pass metodoManual true, which persists the Activo flag.
            controlServicio.OnBotonAbortar += ControlServicio_OnBotonAbortar;
            controlServicio.OnBotonFinalizar += ControlServicio_OnBotonFinalizar;
            controlServicio.OnBotonIniciar += ControlServicio_OnBotonIniciar;
            controlServicio.OnConfiguracionModificada += ControlServicio_OnConfiguracionModificada;
            _VentanaControlServicios._TLServicios.Controls.Add(controlServicio);

        }

        /// <summary>
        /// After the user confirms, restarts the service by sending a PGEvento_ReiniciarServicio
        /// through EnviarEvento, so it follows the same path as a remote restart request.
        /// </summary>
        private void ControlServicio_OnConfiguracionModificada(object sender)
        {

            if (PGMessageBox.Preguntar(Properties.Resources.FContenedorServicio_ConfiguracionServicioModificada) == false) return;

            Eventos.PGEvento_ReiniciarServicio eventoReiniciarServidor = new Eventos.PGEvento_ReiniciarServicio();
            eventoReiniciarServidor.IDServicio = (sender as PGControlServicio).InfoServicio.IDServicio;
            EnviarEvento(eventoReiniciarServidor);
        }

        /// <summary>
        /// A button start is manual, so the service is remembered as active for the next launch.
        /// </summary>
        private void ControlServicio_OnBotonIniciar(object sender)
        {
            IniciarServicio((sender as PGControlServicio).InfoServicio.IDServicio, true);
        }

        private void ControlServicio_OnBotonFinalizar(object sender)
        {
            FinalizarServicio((sender as PGControlServicio).InfoServicio.IDServicio, true);
        }

        private void ControlServicio_OnBotonAbortar(object sender)
        {
            AbortarServicio((sender as PGControlServicio).InfoServicio.IDServicio);
        }

        /// <summary>
        /// Starts a service by ID; an unknown ID is ignored. metodoManual true also marks the
        /// database row active, so the service starts automatically on the next launch.
        /// </summary>
        private void IniciarServicio(int idServicio, bool metodoManual)
        {

            PGServicio servicio = ServicioDeIDServicio(idServicio);
            if (servicio == null) return;

            // The flag is saved before the start attempt, so it stays active in the database even
            // when starting fails.
            if (metodoManual)
            {

                using (BDDataContext _BD = new BDDataContext())
                {
                    BD.PGT_Servicio pgservicioBD = _BD.PGT_Servicios.FirstOrDefault(s => s.ID == servicio.IDServicio);
                    if (pgservicioBD != null)
                    {

                        pgservicioBD.Activo = true;
                        _BD.SubmitChanges();
                    }
                }
            }
            // Carga el servicio
            try
            {
                ((PGIManejadorServicio)servicio).Iniciar();
            }
            catch (Exception exc)
            {

                PGLog.LogError("Error al iniciar el servicio " + servicio.Nombre + ". El servicio queda desactivado", exc);
                // A failed start marks the service disabled and returns without broadcasting the
                // updated service states.
                servicio.EstadoServicio = TipoEstadoServicio.Deshabilitado;
                return;
            }

            // Broadcasts the states of every service to listeners and refreshes the control
            // window.
            ActualizarEstadoServicios();

        }

        /// <summary>
        /// Stops a service by ID; an error is logged and marks it disabled. metodoManual true
        /// clears the Activo flag, so it is not started on the next launch.
        /// </summary>
        private void FinalizarServicio(int idServicio, bool metodoManual)
        {

            PGServicio servicio = ServicioDeIDServicio(idServicio);
            if (servicio == null) return;

            try
            {
                ((PGIManejadorServicio)servicio).Finalizar();
            }
            catch (Exception exc)
            {
                PGLog.LogError("Error al finalizar el servicio " + servicio.Nombre, exc);
                servicio.EstadoServicio = TipoEstadoServicio.Deshabilitado;
            }

            if (metodoManual)
            {
                using (BDDataContext _BD = new BDDataContext())
                {
                    BD.PGT_Servicio pgservicioBD = _BD.PGT_Servicios.FirstOrDefault(s => s.ID == servicio.IDServicio);
                    if (pgservicioBD != null)
                    {

                        pgservicioBD.Activo = false;
                        _BD.SubmitChanges();
                    }
                }
            }
            ActualizarEstadoServicios();

        }

        /// <summary>
        /// Aborts a service by ID; unlike start and stop it does not broadcast the new states, and
        /// an error marks it disabled.
        /// </summary>
        private void AbortarServicio(int idServicio)
        {
            PGServicio servicio = ServicioDeIDServicio(idServicio);
            if (servicio == null) return;
            try
            {
                ((PGIManejadorServicio)servicio).Abortar();
            }
            catch (Exception exc)
            {
                PGLog.LogError("Error al abortar el servicio " + servicio.Nombre, exc);
                servicio.EstadoServicio = TipoEstadoServicio.Deshabilitado;
            }
        }

        /// <summary>
        /// Restarts a service by ID, according to its state: a disabled service is started right
        /// away; an active one is marked pending and asked to stop; a finishing one is only marked
        /// pending. In any other state only the states are broadcast. The pending restart finishes
        /// in OnCambioEstadoServicio when the service reports Deshabilitado.
        /// </summary>
        private void ReiniciarServicio(int idServicio)
        {

            PGServicio servicio = ServicioDeIDServicio(idServicio);
            if (servicio == null) return;

            if (servicio.EstadoServicio == TipoEstadoServicio.Deshabilitado)
            {
                //2. Si está deshabilitado se manda a iniciar directamente
                IniciarServicio(idServicio, false);
            }
            else if (servicio.EstadoServicio == TipoEstadoServicio.Activo)
            {
                //3. Si está iniciado se manda a finalizar marcando que está pendiente de reiniciar y se vigila el estado de servicios
                servicio._PendienteReiniciar = true;

                FinalizarServicio(idServicio, false);
            }
            else if (servicio.EstadoServicio == TipoEstadoServicio.Finalizando)
            {
                //5. Si está finalizando se marca que está pendiente de reiniciar y se vigila el estado de servicios
                servicio._PendienteReiniciar = true;
            }
            ActualizarEstadoServicios();

        }
        /// <summary>
        /// Stops every service, waiting up to TIEMPO_FINALIZACION_SERVICIOS seconds before
        /// aborting.
        /// </summary>
        private void FinalizarTodosLosServicios()
        {
            FinalizarTodosLosServicios(TIEMPO_FINALIZACION_SERVICIOS);
        }
        /// <summary>
        /// Asks every active service to stop, then polls every 200 ms until all report
        /// Deshabilitado; when the attempts run out it aborts the rest. The user can also abort
        /// early from the wait window's button. maxSegundos of zero or less removes the cap.
        /// </summary>
        private void FinalizarTodosLosServicios(int maxSegundos)
        {
            SW_NotificarAsync(WebPAInstalacionSW.TTipoEstado.Cierre, "Finalizando todos los servicios");

            if (_Servicios.Count == 0) return;


            // The slowest service's extra finalisation seconds lengthen the uncapped wait.
            // Example: 4 extra seconds gives 100 + 4000 / 200 = 120 attempts.
            int tiempoAdicional = _Servicios.Max(s => s.TiempoAdicionalFinalizacionServicio);
            int intentos = _NIntentosFinalizacionServicio + ((tiempoAdicional * 1000) / _TiempoEsperaFinalizaciónMS);
            // Example: maxSegundos 10 caps this at 10000 / 200 = 50 attempts, about 10 seconds; 5
            // gives 25, and 1 gives 5.
            if (maxSegundos > 0)
            {
                intentos = Math.Min((maxSegundos * 1000) / _TiempoEsperaFinalizaciónMS, intentos);
            }

            // First pass: only active services are asked to stop; services in other states are
            // left to settle on their own.
            foreach (PGServicio servicio in _Servicios)
            {
                if (servicio.EstadoServicio == TipoEstadoServicio.Activo)
                {
                    try
                    {
                        FinalizarServicio(servicio.IDServicio, false);
                    }
                    catch (Exception exc)
                    {
                        PGLog.LogError("Servicio " + servicio.Nombre + ": Error finalizando servicio.", exc);

                    }
                }
            }
            // Gives the services a second to react before polling starts.
            Thread.Sleep(1000);


            using (PGEspera ventanaEspera = new PGEspera(this))
            {
                ventanaEspera.Progreso.Modo = PGControlProgreso.ModoProgreso.Progreso;
                ventanaEspera.Progreso.ValorMaximo = intentos;
                ventanaEspera.Texto = Properties.Resources.PGFContenedorServidor_FinalizandoServicios + "..";
                ventanaEspera.MostrarBoton = true;
                // The button aborts every service that is not yet disabled, while the loop keeps
                // polling.
                ventanaEspera.BotonPulsado += Finalizando_Espera_BotonPulsado;
                ventanaEspera.TextoBoton = Properties.Resources.PGFContenedorServidor_AbortarServicios;
                ventanaEspera.Mostrar();


                // Each attempt advances the progress bar by one, up to the same number of
                // attempts.
                for (int i = 0; i < intentos; i++)
                {
                    ventanaEspera.Progreso.ValorActual++;

                    bool todosFinalizados = true;
                    foreach (PGServicio servicio in _Servicios)
                    {
                        Application.DoEvents();
                        // Every state other than Deshabilitado counts as still running.
                        if (servicio.EstadoServicio != TipoEstadoServicio.Deshabilitado)
                        {
                            todosFinalizados = false;
                        }

                        // Services that are active again, for example after a pending restart, are
                        // asked to stop once more.
                        if (servicio.EstadoServicio == TipoEstadoServicio.Activo)
                        {
                            try
                            {
                                FinalizarServicio(servicio.IDServicio, false);
                            }
                            catch (Exception exc)
                            {
                                PGLog.LogError("Servicio " + servicio.Nombre + ": Error finalizando servicio.", exc);

                            }
                        }
                    }

                    if (todosFinalizados)
                    {
                        ventanaEspera.Close();
                        return;
                    }
                    Thread.Sleep(_TiempoEsperaFinalizaciónMS);

                }
                // Reached only when the attempts run out; the remaining services are aborted.
                ventanaEspera.Close();
                AbortarServicios();
            }
        }

        /// <summary>
        /// Aborts, one at a time, every service not yet disabled, showing progress as a count of
        /// services.
        /// </summary>
        private void AbortarServicios()
        {
            using (PGEspera ventanaEspera = new PGEspera(this))
            {
                ventanaEspera.Progreso.Modo = PGControlProgreso.ModoProgreso.Progreso;
                ventanaEspera.Progreso.ValorMaximo = _NIntentosFinalizacionServicio;
                ventanaEspera.MostrarBoton = false;
                ventanaEspera.Texto = "Abortando Servicios..";
                ventanaEspera.Progreso.ValorActual = 0;
                // This overrides the maximum set above; progress is measured in services, not in
                // attempts.
                ventanaEspera.Progreso.ValorMaximo = _Servicios.Count;

                foreach (PGServicio servicio in _Servicios)
                {
                    ventanaEspera.Progreso.ValorActual++;

                    Application.DoEvents();
                    if (servicio.EstadoServicio != TipoEstadoServicio.Deshabilitado)
                    {
                        AbortarServicio(servicio.IDServicio);
                    }
                }
                ventanaEspera.Ocultar();
            }
        }

        /// <summary>
        /// Handler for the abort button of the wait window in FinalizarTodosLosServicios.
        /// </summary>
        private void Finalizando_Espera_BotonPulsado(object sender)
        {
            PGLog.LogInfo("Abortando los servicios...");
            AbortarServicios();
        }

        /// <summary>
        /// Restarts the whole server; it may be called from any thread and always runs on the UI
        /// thread. When a Windows service instance is running, that service is restarted. Otherwise
        /// a new process is launched with a reboot argument and this window closes.
        /// </summary>
        private void ReiniciarServidor()
        {
            // Timer handlers and exception handlers call this off the UI thread, so it re-enters
            // itself through Invoke.
            if (base.InvokeRequired)
            {
                base.Invoke(new Action(ReiniciarServidor));
                return;
            }

            SW_Notificar(WebPAInstalacionSW.TTipoEstado.Reinicio, null);

            // Both flags must be set before Close: FormClosing then skips the confirmation and
            // uses the 1-second service shutdown.
            _ForzarCierre = true;
            _ReiniciandoServidor = true;
            PGLog.LogInfo("****************************************************");
            PGLog.LogInfo("******    Reiniciando el servidor     **************");
            PGLog.LogInfo("****************************************************");

            if (_ServidorEventos != null)
            {
                _ServidorEventos.FinalizarServidor();
            }
            NXServiceInstaller askForInstallation = new NXServiceInstaller();

            // When running as a Windows service, the service restart takes care of the process, so
            // this window is not closed here.
            if (askForInstallation.IsServiceRunning())
            {
                askForInstallation.RestartService();
                return;
            }
            else
            {
                // The multiserver argument is passed on to the new process when present in the
                // current command line; either way the new process receives reboot.
                if (Environment.CommandLine.Contains("multiserver"))
                    Process.Start(Path.Combine(Environment.CurrentDirectory, "PAServidor.exe"), "multiserver reboot");
                else
                    Process.Start(Path.Combine(Environment.CurrentDirectory, "PAServidor.exe"), "reboot");
                this.Close();
            }

        }
        /// <summary>
        /// Builds one PGEvento_InformacionServicios with the Info of each service and dispatches
        /// it, then refreshes the control window. It always runs on the UI thread.
        /// </summary>
        private void ActualizarEstadoServicios()
        {
            // Marshals to the UI thread because timer events and service callbacks can arrive on
            // other threads.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(ActualizarEstadoServicios));
                return;
            }

            // Enviar evento para actualizar el estado de los servicios
            Eventos.PGEvento_InformacionServicios eventoInfServicios = new Eventos.PGEvento_InformacionServicios();
            foreach (PGServicio servicio in _Servicios)
            {
                eventoInfServicios.InfoServicios.Add(servicio.Info);
            }


            EnviarEvento(eventoInfServicios);

            if (_VentanaControlServicios.InvokeRequired == false)
            {
                _VentanaControlServicios.ActualizarServicios();
            }
        }

        /// <summary>
        /// Método que crea la página que contendrá un servicio en la captura
        /// </summary>
        /// <returns></returns>
        private KryptonPage CrearPagina(PGVentana ventana)
        {
            // A Form can be added to another control's Controls only when TopLevel is false;
            // together with no border and Dock Fill, the window fills its tab.
            ventana.TopLevel = false;
            ventana.AllowFormChrome = false;
            ventana.FormBorderStyle = FormBorderStyle.None;
            ventana.Dock = DockStyle.Fill;

            KryptonPage pagina = new KryptonPage();
            pagina.Text = ventana.Titulo;
            pagina.Controls.Add(ventana);
            pagina.ImageSmall = PGUtilidades.GenerarBitmapDeImagen(ventana.Imagen, new Size(40, 40));
            pagina.ImageMedium = pagina.ImageSmall;
            pagina.ImageLarge = pagina.ImageSmall;


            // The window is shown before the page is added, so it is visible as soon as its tab is
            // selected.
            ventana.Show();
            _TabServicios.Pages.Add(pagina);

            return pagina;
        }

        #endregion Servicios

        #region Eventos y Depuración

        /// <summary>
        /// Fills the debug window's class selector with every known PGEvento subclass, displayed by
        /// type name; it does nothing without a debug window.
        /// </summary>
        private void IniciarVentanaDebug()
        {
            if (_VentanaDebug == null)
            {
                return;
            }
            _VentanaDebug._CBClaseEvento.DataSource = PGObjetoSerializableXML.ListarSubClases(typeof(PGEvento));
            _VentanaDebug._CBClaseEvento.DisplayMember = "Name";

        }

        /// <summary>
        /// Este proceso debe enviar el evento a todos los servicios que lo escuchen
        /// </summary>
        /// <param name="evento"></param>
        public void EnviarEvento(PGEvento evento)
        {
            // A TCP-forward event is sent to its address first and then still goes through the
            // chain below, so services registered for it also receive it.
            if (evento is Eventos.PGEvento_EnviarEventoTCP)
            {
                Eventos.PGEvento_EnviarEventoTCP eventoETCP = evento as Eventos.PGEvento_EnviarEventoTCP;
                ((PGIContenedorServidor)this).EnviarEventoTCP(null, eventoETCP.DireccionTCP, eventoETCP.Evento);
            }
            // Procesa los eventos de control de este contenedor
            if (evento is Eventos.PGEvento_IniciarServicio)
            {
                // Control events for the container are handled here and are not passed to
                // services; remote start and stop requests count as manual and update the Activo
                // flag in the database.
                Eventos.PGEvento_IniciarServicio evenetoIS = evento as Eventos.PGEvento_IniciarServicio;;
                IniciarServicio(evenetoIS.IDServicio, true);
            }
            else if (evento is Eventos.PGEvento_FinalizarServicio)
            {
                Eventos.PGEvento_FinalizarServicio evenetoFS = evento as Eventos.PGEvento_FinalizarServicio;
                FinalizarServicio(evenetoFS.IDServicio, true);
            }
            else if (evento is Eventos.PGEvento_AbortarServicio)
            {
                Eventos.PGEvento_AbortarServicio evenetoAS = evento as Eventos.PGEvento_AbortarServicio;
                AbortarServicio(evenetoAS.IDServicio);
            }
            else if (evento is Eventos.PGEvento_ReiniciarServicio)
            {
                Eventos.PGEvento_ReiniciarServicio evenetoRS = evento as Eventos.PGEvento_ReiniciarServicio;
                ReiniciarServicio(evenetoRS.IDServicio);
            }
            else if (evento is Eventos.PGEvento_ReiniciarServidor)
            {
                ReiniciarServidor();
            }
            else if (evento is Eventos.PGEvento_SolicitarConexionBD)
            {

                // Replies to the requester with the configured connection string; the reply is
                // wrapped in a TCP-forward event addressed to the Origen stamped on arrival.
                Eventos.PGEvento_SolicitarConexionBD eventoSolicitud = evento as Eventos.PGEvento_SolicitarConexionBD;

                PGLog.LogInfo("Se ha recibido la petición de conexión de BD de la IP :" + eventoSolicitud.Origen.IP + " y puerto " + eventoSolicitud.Origen.Puerto + ".");

                // Going through EnviarEvento lets the TCP-forward branch above send the reply.
                Eventos.PGEvento_InformarConexionBD retorno = new Eventos.PGEvento_InformarConexionBD();
                retorno.CadenaConexion = BD.Properties.Settings.Default.ConexionBD;
                Eventos.PGEvento_EnviarEventoTCP envioEventoTCP = new Eventos.PGEvento_EnviarEventoTCP();
                envioEventoTCP.Evento = retorno;
                envioEventoTCP.DireccionTCP = eventoSolicitud.Origen;
                EnviarEvento(envioEventoTCP);


            }
            else if (evento is Eventos.PGEvento_SolicitarInformacionServicios)
            {

                // The answer is a PGEvento_InformacionServicios broadcast; it is not addressed to
                // the requester.
                ActualizarEstadoServicios();

            }
            else if (evento is Eventos.PGEvento_SolicitarLog)
            {
                // The log is dispatched as a new event, so it reaches whichever services
                // registered for PGEvento_EnviarLog.
                Eventos.PGEvento_EnviarLog eventoRetorno = new Eventos.PGEvento_EnviarLog();
                eventoRetorno.Log = PGLog.DatosLog;
                EnviarEvento(eventoRetorno);
            }
            else if (_ServiciosDeEvento.ContainsKey(evento.GetType()))
            {
                // All other events go to the services registered under their exact runtime type;
                // an event type with no key is dropped silently.
                foreach (PGServicio servicio in _ServiciosDeEvento[evento.GetType()])
                {
                    // Each service gets its own clone, so changes one service makes to the event
                    // are not seen by the next.
                    PGEvento eventoProcesar = (PGEvento)evento.Clone();
                    ((PGIManejadorServicio)servicio).ProcesarEvento(eventoProcesar);
                }
            }

        }


        #endregion Eventos y Depuración

        /// <summary>
        /// One entry in the debug window's event log: who sent or received which event, over TCP or
        /// internally, and between which endpoints.
        /// </summary>
        public class LogEvento
        {
            public DateTime Fecha { get; set; }
            public string Actor { get; set; }
            public TAccion Accion { get; set; }
            public TCanal Canal { get; set; }
            public string Origen { get; set; }
            public string Destino { get; set; }
            public PGEvento Evento { get; set; }

            public enum TAccion
            {
                Envia, Recibe
            }
            public enum TCanal
            {
                TCP, Interno
            }

            public LogEvento(string actor, TAccion accion, TCanal canal, string origen, string destino, PGEvento evento)
            {
                // The timestamp is local time, taken when the entry is created.
                Fecha = DateTime.Now;
                Actor = actor;
                Canal = canal;
                Origen = origen;
                Destino = destino;
                Accion = accion;
                Evento = evento;
            }

        }

        #endregion Metodos

        #region Delegados

        /// <summary>
        /// Signature used to Invoke OnEventoRecibidoServidor onto the UI thread.
        /// </summary>
        private delegate void Delegate_EventoRecibido(PGEvento evento);

        #endregion Delegados

        #region IPGIContenedorServidor

        /// <summary>
        /// Returns the configuration object currently held, which the one-minute timer replaces on
        /// every tick.
        /// </summary>
        PGConfiguracionNucleo PGIContenedorServidor.ConfiguracionNucleo
        {
            get
            {
                return _ConfiguracionNucleo;
            }
        }

        /// <summary>
        /// Sends an event to a TCP address on behalf of a service, or of the container when
        /// servicioOrigen is null. It reuses an open connection when the TCP server has one.
        /// </summary>
        void PGIContenedorServidor.EnviarEventoTCP(PGServicio servicioOrigen, PGDireccionTCP direccion, PGEvento evento)
        {
            string servicioOrigenID = "Desconocido";
            if (servicioOrigen != null)
            {
                servicioOrigenID = servicioOrigen.Nombre;
            }


            if (_VentanaDebug != null)
            {
                _VentanaDebug.AñadirLogEvento(new LogEvento(servicioOrigenID, LogEvento.TAccion.Envia, LogEvento.TCanal.TCP, null, direccion.ToString(), evento));
            }

            // When the TCP server holds a connection to this address, the event is sent on it.
            if (_ServidorEventos.ConectadoCon(direccion))
            {
                _ServidorEventos.EnviarEnvento(direccion, evento);
                return;
            }
            // A una dirección sin conexión abierta (p. ej. desde la ventana de depuración) se envía por una conexión de un solo uso.
            System.Threading.Tasks.Task.Run(() =>
            {
                try { using (var cliente = new System.Net.Sockets.TcpClient(direccion.IP, direccion.Puerto)) PGEnviadorEventosTCP.EnviarEventoPorClienteTCP(cliente, evento); }
                catch (Exception exc) { PGLog.LogError("No se ha podido enviar el evento " + evento + " a " + direccion, exc); }
            });

        }
        /// <summary>
        /// Entry point for services to raise events: it stamps the origin service ID and name, logs
        /// the event as internal, and dispatches it through EnviarEvento, the same path as TCP and
        /// timer events.
        /// </summary>
        void PGIContenedorServidor.EnviarEvento(PGServicio servicioOrigen, PGEvento evento)
        {
            string servicioOrigenID = "Desconocido";
            if (servicioOrigen != null)
            {
                servicioOrigenID = servicioOrigen.Nombre;

                // Events from the container itself (null origin) keep whatever origin fields they
                // already carry.
                evento.IDServicioOrigen = servicioOrigen.IDServicio;
                evento.ServicioOrigen = servicioOrigen.Nombre;

            }

            if (_VentanaDebug != null)
            {
                _VentanaDebug.AñadirLogEvento(new LogEvento(servicioOrigenID, LogEvento.TAccion.Envia, LogEvento.TCanal.Interno, null, null, evento));
            }

            EnviarEvento(evento);


        }

        /// <summary>
        /// Called by a service when its state changes. It completes the restart sequence started in
        /// ReiniciarServicio and broadcasts the new states.
        /// </summary>
        void PGIContenedorServidor.OnCambioEstadoServicio(PGServicio servicio)
        {

            PGLog.LogInfo(servicio.Nombre + " ha cambiado al estado:" + servicio.EstadoServicio.ToString());
            // Entering Iniciando clears the pending flag, so a restarted service is not restarted
            // again when it next stops. Example: Activo, then marked pending and stopped, then
            // Deshabilitado, then started here, then Iniciando clears the flag.
            if (servicio.EstadoServicio == TipoEstadoServicio.Iniciando)
            {
                servicio._PendienteReiniciar = false;
            }
            //4. Si está deshabilitado y pendiente de reiniciar se marca no pendiente de reiniciar, se manda a iniciar y se vigila el estado de servicios
            if (servicio.EstadoServicio == TipoEstadoServicio.Deshabilitado && servicio._PendienteReiniciar == true)
            {
                IniciarServicio(servicio.IDServicio, false);
            }

            ActualizarEstadoServicios();
        }

        /// <summary>
        /// The licence as loaded at startup, including the limits zeroed by DeshabilitarLicencia.
        /// </summary>
        PGLicencia PGIContenedorServidor.Licencia
        {
            get { return _Licencia; }
        }

        #endregion IPGIContenedorServidor

        /// <summary>
        /// Devuelve licencia del servidor
        /// </summary>
        /// <returns></returns>
        public PGLicencia GetLicencia()
        {
            // Same object as the interface Licencia property.
            return _Licencia;
        }

        /// <summary>
        /// Ha detectado cambios en la hora del sistema. Deshabilitar licencia temporal.
        /// </summary>
        private void DeshabilitarLicencia()
        {
            // The flag drops licensed services during startup discovery and stops the per-minute
            // licence checks; the limits below are zeroed on the shared licence object that
            // services read.
            _LicenciaDeshabilitada = true;
            _Licencia.PortalWeb = false;
            _Licencia.LimiteLectoresHuellaPresencia = false;
            _Licencia.NumeroPantallasTactiles = 0;
            _Licencia.NumeroEmpresasClientesLavanderia = 0;
            _Licencia.NumeroTerminalesInstalados = 0;
            _Licencia.DispositivosMoviles = 0;
        }

        #region Diseñador de Windows Forms
        /// <summary>
        /// Standard designer disposal of the components container, followed by the base form
        /// disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Designer container owning the palette and the Krypton manager created in
        /// InitializeComponent.
        /// </summary>
        System.ComponentModel.IContainer components;

        /// <summary>
        /// Designer-generated layout: a navigator with its tab bar on the left inside a background
        /// panel, a status bar with an action label and the connection label, and a custom palette
        /// applied globally. It also wires the Load, Shown, FormClosing and FormClosed handlers and
        /// opens the window maximized.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PGFContenedorServidor));
            this._TabServicios = new ComponentFactory.Krypton.Navigator.KryptonNavigator();
            this._PaginaInicio = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this._BarraEstado = new System.Windows.Forms.StatusStrip();
            this._TSAccion = new System.Windows.Forms.ToolStripStatusLabel();
            this._LConexion = new System.Windows.Forms.ToolStripStatusLabel();
            this._PanelFondo = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this._Paleta = new ComponentFactory.Krypton.Toolkit.KryptonPalette(this.components);
            this._KryptonManager = new ComponentFactory.Krypton.Toolkit.KryptonManager(this.components);
            ((System.ComponentModel.ISupportInitialize)(this._TabServicios)).BeginInit();
            this._TabServicios.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._PaginaInicio)).BeginInit();
            this._BarraEstado.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._PanelFondo)).BeginInit();
            this._PanelFondo.SuspendLayout();
            this.SuspendLayout();
            // 
            // _TabServicios
            // 
            this._TabServicios.Bar.BarMapText = ComponentFactory.Krypton.Navigator.MapKryptonPageText.Title;
            this._TabServicios.Bar.BarMinimumHeight = 18;
            this._TabServicios.Bar.BarOrientation = ComponentFactory.Krypton.Toolkit.VisualOrientation.Left;
            this._TabServicios.Bar.CheckButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.NavigatorMini;
            this._TabServicios.Bar.ItemMaximumSize = new System.Drawing.Size(300, 40);
            this._TabServicios.Bar.ItemMinimumSize = new System.Drawing.Size(200, 40);
            this._TabServicios.Bar.ItemOrientation = ComponentFactory.Krypton.Toolkit.ButtonOrientation.FixedTop;
            this._TabServicios.Bar.ItemSizing = ComponentFactory.Krypton.Navigator.BarItemSizing.SameWidthAndHeight;
            this._TabServicios.Button.CloseButtonDisplay = ComponentFactory.Krypton.Navigator.ButtonDisplay.Hide;
            resources.ApplyResources(this._TabServicios, "_TabServicios");
            this._TabServicios.Header.HeaderPositionBar = ComponentFactory.Krypton.Toolkit.VisualOrientation.Left;
            this._TabServicios.Header.HeaderValuesPrimary.MapDescription = ComponentFactory.Krypton.Navigator.MapKryptonPageText.ToolTipBody;
            this._TabServicios.Header.HeaderValuesPrimary.MapHeading = ComponentFactory.Krypton.Navigator.MapKryptonPageText.Title;
            this._TabServicios.Name = "_TabServicios";
            this._TabServicios.NavigatorMode = ComponentFactory.Krypton.Navigator.NavigatorMode.BarCheckButtonGroupOutside;
            this._TabServicios.PageBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.ControlRibbon;
            this._TabServicios.Pages.AddRange(new ComponentFactory.Krypton.Navigator.KryptonPage[] {
            this._PaginaInicio});
            this._TabServicios.SelectedIndex = 0;
            this._TabServicios.StateCommon.CheckButton.Content.Image.ImageH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this._TabServicios.StateCommon.CheckButton.Content.Image.ImageV = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
            this._TabServicios.StateCommon.CheckButton.Content.ShortText.ImageStyle = ComponentFactory.Krypton.Toolkit.PaletteImageStyle.EnabledColor;
            this._TabServicios.StateCommon.CheckButton.Content.ShortText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this._TabServicios.StateCommon.CheckButton.Content.ShortText.TextV = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
            this._TabServicios.StateCommon.CheckButton.Content.ShortText.Trim = ComponentFactory.Krypton.Toolkit.PaletteTextTrim.EllipsisWord;
            this._TabServicios.StateCommon.Panel.Color1 = System.Drawing.Color.White;
            this._TabServicios.StateCommon.Panel.Color2 = System.Drawing.Color.White;
            // 
            // _PaginaInicio
            // 
            this._PaginaInicio.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this._PaginaInicio.Flags = 65535;
            this._PaginaInicio.LastVisibleSet = true;
            this._PaginaInicio.MinimumSize = new System.Drawing.Size(50, 50);
            this._PaginaInicio.Name = "_PaginaInicio";
            resources.ApplyResources(this._PaginaInicio, "_PaginaInicio");
            this._PaginaInicio.UniqueName = "BE35B6C7076748CABE35B6C7076748CA";
            // 
            // _BarraEstado
            // 
            resources.ApplyResources(this._BarraEstado, "_BarraEstado");
            this._BarraEstado.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._TSAccion,
            this._LConexion});
            this._BarraEstado.Name = "_BarraEstado";
            this._BarraEstado.RenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
            // 
            // _TSAccion
            // 
            this._TSAccion.Name = "_TSAccion";
            resources.ApplyResources(this._TSAccion, "_TSAccion");
            this._TSAccion.Spring = true;
            // 
            // _LConexion
            // 
            this._LConexion.Name = "_LConexion";
            resources.ApplyResources(this._LConexion, "_LConexion");
            // 
            // _PanelFondo
            // 
            this._PanelFondo.Controls.Add(this._TabServicios);
            resources.ApplyResources(this._PanelFondo, "_PanelFondo");
            this._PanelFondo.Name = "_PanelFondo";
            this._PanelFondo.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelStandalone;
            // 
            // _Paleta
            // 
            this._Paleta.BasePaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Office2007Blue;
            this._Paleta.GridStyles.GridCustom1.StateCommon.BackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.GridCustom3;
            this._Paleta.GridStyles.GridCustom1.StateCommon.HeaderColumn.Back.Color1 = System.Drawing.Color.White;
            this._Paleta.GridStyles.GridCustom1.StateCommon.HeaderColumn.Back.Color2 = System.Drawing.Color.White;
            this._Paleta.GridStyles.GridCustom1.StateCommon.HeaderColumn.Back.ColorStyle = ComponentFactory.Krypton.Toolkit.PaletteColorStyle.Solid;
            this._Paleta.GridStyles.GridCustom1.StateCommon.HeaderRow.Back.Color1 = System.Drawing.Color.White;
            this._Paleta.GridStyles.GridCustom1.StateCommon.HeaderRow.Back.Color2 = System.Drawing.Color.White;
            this._Paleta.GridStyles.GridCustom1.StateCommon.HeaderRow.Back.ColorStyle = ComponentFactory.Krypton.Toolkit.PaletteColorStyle.Solid;
            this._Paleta.GridStyles.GridCustom1.StateNormal.Background.Color1 = System.Drawing.Color.White;
            this._Paleta.GridStyles.GridCustom1.StateNormal.Background.Color2 = System.Drawing.Color.White;
            this._Paleta.GridStyles.GridCustom1.StateNormal.Background.ColorStyle = ComponentFactory.Krypton.Toolkit.PaletteColorStyle.Solid;
            this._Paleta.GridStyles.GridCustom1.StateNormal.DataCell.Back.Color1 = System.Drawing.Color.White;
            this._Paleta.GridStyles.GridCustom1.StateNormal.DataCell.Back.Color2 = System.Drawing.Color.White;
            this._Paleta.GridStyles.GridCustom1.StateNormal.DataCell.Back.ColorStyle = ComponentFactory.Krypton.Toolkit.PaletteColorStyle.Solid;
            this._Paleta.GridStyles.GridCustom1.StateNormal.DataCell.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom)));
            this._Paleta.GridStyles.GridCustom1.StateNormal.HeaderColumn.Back.Color1 = System.Drawing.Color.White;
            this._Paleta.GridStyles.GridCustom1.StateNormal.HeaderColumn.Back.Color2 = System.Drawing.Color.White;
            this._Paleta.GridStyles.GridCustom1.StateNormal.HeaderColumn.Back.ColorStyle = ComponentFactory.Krypton.Toolkit.PaletteColorStyle.Solid;
            this._Paleta.GridStyles.GridCustom1.StateNormal.HeaderColumn.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom;
            this._Paleta.GridStyles.GridCustom1.StateNormal.HeaderRow.Back.Color1 = System.Drawing.Color.White;
            this._Paleta.GridStyles.GridCustom1.StateNormal.HeaderRow.Back.Color2 = System.Drawing.Color.White;
            this._Paleta.GridStyles.GridCustom1.StateNormal.HeaderRow.Back.ColorStyle = ComponentFactory.Krypton.Toolkit.PaletteColorStyle.Solid;
            this._Paleta.HeaderStyles.HeaderCustom1.StateCommon.Content.LongText.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this._Paleta.HeaderStyles.HeaderCustom1.StateCommon.Content.LongText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this._Paleta.HeaderStyles.HeaderCustom1.StateCommon.Content.LongText.TextV = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
            this._Paleta.HeaderStyles.HeaderCustom1.StateCommon.Content.ShortText.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Paleta.HeaderStyles.HeaderCustom1.StateCommon.Content.ShortText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this._Paleta.HeaderStyles.HeaderCustom1.StateCommon.Content.ShortText.TextV = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
            this._Paleta.HeaderStyles.HeaderCustom2.StateCommon.Back.Color1 = System.Drawing.Color.Transparent;
            this._Paleta.HeaderStyles.HeaderCustom2.StateCommon.Back.ColorStyle = ComponentFactory.Krypton.Toolkit.PaletteColorStyle.Solid;
            this._Paleta.HeaderStyles.HeaderCustom2.StateCommon.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom;
            this._Paleta.HeaderStyles.HeaderCustom2.StateCommon.Content.LongText.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Paleta.HeaderStyles.HeaderCustom2.StateCommon.Content.LongText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this._Paleta.HeaderStyles.HeaderCustom2.StateCommon.Content.ShortText.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // _KryptonManager
            // 
            this._KryptonManager.GlobalPalette = this._Paleta;
            this._KryptonManager.GlobalPaletteMode = ComponentFactory.Krypton.Toolkit.PaletteModeManager.Custom;
            // 
            // FContenedor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._PanelFondo);
            this.Controls.Add(this._BarraEstado);
            this.Name = "PGFContenedorServidor";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FContenedor_Load);
            this.Shown += new System.EventHandler(this.PGFContenedorServidor_Shown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FContenedor_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FContenedor_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this._TabServicios)).EndInit();
            this._TabServicios.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._PaginaInicio)).EndInit();
            this._BarraEstado.ResumeLayout(false);
            this._BarraEstado.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._PanelFondo)).EndInit();
            this._PanelFondo.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Holds the control page, the debug page and one page per service that has a window; the
        /// designer's start page is removed in the Shown handler.
        /// </summary>
        private KryptonNavigator _TabServicios;
        private KryptonPage _PaginaInicio;
        private StatusStrip _BarraEstado;
        private ToolStripStatusLabel _TSAccion;
        private KryptonPanel _PanelFondo;
        public KryptonManager _KryptonManager;
        public KryptonPalette _Paleta;
        private ToolStripStatusLabel _LConexion;

        #endregion Diseñador de Windows Forms

    }
}
