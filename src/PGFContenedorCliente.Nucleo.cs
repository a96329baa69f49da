using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PelveBex.Clases.Areas.PGBuscador;
using PelveBex.Clases.Areas.PGSesion;

namespace PelveBex
{
    /// <summary>
    /// Ventana principal de la aplicación cliente: arranque (BD, licencia, configuración, módulos,
    /// inicio de sesión), pestañas con las ventanas abiertas, barra de herramientas, barra de estado
    /// y enlace con el servidor.
    /// </summary>
    public partial class PGFContenedorCliente
    {
        #region Tipos anidados

        /// <summary>
        /// Registro de la ventana de una clase de entidad: qué ventana la edita, con qué buscador
        /// se busca, sus imágenes y el apartado al que pertenece.
        /// </summary>
        public class InfoVentanaCliente
        {
            /// <summary>
            /// Clase de la entidad (descendiente de PGEntidad).
            /// </summary>
            public Type ClaseEntidad { get; set; }

            /// <summary>
            /// Clase de la ventana (descendiente de PGVentanaEntidad) que edita la entidad.
            /// </summary>
            public Type ClaseVentana { get; set; }

            public PGConfigBuscador ConfigBuscador { get; set; }
            public Image Imagen { get; set; }
            public Image ImagenBuscador { get; set; }
            public PGApartado Apartado { get; set; }

            public int IDApartado
            {
                get { return Apartado == null ? 0 : Apartado.ID; }
            }
        }

        public enum TModoLabelConexionServidor { Contectando, Conectado, No_Conectado }

        private delegate void Delegate_ClienteEventosTCP_EstadoConexionModificado(PGClienteEventosTCP.TEstadoConexion estado);
        private delegate void Delegate_EventoRecibido(PGEvento evento);

        #endregion

        #region Campos

        /// <summary>
        /// Ventana principal de la aplicación (la única instancia).
        /// </summary>
        internal static PGFContenedorCliente _VentanaPrincipal;

        /// <summary>
        /// Ventana principal vista como contenedor de clientes.
        /// </summary>
        public static PGIContenedorCliente IContenedorCliente
        {
            get { return _VentanaPrincipal; }
        }

        PGSesion _Sesion;
        PGLicencia _Licencia;
        PGConfiguracionNucleo _ConfiguracionNucleo;

        /// <summary>
        /// Clases de módulo encontradas en la carpeta del programa.
        /// </summary>
        List<Type> _ClasesModulo = new List<Type>();

        /// <summary>
        /// Ventanas de entidad registradas por los módulos de la sesión.
        /// </summary>
        List<InfoVentanaCliente> _InfoVentanas = new List<InfoVentanaCliente>();

        /// <summary>
        /// Todos los apartados de los módulos licenciados (se notifican al servidor).
        /// </summary>
        List<PGApartado> _ApartadosLicenciados = new List<PGApartado>();

        Dictionary<PGVentanaCliente, PGApartado> _ApartadosVentanas = new Dictionary<PGVentanaCliente, PGApartado>();

        PGVentanaMenuInicioCliente _VentanaInicio;

        // Diálogo modal reutilizado por AbrirEntidadModalStatic.
        Type _ClaseEntidad;
        PGDialogoModal _DialogoModal;

        // Enlace con el servidor.
        PGClienteEventosTCP _ClienteEventosTCP;
        string _CadenaConexionRecibidaDeServidor;
        Dictionary<PGIReceptorEventos, List<Type>> _ListaRecepcionEventosPorReceptor = new Dictionary<PGIReceptorEventos, List<Type>>();
        DateTime? _UltimaFechaRecepcionEvento;
        bool _ConectandoConServidor;
        bool? _ConectadoConServidor = false;
        bool _ModoSilenciosoNotificacionConexionServidor;
        bool ComprobandoRecepcionEventos;
        TModoLabelConexionServidor _ModoLabelConexionServidor = TModoLabelConexionServidor.No_Conectado;

        #endregion

        #region Constructor

        public PGFContenedorCliente()
        {
            _VentanaPrincipal = this;
            Application.ThreadException += (s, e) => TratarExcepcionGenerica(e.Exception);
            InitializeComponent();
            _TSAccion.Text = Properties.Resources.PGFContenedorCliente_Preparado;
        }

        #endregion

        #region Arranque

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!Iniciar())
            {
                PGVentana.ForzarCierre = true;
                Close();
            }
        }

        /// <summary>
        /// Conecta con la BD, lee la licencia y la configuración, carga los módulos, pide el inicio
        /// de sesión y abre la página de inicio. Devuelve falso si el programa debe terminar.
        /// </summary>
        private bool Iniciar()
        {
            if (!ConectarConBD(true)) return false;

            string error;
            _Licencia = LeerLicencia(out error, false, false);
            if (error != "") PGMessageBox.Avisar("Error validando la licencia debido a:\n" + error);

            try
            {
                _ConfiguracionNucleo = PGConfiguracionNucleo.DeBD();
            }
            catch (Exception ex)
            {
                PGLog.LogError("Error leyendo la configuración del núcleo", ex);
                _ConfiguracionNucleo = new PGConfiguracionNucleo();
                _ConfiguracionNucleo.DireccionServidor = new PGDireccionTCP("127.0.0.1", _ConfiguracionNucleo.DireccionServidor.Puerto);
            }

            _ClasesModulo = LeerClasesModulo(AppDomain.CurrentDomain.BaseDirectory);

            List<PGModulo> modulos = CrearModulos();
            PGSesion sesion = PedirInicioSesion(PGDialogoLogin.TipoModo.Inicio_Sesion, null, modulos);
            if (sesion == null) return false;
            EstablecerSesion(sesion, modulos);

            _VentanaInicio = new PGVentanaMenuInicioCliente();
            _VentanaInicio.ApartadoActivado += AbrirApartado;
            InsertarVentanaEnTab(_VentanaInicio);

            IniciarClienteEventosTCP();
            _Timer_Timer_ComprobacionServidor.Interval = Math.Max(1, _ConfiguracionNucleo.TSegundosComprobacionConexion) * 1000;
            _Timer_Timer_ComprobacionServidor.Start();
            return true;
        }

        /// <summary>
        /// Comprueba que se puede abrir la conexión con la BD. Si falla, lo anota en el log y, si
        /// informarError es verdadero, lo muestra. Devuelve si ha podido conectar.
        /// </summary>
        public static bool ConectarConBD(bool informarError)
        {
            try
            {
                using (BD.BDDataContext bd = new BD.BDDataContext())
                {
                    bd.Connection.Open();
                    bd.Connection.Close();
                }
                return true;
            }
            catch (Exception ex)
            {
                PGLog.LogError("No se ha podido conectar con la base de datos", ex);
                if (informarError) PGMessageBox.Error("No se ha podido conectar con la base de datos:\n" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Lee la licencia de la BD (PGLicencia.DeBD). Ante cualquier fallo devuelve el motivo en
        /// error y una licencia que no licencia nada.
        /// </summary>
        public static PGLicencia LeerLicencia(out string error, bool comprobarLlaveUSB, bool esServidor)
        {
            error = "";
            try
            {
                PGLicencia licencia = PGLicencia.DeBD(comprobarLlaveUSB, esServidor);
                if (licencia != null) return licencia;
                error = "No se ha podido leer la licencia.";
            }
            catch (Exception ex)
            {
                PGLog.LogError("Error leyendo la licencia", ex);
                error = ex.Message;
            }
            return new PGLicencia { Licencia2019 = true };  // licencia 2019 sin módulos ni límites: todo a 0
        }

        /// <summary>
        /// Muestra la ventana de error para una excepción no controlada. Su botón de enviar manda el
        /// informe (excepción, nota del usuario, captura de pantalla y log) con PGNotificador, y
        /// vuelve a activarse al terminar el envío. Si el usuario elige salir, se cierra la
        /// aplicación sin preguntar.
        /// </summary>
        public static void TratarExcepcionGenerica(Exception ex)
        {
            PGLog.LogError("Excepción no controlada", ex);
            Bitmap captura = null;
            try
            {
                Rectangle pantalla = Screen.PrimaryScreen.Bounds;
                captura = new Bitmap(pantalla.Width, pantalla.Height);
                using (Graphics g = Graphics.FromImage(captura))
                    g.CopyFromScreen(pantalla.Location, Point.Empty, pantalla.Size);
            }
            catch (Exception exCaptura)
            {
                PGLog.LogError("No se ha podido capturar la pantalla", exCaptura);
                captura = null;
            }
            using (PGVentanaError ventana = new PGVentanaError())
            {
                ventana.EnviarInforme += (sender, excepcion, textoDeUsuario) =>
                {
                    PGNotificador notificador = new PGNotificador();
                    notificador.Tipo = PGNotificador.TipoNotificacion.Error;
                    notificador.Excepcion = excepcion;
                    notificador.ObservacionesUsuario = textoDeUsuario;
                    notificador.Imagen = captura;
                    if (_VentanaPrincipal != null && _VentanaPrincipal._Sesion != null)
                        notificador.Responsable = _VentanaPrincipal._Sesion.Nombre + " (" + _VentanaPrincipal._Sesion.Login + ")";
                    notificador.EnvioNotificacionFinalizado += (n, error, excepcionEnvio, objetoUsuario) =>
                    {
                        PGVentanaError ventanaError = objetoUsuario as PGVentanaError;
                        if (ventanaError != null && !ventanaError.IsDisposed)
                            ventanaError.BotonEnviarActivo = true;
                        if (error)
                        {
                            PGLog.LogError("Error enviando el informe de error", excepcionEnvio);
                            PGMessageBox.Error(Properties.Resources.FContenedorCliente_ErrorEnvioInforme + "\n" + excepcionEnvio.Message);
                        }
                        else PGLog.LogInfo("Informe de error enviado");
                    };
                    notificador.NotificarPorEmail(ventana, true);
                };
                if (!ventana.Mostrar(ex))
                {
                    PGVentana.ForzarCierre = true;
                    Application.Exit();
                }
            }
        }

        /// <summary>
        /// Al cerrarse la ventana principal termina el enlace con el servidor y para sus timers,
        /// como hace el servidor al cerrarse.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            _Timer_Timer_ComprobacionServidor.Stop();
            if (_ClienteEventosTCP != null)
                FinalizarClienteEventosTCP();
            base.OnFormClosed(e);
        }

        #endregion

        #region Módulos y sesión

        /// <summary>
        /// Clases de módulo (subclases de PGModulo) de los ensamblados Modulo_*.dll de la carpeta.
        /// Sus clases serializables se añaden a la tabla de tipos, para recibir sus eventos.
        /// </summary>
        internal static List<Type> LeerClasesModulo(string carpeta)
        {
            List<Type> clases = new List<Type>();
            foreach (string fichero in Directory.GetFiles(carpeta, "Modulo_*.dll"))
            {
                PGObjetoSerializableXML.AñadirTablaDeTipos(PGEnsamblado.LeerSubClasesFichero(fichero, typeof(PGObjetoSerializableXML)));
                clases.AddRange(PGEnsamblado.LeerSubClasesFichero(fichero, typeof(PGModulo)).Values);
            }
            return clases;
        }

        private List<PGModulo> CrearModulos()
        {
            List<PGModulo> modulos = new List<PGModulo>();
            foreach (Type clase in _ClasesModulo)
            {
                try
                {
                    modulos.Add((PGModulo)Activator.CreateInstance(clase));
                }
                catch (Exception ex)
                {
                    PGLog.LogError("Error creando el módulo " + clase.FullName, ex);
                }
            }
            return modulos;
        }

        /// <summary>
        /// Une los módulos encontrados con los módulos licenciados que la sesión ha leído de la BD
        /// (InfoSecciones) y rellena las listas de la sesión: secciones, módulos, apartados visibles,
        /// permisos, acciones, informes y apartados auditables. Los módulos sin fila licenciada no
        /// llegan a la sesión. Devuelve todos los apartados de los módulos licenciados.
        /// </summary>
        public static List<PGApartado> RellenarSesion(PGSesion sesion, IEnumerable<PGModulo> modulos)
        {
            List<PGApartado> licenciados = new List<PGApartado>();
            foreach (InfoSeccion infoSeccion in sesion.InfoSecciones)
            {
                foreach (InfoModulo infoModulo in infoSeccion.Modulos)
                {
                    PGModulo modulo = modulos.FirstOrDefault(m => m.ID == infoModulo.ID);
                    if (modulo == null) continue;

                    modulo.IDSeccion = infoSeccion.ID;
                    if (string.IsNullOrEmpty(modulo.Nombre)) modulo.Nombre = infoModulo.Nombre;
                    licenciados.AddRange(modulo.Apartados);
                    foreach (PGApartado apartado in modulo.Apartados)
                    {
                        sesion._PermisoApartado[apartado] = new PGPermisoApartado() { Modificar = infoModulo.Apartados.Exists(a => a.ID == apartado.ID) };
                    }
                    modulo.Apartados = modulo.Apartados.Where(a => sesion._PermisoApartado[a].Modificar).ToList();

                    sesion._Modulos.Add(modulo);
                    sesion._Apartados.AddRange(modulo.Apartados);
                    sesion._ApartadosAuditables.AddRange(modulo.Apartados.Where(a => a.Auditable).Select(a => a.ID));
                    sesion._AccionesApartado[modulo] = modulo.Acciones.Where(a => modulo.Apartados.Exists(ap => ap.ID == a.IDApartado)).ToList();
                    sesion._Informes.AddRange(infoModulo.Informes.Select(i => i.ID));
                }
                if (sesion._Modulos.Exists(m => m.IDSeccion == infoSeccion.ID))
                {
                    sesion._Secciones.Add(new PGSeccion() { ID = infoSeccion.ID, Nombre = infoSeccion.Nombre, Posicion = sesion._Secciones.Count });
                }
            }
            return licenciados;
        }

        /// <summary>
        /// Hace activa la sesión: rellena sus listas y registra las ventanas de sus módulos.
        /// </summary>
        private void EstablecerSesion(PGSesion sesion, List<PGModulo> modulos)
        {
            sesion._LimiteLectoresHuellaPresencia = _Licencia.LimiteLectoresHuellaPresencia;
            _ApartadosLicenciados = RellenarSesion(sesion, modulos);
            _InfoVentanas = sesion.Modulos.SelectMany(m => m.Ventanas).ToList();
            _Sesion = sesion;
            _RibbonBotonMigraciones.Visible = sesion.TienePermisoEspecialMigraciones;
            Text = "PelveBex - " + sesion.Nombre;
        }

        /// <summary>
        /// Muestra el diálogo de inicio de sesión (o de sesión bloqueada) hasta que el usuario se
        /// identifica. Devuelve null si el usuario cierra el diálogo.
        /// </summary>
        private PGSesion PedirInicioSesion(PGDialogoLogin.TipoModo modo, string login, List<PGModulo> modulos)
        {
            using (PGDialogoLogin dialogo = new PGDialogoLogin())
            {
                if (login != null) dialogo.Login = login;
                dialogo.Modo = modo;
                dialogo.IdentificacionesUsuario = modulos.Select(m => m.IdentificacionUsuario).Where(i => i != null).ToList();
                while (true)
                {
                    dialogo.IDUsuario = null;
                    dialogo.Password = "";
                    if (dialogo.ShowDialog() != DialogResult.OK) return null;

                    PGSesion sesion = dialogo.IDUsuario.HasValue
                        ? PGSesion.IniciarSesion(dialogo.IDUsuario.Value, _Licencia)
                        : PGSesion.IniciarSesion(dialogo.Login, dialogo.Password, _Licencia);
                    if (sesion != null) return sesion;
                    dialogo.TextoError = "Usuario o contraseña incorrectos.";
                }
            }
        }

        /// <summary>
        /// Bloquea la sesión hasta que el usuario vuelve a identificarse. Si se identifica otro
        /// usuario, la sesión pasa a ser la suya y se avisa a las ventanas abiertas.
        /// </summary>
        public void BloquearSesion()
        {
            List<PGModulo> modulos = CrearModulos();
            PGSesion sesion;
            while ((sesion = PedirInicioSesion(PGDialogoLogin.TipoModo.Sesion_Bloqueda, _Sesion.Login, modulos)) == null) { }
            if (sesion.IDUsuario == _Sesion.IDUsuario) return;

            int idAnterior = _Sesion.IDUsuario;
            EstablecerSesion(sesion, modulos);
            foreach (PGVentanaCliente ventana in VentanasAbiertas) ventana.OnSesionCambiada(idAnterior, sesion.IDUsuario);
            _VentanaInicio.Actualizar();
            NotificarEstadoApartadosServidor(true);
        }

        private void ActualizarInformesSesion(PGSesion sesion)
        {
            PGSesion nueva = PGSesion.IniciarSesion(sesion.IDUsuario, _Licencia);
            if (nueva == null) return;
            sesion.InfoSecciones = nueva.InfoSecciones;
            sesion._Informes = nueva.InfoSecciones.SelectMany(s => s.Modulos).SelectMany(m => m.Informes).Select(i => i.ID).ToList();
        }

        PGSesion PGIContenedorCliente.Sesion
        {
            get { return _Sesion; }
        }

        #endregion

        #region Registro de ventanas

        /// <summary>
        /// Registro de la ventana de la clase de entidad indicada (o de una de sus clases base).
        /// </summary>
        public InfoVentanaCliente InfoVentanaDeClaseEntidad(Type claseEntidad)
        {
            InfoVentanaCliente info = _InfoVentanas.FirstOrDefault(i => i.ClaseEntidad == claseEntidad)
                ?? _InfoVentanas.FirstOrDefault(i => claseEntidad.IsSubclassOf(i.ClaseEntidad));
            if (info == null) throw new Exception("No hay ninguna ventana registrada para la entidad '" + claseEntidad.Name + "'");
            return info;
        }

        /// <summary>
        /// Registro de la ventana de la clase de entidad con ese nombre (corto o completo).
        /// </summary>
        public InfoVentanaCliente InfoVentanaDeClaseEntidad(string nombreClaseEntidad)
        {
            InfoVentanaCliente info = _InfoVentanas.FirstOrDefault(i => i.ClaseEntidad.Name == nombreClaseEntidad || i.ClaseEntidad.FullName == nombreClaseEntidad);
            if (info == null) throw new Exception("No hay ninguna ventana registrada para la entidad '" + nombreClaseEntidad + "'");
            return info;
        }

        /// <summary>
        /// Clase de la ventana que edita la clase de entidad indicada.
        /// </summary>
        public Type ClaseVentanaDeClaseEntidad(Type claseEntidad)
        {
            return InfoVentanaDeClaseEntidad(claseEntidad).ClaseVentana;
        }

        /// <summary>
        /// Ventanas abiertas en las pestañas, en orden.
        /// </summary>
        public IEnumerable<PGVentanaCliente> VentanasAbiertas
        {
            get { return _Tabs.TabPages.Cast<TabPage>().Select(p => p.Tag as PGVentanaCliente).Where(v => v != null).ToList(); }
        }

        /// <summary>
        /// Ventana de la pestaña seleccionada.
        /// </summary>
        public PGVentanaCliente VentanaActiva
        {
            get { return _Tabs.SelectedTab == null ? null : _Tabs.SelectedTab.Tag as PGVentanaCliente; }
            set
            {
                TabPage pagina = _Tabs.TabPages.Cast<TabPage>().FirstOrDefault(p => p.Tag == value);
                if (pagina != null) _Tabs.SelectedTab = pagina;
                ActualizarBarraHerramientas();
            }
        }

        /// <summary>
        /// Buscador abierto de las entidades que edita la clase de ventana indicada.
        /// </summary>
        internal PGVentanaBuscadorEntidad VentanaBuscadorAbiertoDeTipo(Type claseVentana)
        {
            return VentanasAbiertas.OfType<PGVentanaBuscadorEntidad>().FirstOrDefault(b => _InfoVentanas.Exists(i => i.ClaseVentana == claseVentana && i.ClaseEntidad == b.ClaseEntidad));
        }

        /// <summary>
        /// Ventana abierta de esa clase con la entidad de ese ID.
        /// </summary>
        public PGVentanaEntidad VentanaEntidadAbiertaConID(Type claseVentana, int? id)
        {
            return VentanasAbiertas.OfType<PGVentanaEntidad>().FirstOrDefault(v => v.GetType() == claseVentana && v.ID == id);
        }

        /// <summary>
        /// Apartado al que pertenece la ventana; null si la ventana no tiene apartado.
        /// </summary>
        public PGApartado ApartadoDeVentana(PGVentanaCliente ventana)
        {
            if (ventana == null || !ventana.TieneApartado) return null;
            PGApartado apartado;
            if (_ApartadosVentanas.TryGetValue(ventana, out apartado) && apartado != null) return apartado;

            InfoVentanaCliente info = null;
            if (ventana is PGVentanaBuscadorEntidad)
                info = _InfoVentanas.FirstOrDefault(i => i.ClaseEntidad == (ventana as PGVentanaBuscadorEntidad).ClaseEntidad);
            else
                info = _InfoVentanas.FirstOrDefault(i => i.ClaseVentana == ventana.GetType());
            return info == null ? null : info.Apartado;
        }

        /// <summary>
        /// Imagen registrada para la entidad de la ventana, o la del apartado; null si no hay.
        /// </summary>
        public Image ImagenPorDefectoDeVentanaCliente(PGVentanaEntidad ventana)
        {
            InfoVentanaCliente info = _InfoVentanas.FirstOrDefault(i => i.ClaseVentana == ventana.GetType());
            if (info != null && info.Imagen != null) return info.Imagen;
            PGApartado apartado = ApartadoDeVentana(ventana);
            return apartado == null ? null : apartado.Imagen;
        }

        /// <summary>
        /// Abre la ventana en una pestaña nueva y la selecciona.
        /// </summary>
        public void InsertarVentanaEnTab(PGVentanaCliente ventana, PGApartado apartado = null)
        {
            TabPage pagina = new TabPage(ventana.Text);
            pagina.Tag = ventana;
            ventana.TopLevel = false;
            ventana.FormBorderStyle = FormBorderStyle.None;
            ventana.Dock = DockStyle.Fill;
            pagina.Controls.Add(ventana);
            _ApartadosVentanas[ventana] = apartado;

            ventana.TextChanged += (s, e) => pagina.Text = ventana.Text;
            ventana.FormClosed += (s, e) => QuitarVentana(ventana, pagina);
            ventana.Disposed += (s, e) => QuitarVentana(ventana, pagina);

            _Tabs.TabPages.Add(pagina);
            ventana.Show();
            VentanaActiva = ventana;
            if (_ClienteEventosTCP != null) NotificarEstadoApartadosServidor(false);
        }

        private void QuitarVentana(PGVentanaCliente ventana, TabPage pagina)
        {
            if (!_Tabs.TabPages.Contains(pagina)) return;
            _Tabs.TabPages.Remove(pagina);
            _ApartadosVentanas.Remove(ventana);
            if (ventana is PGIReceptorEventos) _ListaRecepcionEventosPorReceptor.Remove(ventana as PGIReceptorEventos);
            ActualizarBarraHerramientas();
            if (_ClienteEventosTCP != null) NotificarEstadoApartadosServidor(false);
        }

        /// <summary>
        /// Abre la ventana del apartado activado en la página de inicio: su ventana propia o, si no
        /// tiene, el buscador de la entidad registrada con él.
        /// </summary>
        private void AbrirApartado(PGApartado apartado)
        {
            try
            {
                if (apartado.ClaseVentana != null)
                {
                    PGVentanaCliente abierta = VentanasAbiertas.FirstOrDefault(v => v.GetType() == apartado.ClaseVentana);
                    if (abierta != null && !(abierta is PGIFormulario && (abierta as PGIFormulario).PermitirMultiplesInstancias))
                        VentanaActiva = abierta;
                    else
                        InsertarVentanaEnTab((PGVentanaCliente)Activator.CreateInstance(apartado.ClaseVentana), apartado);
                    return;
                }
                InfoVentanaCliente info = _InfoVentanas.FirstOrDefault(i => i.IDApartado == apartado.ID);
                if (info != null) ((PGIContenedorCliente)this).AbrirBuscadorEntidad(info.ClaseEntidad);
            }
            catch (Exception ex)
            {
                TratarExcepcionGenerica(ex);
            }
        }

        void PGIContenedorCliente.AbrirVentanaEntidad(Type claseEntidad, int? id)
        {
            Type claseVentana = ClaseVentanaDeClaseEntidad(claseEntidad);
            PGVentanaEntidad ventana = id == null ? null : VentanaEntidadAbiertaConID(claseVentana, id);
            if (ventana == null)
            {
                ventana = (PGVentanaEntidad)Activator.CreateInstance(claseVentana);
                ventana.Cargar(id);
                if (ventana.Imagen == null) ventana.Imagen = ImagenPorDefectoDeVentanaCliente(ventana);
                InsertarVentanaEnTab(ventana);
            }
            VentanaActiva = ventana;
        }

        #endregion

        #region Barra de herramientas

        /// <summary>
        /// Indica si el botón eliminar de la barra de herramientas está activo.
        /// </summary>
        public bool BotonEliminarActivo
        {
            get { return _BEliminar.Enabled; }
        }

        /// <summary>
        /// Activa los botones según la ventana activa (PGIFormulario.Boton*Activo).
        /// </summary>
        public void ActualizarBarraHerramientas()
        {
            PGIFormulario formulario = VentanaActiva as PGIFormulario;
            _BNuevo.Enabled = formulario != null && formulario.BotonNuevoActivo;
            _BBuscar.Enabled = formulario != null && formulario.BotonBuscarActivo;
            _BGuardar.Enabled = formulario != null && formulario.BotonGuardarActivo;
            _BEliminar.Enabled = formulario != null && formulario.BotonEliminarActivo;
            _BActualizar.Enabled = formulario != null && formulario.BotonActualizarActivo;
            _BDeshacer.Enabled = formulario != null && formulario.BotonDeshacerActivo;
            _BImprimir.Enabled = formulario != null && formulario.BotonImprimirActivo;
            _BCerrarVentana.Enabled = VentanaActiva != null && VentanaActiva != _VentanaInicio;
        }

        /// <summary>
        /// Pasa la pulsación de un botón a la ventana activa y actualiza la barra.
        /// </summary>
        private void _BarraHerramientas_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                PGIFormulario formulario = VentanaActiva as PGIFormulario;
                if (e.ClickedItem == _BInicio) VentanaActiva = _VentanaInicio;
                else if (e.ClickedItem == _BCerrarVentana) VentanaActiva.Close();
                else if (e.ClickedItem == _BBloquearSesion) BloquearSesion();
                else if (formulario == null) return;
                else if (e.ClickedItem == _BNuevo) formulario.OnBotonNuevo();
                else if (e.ClickedItem == _BBuscar) formulario.OnBotonBuscar();
                else if (e.ClickedItem == _BGuardar) formulario.OnBotonGuardar();
                else if (e.ClickedItem == _BEliminar) formulario.OnBotonEliminar();
                else if (e.ClickedItem == _BActualizar) formulario.OnBotonActualizar();
                else if (e.ClickedItem == _BDeshacer) formulario.OnBotonDeshacer();
                else if (e.ClickedItem == _BImprimir) formulario.OnBotonImprimir();
            }
            catch (Exception ex)
            {
                TratarExcepcionGenerica(ex);
            }
            ActualizarBarraHerramientas();
        }

        #endregion

        #region Conexión con el servidor

        private TModoLabelConexionServidor ModoLabelConexionServidor
        {
            get { return _ModoLabelConexionServidor; }
            set
            {
                _ModoLabelConexionServidor = value;
                _ConectandoConServidor = value == TModoLabelConexionServidor.Contectando;
                if (value == TModoLabelConexionServidor.Contectando)
                {
                    ActualizarLabelConexionServidor();
                    return;
                }
                _ConectadoConServidor = value == TModoLabelConexionServidor.Conectado;
                _TSConexionServidor.Text = (value == TModoLabelConexionServidor.Conectado ? "Conectado con el servidor " : "Sin conexión con el servidor ")
                    + _ConfiguracionNucleo.DireccionServidor.ToString();
                _TSConexionServidor.Image = PGUtilidades.GenerarBitmapDeImagen(value == TModoLabelConexionServidor.Conectado ? Properties.Resources.Aceptar : Properties.Resources.Error, new Size(16, 16));
            }
        }

        private void notificador_EnvioNotificacionFinalizado(PGNotificador sender, bool error, Exception excepcion, object objetoUsuario)
        {
            if (error) PGLog.LogError("Error enviando la notificación por correo", excepcion);
        }

        #endregion
    }
}
