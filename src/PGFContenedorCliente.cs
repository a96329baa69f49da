using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PelveBex;
using ComponentFactory.Krypton.Toolkit;
using ComponentFactory.Krypton.Ribbon;
using PelveBex.Clases.Areas.PGSesion;
using PelveBex.Clases.Areas.PGBuscador;
using PelveBex.Properties;
using System.Drawing;
using System.Drawing.Imaging;
using ComponentFactory.Krypton.Navigator;

namespace PelveBex
{
    /// <summary>
    /// Esta clase sirve de plantilla para la creación de ventanas de la app cliente.
    /// </summary>
    public partial class PGFContenedorCliente : ComponentFactory.Krypton.Toolkit.KryptonForm, PGIContenedorCliente
    {

        #region Métodos de la Interfaz PGIContenedorCliente
        void PGIContenedorCliente.CerrarVentanaEntidad(Type claseEntidad, int? id)
        {
            Type claseVentana = ClaseVentanaDeClaseEntidad(claseEntidad);

            PGVentanaEntidad ventana = VentanaEntidadAbiertaConID(claseVentana, id);
            if (ventana != null) ventana.Close();

        }
        /// <summary>
        /// An already open search window of this type is reused and brought to the front, so only
        /// one exists for each type.
        /// </summary>
        void PGIContenedorCliente.AbrirBuscadorEntidad(Type claseEntidad)
        {
            ((PGIContenedorCliente)this).ComenzarProgresoAccion(Properties.Resources.FContenedorCliente_AbriendoBuscador + " ..");

            Type claseVentana = ClaseVentanaDeClaseEntidad(claseEntidad);

            // Vemos si está ya abierto el buscador.
            PGVentanaBuscadorEntidad ventana = VentanaBuscadorAbiertoDeTipo(claseVentana);
            // Si no está abierto, lo creamos.
            if (ventana == null)
            {
                //Creamos la ventana.
                ventana = new PGVentanaBuscadorEntidad(this.InfoVentanaDeClaseEntidad(claseEntidad).ConfigBuscador, claseEntidad);
                
                // Insertamos la ventana en los contenedores.
                int inicio = Environment.TickCount;
                InsertarVentanaEnTab(ventana);
                int fin = Environment.TickCount;
            }
            
            this.VentanaActiva = ventana;

            ((PGIContenedorCliente)this).FinalizarProgresoAccion();

        }

        void PGIContenedorCliente.ActualizarBarraHerramientas()
        {
            ActualizarBarraHerramientas();
        }

        void PGIContenedorCliente.OnEntidadEliminada(Type claseEntidad, int id)
        {
            Type claseVentana = ClaseVentanaDeClaseEntidad(claseEntidad);

            // Vemos si está ya abierto el buscador.
            PGVentanaBuscadorEntidad ventana = VentanaBuscadorAbiertoDeTipo(claseVentana);
            // If no search window for this type is open, nothing is removed.
            if (ventana == null) return;

            ventana.EliminarResultado(id);
        }

        /// <summary>
        /// Sets the range to 0–100, so callers pass percentages to ActualizarProgresoAccion.
        /// </summary>
        void PGIContenedorCliente.ComenzarProgresoAccion(string accion)
        {
            this.UseWaitCursor = true;
            Cursor.Current = Cursors.WaitCursor;
            _TSAccion.Text = accion;
            _BarraProgreso.ValorMaximo = 100;
            _BarraProgreso.ValorMinimo = 0;
            // The UI is pumped so the wait cursor and text show before the caller blocks.
            System.Windows.Forms.Application.DoEvents();
        }

        void PGIContenedorCliente.ActualizarProgresoAccion(int porcentaje)
        {
            _BarraProgreso.Modo = PGControlProgreso.ModoProgreso.Progreso;
            _BarraProgreso.ValorActual = porcentaje;
            _TSBarraProgreso.Visible = true;
            Cursor.Current = Cursors.WaitCursor;
            this.UseWaitCursor = true;
            System.Windows.Forms.Application.DoEvents();
        }
        void PGIContenedorCliente.ActualizarProgresoAccion(int porcentaje, string accion)
        {
            _BarraProgreso.Modo = PGControlProgreso.ModoProgreso.Progreso;
            _BarraProgreso.ValorActual = porcentaje;
            _TSBarraProgreso.Visible = true;
            _TSAccion.Text = accion;
            Cursor.Current = Cursors.WaitCursor;
            this.UseWaitCursor = true;
            System.Windows.Forms.Application.DoEvents();
        }

        void PGIContenedorCliente.FinalizarProgresoAccion()
        {
            _TSAccion.Text = PelveBex.Properties.Resources.PGFContenedorCliente_Preparado;
            this.UseWaitCursor = false;
            Cursor.Current = Cursors.Default;
            this.UseWaitCursor = false;
            _TSBarraProgreso.Visible = false;
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// Any lookup failure is rethrown as a general exception that names the entity type, and
        /// the inner exception is dropped.
        /// </summary>
        Type PGIContenedorCliente.ClaseDeEntidad(string tipoEntidad)
        {
            try
            {
                InfoVentanaCliente info = this.InfoVentanaDeClaseEntidad(tipoEntidad);
                return info.ClaseEntidad;
            }
            catch (Exception ex)
            {
                throw new Exception("No se ha podido resolver el tipo para la entidad: '" + tipoEntidad + "'" );
            }
            
        }

        int? PGIContenedorCliente.AbrirEntidadModal(Type claseEntidad, int? id)
        {
            // Each modal call makes a throwaway window and disposes it once the dialog returns.
            PGVentanaEntidad ventana = (PGVentanaEntidad)Activator.CreateInstance(ClaseVentanaDeClaseEntidad(claseEntidad));
            int? res = ventana.AbrirEntidadModal(id);
            ventana.Dispose();

            // A full collection is forced after every modal window is disposed.
            GC.Collect();

            return res;
        }

        int? PGIContenedorCliente.CrearEntidadModal(Type claseEntidad)
        {
            PGVentanaEntidad ventana = (PGVentanaEntidad)Activator.CreateInstance(ClaseVentanaDeClaseEntidad(claseEntidad));
            int? res = ventana.CrearEntidadModal();
            ventana.Dispose();

            GC.Collect();

            return res;
        }

        int? PGIContenedorCliente.AbrirEntidadModal(Type claseEntidad, int? id, BD.BDDataContext bd)
        {
            // The window's own data context is disposed and replaced by the caller's context.
            // UsaDCExterno marks that the caller owns it.
            PGVentanaEntidad ventana = (PGVentanaEntidad)Activator.CreateInstance(ClaseVentanaDeClaseEntidad(claseEntidad));
            (ventana.Entidad as PGEntidadBD).DC.Dispose();
            (ventana.Entidad as PGEntidadBD).DC = bd;
            (ventana.Entidad as PGEntidadBD).UsaDCExterno = true;
            int? res = ventana.AbrirEntidadModal(id);
            ventana.Dispose();

            GC.Collect();

            return res;
        }

        int? PGIContenedorCliente.AbrirEntidadModalStatic(Type claseEntidad, int? id)
        {
            PGVentanaEntidad ventana = null;
            // One cached modal dialog is kept for each entity class. A new class disposes the
            // previous dialog and its control before building a new one.
            if (_ClaseEntidad == null || _ClaseEntidad != claseEntidad)
            {
                // Liberamos la ventana anterior.
                if (_DialogoModal != null)
                {
                    _DialogoModal.Control.Dispose();
                    _DialogoModal.Dispose();
                }

                _ClaseEntidad = claseEntidad;
                ventana = (PGVentanaEntidad)Activator.CreateInstance(ClaseVentanaDeClaseEntidad(claseEntidad));
                ventana.EsVentanaEstatica = true;
                _DialogoModal = ventana.AbrirVentanaModal(id);
            }
            else
            {
                // When the class is the same, the cached window is reused and only reloaded with
                // the new id.
                ventana = _DialogoModal.Control as PGVentanaEntidad;
                ventana.EsVentanaEstatica = true;
                ventana.Cargar(id);
            }

            _DialogoModal.ShowDialog(_VentanaPrincipal);
            // The id is returned only when the dialog closes with OK. Otherwise the result is
            // null.
            if (_DialogoModal.DialogResult != DialogResult.OK) return null;
            return ventana.ID;
        }

        int? PGIContenedorCliente.AbrirEntidadModalDesdeArbolZonas(Type claseEntidad, int? id, BD.BDDataContext bd, object listaConfiguracionRecursos)
        {
            // The window uses the caller's context, as in AbrirEntidadModal with a context, and
            // also gets flags for opening from the zone tree.
            PGVentanaEntidad ventana = (PGVentanaEntidad)Activator.CreateInstance(ClaseVentanaDeClaseEntidad(claseEntidad));
            (ventana.Entidad as PGEntidadBD).DC.Dispose();
            (ventana.Entidad as PGEntidadBD).DC = bd;
            (ventana.Entidad as PGEntidadBD).UsaDCExterno = true;
            (ventana.Entidad as PGEntidadBD).AbiertoDesdeArbolDeZonas = true;
            (ventana.Entidad as PGEntidadBD).ListaConfiguracionRecursos = listaConfiguracionRecursos;
            int? res = ventana.AbrirEntidadModal(id);
            ventana.Dispose();

            GC.Collect();
            return res;
        }

        int? PGIContenedorCliente.CrearEntidadModal(Type claseEntidad, BD.BDDataContext bd)
        {
            // The caller's context replaces the window's own one, so the created entity is tracked
            // in it.
            PGVentanaEntidad ventana = (PGVentanaEntidad)Activator.CreateInstance(ClaseVentanaDeClaseEntidad(claseEntidad));
            (ventana.Entidad as PGEntidadBD).DC.Dispose();
            (ventana.Entidad as PGEntidadBD).DC = bd;
            (ventana.Entidad as PGEntidadBD).UsaDCExterno = true;
            int? res = ventana.CrearEntidadModal();
            ventana.Dispose();

            GC.Collect();

            return res;
        }

        int? PGIContenedorCliente.BuscarElementoModal(PGConfigBuscador configuracion)
        {
            return PGBuscador.BuscarElementoModal(configuracion);
        }

        List<int> PGIContenedorCliente.BuscarElementosModal(PGConfigBuscador configuracion)
        {
            return PGBuscador.BuscarElementosModal(configuracion);
        }

        int? PGIContenedorCliente.BuscarEntidadModal(Type claseEntidad)
        {
            return PGBuscador.BuscarEntidadModal(claseEntidad);
        }

        List<int> PGIContenedorCliente.BuscarEntidadesModal(Type claseEntidad)
        {
            return PGBuscador.BuscarEntidadesModal(claseEntidad);
        }

        void PGIContenedorCliente.EnviarEventoAlServidor(PGEvento evento)
        {
            // Events are dropped without any error when the client is not connected.
            if (_ClienteEventosTCP.EstadoConexion == PGClienteEventosTCP.TEstadoConexion.Conectado)
            {
                _ClienteEventosTCP.EnviarEvento(evento);
            }
        }

        void PGIContenedorCliente.ActualizarInformesSesion()
        {
            ActualizarInformesSesion(_Sesion);
        }

        PGConfiguracionNucleo PGIContenedorCliente.ConfiguracionNucleo
        {
            get { return _ConfiguracionNucleo; }
        }

        #endregion

        /// <summary>
        /// The background is rescaled only when its size differs from the target. The overlay is
        /// drawn centered without scaling; for example, a 16x16 icon on a 32x32 background is drawn
        /// at (8,8). The background is always copied, so the caller's image is never drawn on.
        /// </summary>
        public Bitmap CrearIconoCompuesto(Bitmap imagenFondo, Bitmap bIcono, Size tamaño)
        {    
                //Imagen de fondo.
                Image imagen = new Bitmap(imagenFondo);
                if (tamaño != imagenFondo.Size)
                {
                    imagen = PGUtilidades.GenerarBitmapDeImagen(imagen, tamaño);
                }

                if (bIcono != null)
                {    
                    // Creamos la imagen compuesta.
                    Graphics gr = Graphics.FromImage(imagen);

                    // The resolutions are matched so DrawImageUnscaled draws the icon at its pixel
                    // size and not at a DPI-adjusted size.
                    bIcono.SetResolution(imagen.HorizontalResolution, imagen.VerticalResolution);
                    
                    // Pintamos el icono.
                    gr.DrawImageUnscaled(bIcono, new Point((tamaño.Width - bIcono.Width) / 2, (tamaño.Height - bIcono.Height) / 2));

                    gr.Dispose();
                }

                return imagen as Bitmap;

        }

        /// <summary>
        /// Each icon type maps to one overlay resource. Types not listed leave the overlay null.
        /// </summary>
        public Bitmap CrearIconoCompuesto(Image imagen, PGTipoIcono tipoIcono, Size tamaño)
        {
            Bitmap iconoImagen = null;
            if (tipoIcono == PGTipoIcono.Buscar) iconoImagen = PelveBex.Properties.Resources.MI_Buscar;
            if (tipoIcono == PGTipoIcono.Accion_Generica) iconoImagen = PelveBex.Properties.Resources.MI_AccionGenerica;
            if (tipoIcono == PGTipoIcono.Añadir) iconoImagen = PelveBex.Properties.Resources.MI_Añadir;
            if (tipoIcono == PGTipoIcono.Eliminar) iconoImagen = PelveBex.Properties.Resources.MI_Eliminar;
            if (tipoIcono == PGTipoIcono.Asignar) iconoImagen = PelveBex.Properties.Resources.MI_Asignar;
            if (tipoIcono == PGTipoIcono.Desasignar) iconoImagen = PelveBex.Properties.Resources.MI_Desasignar;
            if (tipoIcono == PGTipoIcono.Editar) iconoImagen = PelveBex.Properties.Resources.MI_Editar;
            if (tipoIcono == PGTipoIcono.Informe) iconoImagen = PelveBex.Properties.Resources.MI_Informe;
            if (tipoIcono == PGTipoIcono.Configurar) iconoImagen = PelveBex.Properties.Resources.MI_Configurar;
            if (tipoIcono == PGTipoIcono.Verificar) iconoImagen = PelveBex.Properties.Resources.MI_Verificar;
            if (tipoIcono == PGTipoIcono.Abrir) iconoImagen = PelveBex.Properties.Resources.MI_Abrir;
            if (tipoIcono == PGTipoIcono.Informar) iconoImagen = PelveBex.Properties.Resources.MI_Informar;
            if (tipoIcono == PGTipoIcono.Preguntar) iconoImagen = PelveBex.Properties.Resources.MI_Preguntar;
            if (tipoIcono == PGTipoIcono.Bloquear) iconoImagen = PelveBex.Properties.Resources.MI_Bloquear;
            if (tipoIcono == PGTipoIcono.Intercambiar) iconoImagen = PelveBex.Properties.Resources.MI_Intercambiar;
            if (tipoIcono == PGTipoIcono.Aviso) iconoImagen = PelveBex.Properties.Resources.Warning;


            // The overlay is rescaled to the full target size before it is centered.
            return CrearIconoCompuesto(imagen as Bitmap, PGUtilidades.GenerarBitmapDeImagen(iconoImagen, tamaño), tamaño);
        }

        // Crea un icono compuesto por una imagen de fondo y encima un pequeño icono que indica la acción a realizar.
        public Bitmap CrearIconoCompuesto(Type claseEntidad, PGTipoIcono tipoIcono, Size tamaño)
        {

            PGFContenedorCliente.InfoVentanaCliente infoVentana = this.InfoVentanaDeClaseEntidad(claseEntidad);
            return CrearIconoCompuesto(infoVentana.Imagen, tipoIcono, tamaño);

        }

        void PGIContenedorCliente.EnviarEmailNotificacion(string cabecera, string cuerpo)
        {
            try
            {
                PGNotificador notificador = new PGNotificador();
                notificador.Imagen = null;
                notificador.Tipo = PGNotificador.TipoNotificacion.Otros;
                notificador.Cabecera = cabecera;
                notificador.Cuerpo = cuerpo;
                BD.BDDataContext bd = new BD.BDDataContext();
                // The sender is the person whose worker is linked to the session user. If no such
                // person exists, the dereference throws and the error box is shown.
                BD.PAC_Persona persona = bd.PAC_Personas.Where(o => o.TRA_Trabajador != null && o.TRA_Trabajador.IDUsuario == this._Sesion.IDUsuario).FirstOrDefault();
                notificador.Responsable = persona.NombreCompleto;
                // An email is added in parentheses only when one is present.
                if (persona.Email != null) notificador.Responsable += " (" + persona.Email + ")";
                bd.Dispose();
                notificador.EnvioNotificacionFinalizado += new PGNotificador.Delegate_EnvioNotificacionFinalizado(notificador_EnvioNotificacionFinalizado);
                notificador.NotificarPorEmail(null, true);   // informe del usuario: se envía al momento
            }
            catch (Exception ex)
            {
                PGMessageBox.Error(Properties.Resources.FContenedorCliente_ErrorEnvioInforme + "\n" + ex.Message,
                    "Error Enviando Informe");
            }

        }

        #region Eventos TCP

        /// <summary>
        /// A new snapshot list is built on every read, so windows that open or close during
        /// dispatch do not change the list being iterated.
        /// </summary>
        private IEnumerable<PGIReceptorEventos> ReceptoresEventos
        {
            get
            {
                List<PGIReceptorEventos> res = new List<PGIReceptorEventos>();
                foreach (var item in this.VentanasAbiertas)
                {
                    if (item is PGIReceptorEventos) res.Add(item as PGIReceptorEventos);
                }
                return res;
                 
            }
        }

        private void OnEventoRecibidoServidor(PGEvento evento)
        {
            try
            {
                // The database connection event is consumed here and never goes to the windows.
                if (evento is PelveBex.Eventos.PGEvento_InformarConexionBD)
                {
                    PGLog.LogInfo("Se ha recibido la conexión a la BD del servidor.");
                    _CadenaConexionRecibidaDeServidor = (evento as PelveBex.Eventos.PGEvento_InformarConexionBD).CadenaConexion;
                    return;
                }

                foreach (PGIReceptorEventos receptor in this.ReceptoresEventos)
                {
                    // The set of accepted event types for each receptor, including subclasses, is
                    // computed once and cached. A receptor whose ClasesEventoRecepcion changes
                    // later keeps its first list.
                    if (_ListaRecepcionEventosPorReceptor.ContainsKey(receptor) == false)
                        _ListaRecepcionEventosPorReceptor.Add(receptor, PGObjetoSerializableXML.ListarTodasLasClasesConHijas(receptor.ClasesEventoRecepcion));
                    // Only exact runtime types in the cached list are delivered. This is why
                    // subclasses are expanded up front.
                    if (_ListaRecepcionEventosPorReceptor[receptor].Contains(evento.GetType()) == true)
                    {
                        try
                        {
                            // A failing receptor is handled on its own, so the other receptors
                            // still get the event.
                            receptor.ProcesarEvento(evento);
                        }
                        catch (Exception ex)
                        {
                            TratarExcepcionGenerica(ex);
                        }
                    }
                }
                Application.DoEvents();
            }
            finally
            {
            }
        }

        /// <summary>
        /// Runs on the UI thread. The timer is stopped first so a slow reconnect cannot let a
        /// second tick start while this one is still running. It is started again at the end, so
        /// ticks never overlap.
        /// </summary>
        private void _Timer_ComprobacionServidor_Tick(object sender, EventArgs e)
        {
            _Timer_Timer_ComprobacionServidor.Stop();

            // Comprobamos si el cliente no está recibiendo los eventos que debe recibir.
            if (_UltimaFechaRecepcionEvento.HasValue)
            {
                TimeSpan t = DateTime.Now - _UltimaFechaRecepcionEvento.Value;

                // Events count as stalled after more than 15 seconds with none received, counted
                // from the last event or from the last reset. This only applies while reception
                // checking is on, because otherwise _UltimaFechaRecepcionEvento stays null.
                if (t.TotalSeconds > 15)
                {
                    PGLog.LogInfo("##############Ha pasado el tiempo máximo permitido sin recibir eventos. Reiniciando la comunicación con el servidor");
                    // The timestamp is reset before the reconnect. Otherwise the next tick would
                    // still see the old gap and tear down the new connection at once.
                    _UltimaFechaRecepcionEvento = DateTime.Now;
                    FinalizarClienteEventosTCP();
                    IniciarClienteEventosTCP();
                    PGLog.LogInfo("*************Comunicación con el servidor reinicializada");
                }
            }

            // A connection attempt is made on every tick in silent mode, so routine checks do not
            // switch the label to "connecting".
            ComprobarConexionConServidor(true);
            Boolean EstadoConexion = _ClienteEventosTCP.Conectado;

            _Timer_Timer_ComprobacionServidor.Start();
        }

        private void ActualizarLabelConexionServidor()
        {
            if (_ConectandoConServidor)
            {
                _TSConexionServidor.Text = PelveBex.Properties.Resources.FContenedorCliente_ComprobandoConexionServidor + " ..";
                _TSConexionServidor.Image = PGUtilidades.GenerarBitmapDeImagen(PelveBex.Properties.Resources.Lupa, new Size(16, 16));
            }
        }


        private void ActualizarEstadoConexionServidorVentanasAbiertas()
        {
            // Windows that receive events show a warning text while the server is not connected,
            // and no text once it is.
            foreach (PGVentanaCliente ventana in this.VentanasAbiertas)
            {
                if (ventana is PGIReceptorEventos)
                {
                    if (_ClienteEventosTCP.EstadoConexion == PGClienteEventosTCP.TEstadoConexion.Conectado)
                    {
                        ventana.TextoEspecial = "";
                    }
                    else
                    {
                        ventana.TextoEspecial = Properties.Resources.FContenedorCliente_VentanaSinServidor;
                    }
                }
            }
        }

        private void ComprobarConexionConServidor(bool silencioso)
        {
            _ModoSilenciosoNotificacionConexionServidor = silencioso;
            _ClienteEventosTCP.Conectar(_ConfiguracionNucleo.DireccionServidor);
        }

        private void NotificarEstadoApartadosServidor(bool refrescar)
        {
            try
            {
                // Hacemos que todas las ventanas abiertas se marquen a inactivas y que se activen al comprobar las ventanas.
                if (refrescar)
                {
                    // Only windows that receive events and belong to a section are reported.
                    foreach (PGVentanaCliente ventana in this.VentanasAbiertas.Where(v => v is PGIReceptorEventos))
                    {
                        PGApartado apartado = this.ApartadoDeVentana(ventana);
                        if (apartado != null)
                        {
                            Eventos.PGEvento_InformarActivacionApartado evento = new Eventos.PGEvento_InformarActivacionApartado();
                            evento.IDApartado = apartado.ID;
                            evento.IDUsuario = _Sesion.IDUsuario;
                            evento.IDRecurso = _Sesion.IDPCCliente;
                            evento.Activo = false;
                            ((PGIContenedorCliente)this).EnviarEventoAlServidor(evento);
                        }
                    }
                }

                // Comprobamos el estado de las ventanas de los apartados.

                foreach (PelveBex.PGApartado apartado in this._ApartadosLicenciados)
                {
                    // A section counts as active when an open event-receiving window belongs to
                    // it. The first match wins.
                    PGVentanaCliente ventana = this.VentanasAbiertas.Where(v => v is PGIReceptorEventos && this.ApartadoDeVentana(v) != null && this.ApartadoDeVentana(v).ID == apartado.ID).FirstOrDefault();

                    Eventos.PGEvento_InformarActivacionApartado evento = new Eventos.PGEvento_InformarActivacionApartado();
                    evento.IDApartado = apartado.ID;
                    // Without a session, the event is sent with no user, profiles or resource.
                    if (_Sesion != null)
                    {
                        evento.IDUsuario = _Sesion.IDUsuario;
                        evento.Perfiles = (from pu in _Sesion.Perfiles select pu.ID).ToList();
                        evento.IDRecurso = _Sesion.IDPCCliente;
                    }
                    if (ventana == null)
                    {
                        evento.Activo = false;
                    }
                    else
                    {
                        evento.Activo = true;
                        // Only simple type names are sent as the window's event subscription.
                        evento.ListaRecepcionEventos = (from t in (ventana as PGIReceptorEventos).ClasesEventoRecepcion
                                                        select t.Name).ToList();
                    }
                    ((PGIContenedorCliente)this).EnviarEventoAlServidor(evento);
                }

            }
            catch { }
        }

        private void _TSConexionServidor_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (ModoLabelConexionServidor != TModoLabelConexionServidor.Contectando)
                {
                    // Mostramos un cuadro de diálogo con los parámetros de conexión con el servidor.
                    string mensaje = Properties.Resources.FContenedorCliente_ImposibleConexion; ;
                    // When the server has been reached, the prompt text changes from "cannot
                    // connect" to "change connection".
                    if (_ConectadoConServidor.Value == true) mensaje = Properties.Resources.FContenedorCliente_CambioConexionServidor;

                    GestorClase gestor = new GestorClase();
                    gestor.TextoCabecera = Properties.Resources.FContenedorCliente_ParametrosServidor;
                    gestor.MostrarCabecera = true;
                    gestor.OrigenDatos = new GestorClase.OrigenDatos_Objeto(_ConfiguracionNucleo.DireccionServidor);
                    gestor.AutoValidate = AutoValidate.EnablePreventFocusChange;
                    gestor.RegenerarConfiguracionDefecto();

                    gestor.EscribirDatosEnControles();
                    // Obligamos a que el campo IP se informe siempre.
                    gestor["IP"].Obligatorio = true;
                    gestor["Puerto"].Obligatorio = true;

                    PGDialogoModal ventanaModal = new PGDialogoModal();
                    
                    bool confirmado = ventanaModal.Mostrar(mensaje, mensaje, gestor);
                    if (!confirmado)
                    {
                        ventanaModal.Dispose();
                        return;
                    }
                    // The port is parsed from the field text, so a value that is not a number
                    // throws here.
                    _ConfiguracionNucleo.DireccionServidor = new PGDireccionTCP((string)gestor.CampoNombre("IP").Valor,
                        int.Parse(gestor.CampoNombre("Puerto").Valor.ToString()));

                    // A manual reconnect is not silent, so the label shows the attempt.
                    this.ComprobarConexionConServidor(false);
                    ventanaModal.Dispose();
                }
            }
        }

        #region Eventos TCP de los clientes
        private void IniciarClienteEventosTCP()
        {
            _ClienteEventosTCP = new PGClienteEventosTCP();
            _ClienteEventosTCP.EstadoConexionModificado += new PGClienteEventosTCP.Delegate_ResultadoConexion(_ClienteEventosTCP_EstadoConexionModificado);
            _ClienteEventosTCP.EventoEnviadoFallido += new PGClienteEventosTCP.Delegate_EventoEnviadoFallido(_ClienteEventosTCP_EventoEnviadoFallido);
            _ClienteEventosTCP.EventoRecibido += new PGClienteEventosTCP.Delegate_EventoRecibido(_ClienteEventosTCP_EventoRecibido);
            _ClienteEventosTCP.EventoRecibidoFallido += new PGClienteEventosTCP.Delegate_EventoRecibidoFallido(_ClienteEventosTCP_EventoRecibidoFallido);
            _ClienteEventosTCP.Conectar(_ConfiguracionNucleo.DireccionServidor);
        }

        private void _ClienteEventosTCP_EstadoConexionModificado(PGClienteEventosTCP.TEstadoConexion estado)
        {
            // State changes can arrive from the network thread. The handler re-enters itself on
            // the UI thread and returns, so the rest of the body only ever runs there.
            if (this.InvokeRequired)
            {
                this.Invoke(new Delegate_ClienteEventosTCP_EstadoConexionModificado(_ClienteEventosTCP_EstadoConexionModificado), estado);
                return;
            }
            
            // Realizamos acciones diferentes si el cliente se ha conectado o se ha desconectado con el servidor.
            if (estado == PGClienteEventosTCP.TEstadoConexion.Conectado)
            {
                this.ModoLabelConexionServidor = TModoLabelConexionServidor.Conectado;
                // On connect, every licensed section is reported with refrescar false, so no
                // "inactive" events are sent first.
                this.NotificarEstadoApartadosServidor(false);
                this.ActualizarEstadoConexionServidorVentanasAbiertas();
                // A fresh connection resets the stall timer, so the watchdog does not fire right
                // after a reconnect.
                if (ComprobandoRecepcionEventos == true) _UltimaFechaRecepcionEvento = DateTime.Now;
            }
            // While silent mode is on, the "connecting" state is ignored, so periodic checks never
            // change the label.
            if (estado == PGClienteEventosTCP.TEstadoConexion.Conectando && _ModoSilenciosoNotificacionConexionServidor == false)
            {
                this.ModoLabelConexionServidor = TModoLabelConexionServidor.Contectando;
            }

            if (estado == PGClienteEventosTCP.TEstadoConexion.Desconectado)
            {
                this.ModoLabelConexionServidor = TModoLabelConexionServidor.No_Conectado;
                this.ActualizarEstadoConexionServidorVentanasAbiertas();
                // Clearing the timestamp while disconnected stops the watchdog from reconnecting
                // over and over. It starts again when a connection or an event sets a new
                // timestamp.
                _UltimaFechaRecepcionEvento = null;
            }
            // Silent mode lasts for a single state change, and any change clears it.
            _ModoSilenciosoNotificacionConexionServidor = false;
        }

        private void _ClienteEventosTCP_EventoRecibidoFallido(PGDireccionTCP direccion, Exception ex)
        {
            PGLog.LogError("Error al recibir evento de " + direccion.ToString() + ".", ex);
        }

        /// <summary>
        /// This can be raised off the UI thread. The timestamp is updated before marshalling, so a
        /// blocked UI thread does not also make the watchdog think events stopped.
        /// </summary>
        private void _ClienteEventosTCP_EventoRecibido(PGClienteEventosTCP servidor, PGEvento evento)
        {
            if (ComprobandoRecepcionEventos == true) _UltimaFechaRecepcionEvento = DateTime.Now;

            // Window and receptor access must happen on the UI thread. Invoke blocks the network
            // thread until the UI has processed the event.
            if (this.InvokeRequired)
            {
                this.Invoke(new Delegate_EventoRecibido(OnEventoRecibidoServidor), evento);
                return;
            }
            OnEventoRecibidoServidor(evento);
        }

        private void _ClienteEventosTCP_EventoEnviadoFallido(PGDireccionTCP direccion, PGEvento evento, Exception ex)
        {
            PGLog.LogError("Error al enviar evento " + evento.NombreEvento + " a la dirección " + direccion.ToString(), ex);
        }

        private void FinalizarClienteEventosTCP()
        {
            _ClienteEventosTCP.Desconectar();
        }

        public void InicializarComprobacionRecepcionEventos()
        {
            this.ComprobandoRecepcionEventos = true;
            this._UltimaFechaRecepcionEvento = DateTime.Now;
        }

        public void FinalizarcomprobacionRecepcionEventos()
        {
            this.ComprobandoRecepcionEventos = false;
            this._UltimaFechaRecepcionEvento = null;
        }

        #endregion


        #endregion

        private void _RibbonBotonMigraciones_Click(object sender, EventArgs e)
        {
        }

        #region IDisposable Members

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

    }
}
