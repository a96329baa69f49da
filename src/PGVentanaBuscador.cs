/*
 * Hosts a search window that configures a search, runs it, and shows the resulting table through
 * one of several interchangeable display modes. The constructor clones the given configuration and
 * makes sure the grid and report modes exist. On load, each mode builds its own control, tagged
 * with the mode, inside the results panel, and its events are wired to this window. The search
 * control picks the current mode. ActualizarModoVisualizacion shows only that mode's control, and
 * EscribirResultados fills each mode lazily, at most once per search. Selection read from the
 * current mode drives the select button, the context menu actions and AbrirElementos, which
 * subclasses complete through OnAbrirElementos.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using ComponentFactory.Krypton.Toolkit;

using PelveBex;
using PelveBex.Properties;

using PelveBex.Clases.Areas.PGBuscador;
using ComponentFactory.Krypton.Ribbon;

namespace PelveBex
{
    internal partial class PGVentanaBuscador : PGVentanaCliente
    {


        #region PROPIEDADES PÚBLICAS

        /// <summary>
        /// The cloned configuration built in the constructor, so changes made by this window do not
        /// reach the object the caller passed in.
        /// </summary>
        public PGConfigBuscador Configuracion
        {
            get
            {
                return _Configuracion;
            }
        }

        /// <summary>
        /// Identifiers of the selected results, replaced as a whole by ActualizarSeleccion, so a
        /// reference taken earlier keeps the older list.
        /// </summary>
        public List<int> Seleccion
        {
            get
            {
                return _Seleccion;
            }
            set
            {
                _Seleccion = value;
            }
        }

        /// <summary>
        /// Reads the rows from the first configured mode whose PermiteAbrir is true, which need not
        /// be the current mode; returns null when no mode allows opening.
        /// </summary>
        public List<DataRow>  DataRowSeleccionados
        {
            get
            {
                foreach(PGModoVisualizacionBuscador modo in _Configuracion.ModosVisualizacion)
                {
                    if (modo.PermiteAbrir)
                    {
                        return modo.LeerDataRowsSeleccionados(_TablaResultados);
                    }
                }

                return null;
            }
        }


        public DataTable TablaResultados
        {
            get
            {
                return _TablaResultados;
            }
            set
            {
                _TablaResultados = value;
            }
        }

        /// <summary>
        /// Builds a new list on each call by scanning the results panel and keeping only controls
        /// tagged with a display mode, so other children of the panel are left out.
        /// </summary>
        public List<Control> ControlesModosVisualizacion
        {
            get
            {
                List<Control> controles = new List<Control>();
                foreach (Control control in _HGResultados.Panel.Controls)
                {
                    if (control.Tag is PGModoVisualizacionBuscador)
                    {
                        controles.Add(control);
                    }
                }

                return controles;
            }
        }

        /// <summary>
        /// Delegates storage to the search control; the setter then re-applies visibility and
        /// selection and fills the new mode only if it has not already received the current
        /// results.
        /// </summary>
        public PGModoVisualizacionBuscador ModoVisualizacionActual
        {
            get
            {
                return _ControlBusqueda.ModoVisualizacionActual;
            }
            set
            {
                _ControlBusqueda.ModoVisualizacionActual = value;
                ActualizarModoVisualizacion();
                EscribirResultados(false);
            }
        }

        public Control ControlVisualizacionActual
        {
            get
            {
                // Matches by reference against the controls created in PGBuscador_Load, so it
                // returns null before Load has run or if no control carries that mode.
                return _ControlesModosVisualizacion.FirstOrDefault(c => c.Tag == ModoVisualizacionActual);
            }
        }

        #endregion

        #region VARIABLES DEL OBJETO

        private PGConfigBuscador _Configuracion;
        private List<int> _Seleccion = new List<int>();
        private DataTable _TablaResultados;
        private List<Control> _ControlesModosVisualizacion = new List<Control>();
        /// <summary>
        /// Modes already filled with the current _TablaResultados; Buscar clears it so each mode is
        /// filled again on first display after a new search.
        /// </summary>
        private List<PGModoVisualizacionBuscador> _ModosVisualizacionActualizados = new List<PGModoVisualizacionBuscador>();
        #endregion

        #region CONSTRUCTOR
        public PGVentanaBuscador(PGConfigBuscador config)
        {
            // The cloned configuration always gets a grid and a report mode, detected by type
            // name, before validation runs.
            _Configuracion = (PGConfigBuscador)config.Clone();

            if (_Configuracion.ModosVisualizacion.Exists(m => m.GetType().Name == typeof(PGModoVisualizacionBuscador_Grid).Name) == false)
            {
                _Configuracion.ModosVisualizacion.Add(new PGModoVisualizacionBuscador_Grid());
            }

            if (_Configuracion.ModosVisualizacion.Exists(m => m.GetType().Name == typeof(PGModoVisualizacionBuscador_Report).Name) == false)
            {
                _Configuracion.ModosVisualizacion.Add(new PGModoVisualizacionBuscador_Report());
            }

            _Configuracion.Validar();

            // Cancel is the default result, so closing the window without opening anything reports
            // Cancel to a modal caller.
            DialogResult = DialogResult.Cancel;

            InitializeComponent();
            // Runs after InitializeComponent because _BBuscar does not exist before it.
            _BBuscar.Values.Image = PGUtilidades.GenerarBitmapDeImagen(Resources.Lupa, new Size(16, 16));
        }
        #endregion

        #region MÉTODOS INICIALES
        private void PGBuscador_Load(object sender, EventArgs e)
        {
            // La rejilla del diseñador no es un modo de visualización: taparía el control del modo actual
            _GridResultados.Visible = false;
            // Fallback so the loop below creates at least one display control.
            if (_Configuracion.ModosVisualizacion.Count == 0)
            {
                _Configuracion.ModosVisualizacion.Add(new PGModoVisualizacionBuscador_Grid());
            }

            foreach (PGModoVisualizacionBuscador modo in _Configuracion.ModosVisualizacion)
            {
                // Each control is tagged with its mode; ActualizarModoVisualizacion,
                // ControlesModosVisualizacion and ControlVisualizacionActual all find controls
                // through this tag. All of them start visible and docked to fill, and
                // ActualizarModoVisualizacion then hides every control except the current mode's.
                Control control = modo.CrearControl (_Configuracion);
                control.Tag = modo;
                control.Dock = DockStyle.Fill;
                control.Visible = true;

                _HGResultados.Panel.Controls.Add(control);
                _ControlesModosVisualizacion.Add(control);

                // Opening, selection changes and menu requests in any mode are routed to this
                // window's handlers.
                modo.Evento_OnSeleccionAbierta += new PGModoVisualizacionBuscador.Delegate_GPModoVisualizacionBuscador(ModoVisualizacion_OnAbrir);
                modo.Evento_OnSeleccionModificada += new PGModoVisualizacionBuscador.Delegate_GPModoVisualizacionBuscador(ModoVisualizacion_OnSeleccionModificada);
                modo.Evento_OnSeleccionMenu += new PGModoVisualizacionBuscador.Delegate_GPModoVisualizacionBuscador(ModoVisualizacion_Evento_OnSeleccionMenu);
            }
            

            // Runs last, because it may start a search that needs the mode controls to be in place
            // already.
            CargarConfiguracion(_Configuracion);
        }


        
        /// <summary>
        /// The tag identifies the action that MenuAcciones_Click will run: a string button key, a
        /// PGLinkEntidad or a PGAccionApartado. Short text is bold and long text regular, in Segoe
        /// UI at 8.25 points, for both the normal and the disabled state.
        /// </summary>
        private KryptonContextMenuItem CrearMenuItem(string titulo, string descripcion, Image imagen, object tag)
        {
            KryptonContextMenuItem item = new KryptonContextMenuItem(titulo);
            item.Tag = tag;
            item.Image = imagen;
            item.ImageTransparentColor = Color.Empty;

            item.StateNormal.ItemTextStandard.LongText.Font = new Font("Segoe UI", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            item.StateNormal.ItemTextStandard.LongText.TextH =PaletteRelativeAlign.Near;
            item.StateNormal.ItemTextStandard.ShortText.Font = new Font("Segoe UI", 8.25f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            item.StateNormal.ItemTextStandard.ShortText.TextV=PaletteRelativeAlign.Near;
            item.StateDisabled.ItemTextStandard.LongText.Font = new Font("Segoe UI", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            item.StateDisabled.ItemTextStandard.LongText.TextH=PaletteRelativeAlign.Near;
            item.StateDisabled.ItemTextStandard.ShortText.Font = new Font("Segoe UI", 8.25f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            item.StateDisabled.ItemTextStandard.ShortText.TextV =PaletteRelativeAlign.Near;

            item.ExtraText = PGUtilidades.CrearParrafo(descripcion, 40);
            item.Click += MenuAcciones_Click;

            return item;
        }

        /// <summary>
        /// Rebuilds the whole context menu on each request. The selection is refreshed first so
        /// that the enabled state of each item matches what the current mode has selected.
        /// </summary>
        private void ModoVisualizacion_Evento_OnSeleccionMenu(object sender)
        {
            ActualizarSeleccion();
            _MenuAcciones.Items.Clear();

            // ---------------- ACCIONES FORMULARIO

            _MenuAcciones.Items.Add(new KryptonContextMenuHeading(Resources.PGVentanaBuscador_Formulario));
            KryptonContextMenuItems itemsBase = new KryptonContextMenuItems();
            _MenuAcciones.Items.Add(itemsBase);

            Image icono = PGUtilidades.GenerarBitmapDeImagen(Resources.Abrir, new Size(32, 32));
            // Entity search windows use a composite icon built from the entity's own image, with
            // the open overlay, instead of the plain open image.
            if (this is PGVentanaBuscadorEntidad)
            {
                PGVentanaBuscadorEntidad buscador = (this as PGVentanaBuscadorEntidad);
                Image imagen = PGFContenedorCliente._VentanaPrincipal.InfoVentanaDeClaseEntidad(buscador.ClaseEntidad).Imagen;
                icono = PGFContenedorCliente._VentanaPrincipal.CrearIconoCompuesto(imagen, PGTipoIcono.Abrir, new Size(32, 32));
            }


            KryptonContextMenuItem itemAbrirElementos = CrearMenuItem(Resources.PGVentana_MenuAbrirElementos, Resources.PGVentana_MenuAbrirElementos_D, icono, "BOTON_ABRIR");
            itemsBase.Items.Add(itemAbrirElementos);
            itemAbrirElementos.Enabled = (Seleccion.Count > 0);

            if (this is PGVentanaBuscadorEntidad)
            {
                itemsBase.Items.Add(new KryptonContextMenuSeparator());

                Image iconoEliminar = PGUtilidades.GenerarBitmapDeImagen(Resources.Cancelar, new Size(32, 32));
                KryptonContextMenuItem itemEliminarElementos = CrearMenuItem(Resources.PGVentana_MenuEliminarElementos, Resources.PGVentana_MenuEliminarElementos_D, iconoEliminar, "BOTON_ELIMINAR");
                // Deleting also requires the main window's delete button to be active, not just a
                // selection.
                itemEliminarElementos.Enabled = (Seleccion.Count > 0 && PGFContenedorCliente._VentanaPrincipal.BotonEliminarActivo);
                itemsBase.Items.Add(itemEliminarElementos);
            }


            if (this is PGVentanaBuscadorEntidad)
            {
                // ---------------- ACCIONES MÓDULOS RELACIONADOS 
                PGVentanaBuscadorEntidad buscadorEntidad = (this as PGVentanaBuscadorEntidad);

                PGFContenedorCliente.InfoVentanaCliente info = PGFContenedorCliente._VentanaPrincipal.InfoVentanaDeClaseEntidad(buscadorEntidad.ClaseEntidad);
                PGPermisoApartado permisoApartado = ContenedorCliente.Sesion.PermisoApartado[info.Apartado];

                // Links to related records are offered only when exactly one result is selected
                // and the configuration defines links.
                if (_Seleccion.Count == 1 && _Configuracion.LinksEntidad.Count > 0)
                {
                    _MenuAcciones.Items.Add(new KryptonContextMenuHeading(Resources.PGVentana_MenuElementosRelacionados));
                    itemsBase = new KryptonContextMenuItems();
                    _MenuAcciones.Items.Add(itemsBase);

                    bool primero = true;

                    foreach (PGLinkEntidad link in _Configuracion.LinksEntidad)
                    {
                        // The filter has the form CampoID=id, for example "ID=42" with CampoID
                        // "ID" and selected id 42; its first row gives the text of each link item.
                        DataRow[] rows = _TablaResultados.Select(_Configuracion.CampoID + "=" + _Seleccion[0]);
                        if (rows.Count() > 0)
                        {
                            // The primero flag puts separators between link items only, not before
                            // the first one.
                            if (primero == true)
                            {
                                primero = false;
                            }
                            else
                            {
                                itemsBase.Items.Add(new KryptonContextMenuSeparator());
                            }

                            KryptonContextMenuItem itemLink = CrearMenuItem(Resources.PGVentana_MenuAbrirFicha + "'" + rows[0][link.CampoTexto].ToString() + "'", Resources.PGVentana_MenuAbrirFicha_D, info.Imagen, link);
                            itemsBase.Items.Add(itemLink);
                        }
                    }
                }


                // The module heading is added only once, before the first module that has actions
                // for this section; later modules are preceded by a separator.
                bool esPrimerModulo = true;

                KryptonContextMenuItems itemsModulo = null;

                foreach (PGModulo modulo in ContenedorCliente.Sesion.AccionesApartado.Keys)
                {
                    // Keeps only the actions of this module whose IDApartado matches the entity's
                    // section; modules with none are skipped.
                    List<PGAccionApartado> acciones = ContenedorCliente.Sesion.AccionesApartado[modulo].Where(a => a.IDApartado == info.IDApartado).ToList();
                    if (acciones.Count == 0) continue;


                    if (esPrimerModulo == true)
                    {
                        esPrimerModulo = false;

                        itemsModulo = new KryptonContextMenuItems();
                        _MenuAcciones.Items.Add(itemsModulo);

                        KryptonContextMenuHeading headerModulo = new KryptonContextMenuHeading(Resources.PGVentana_MenuAccionesModulo);
                        itemsModulo.Items.Add(headerModulo);
                    }
                    else
                    {
                        itemsModulo.Items.Add(new KryptonContextMenuSeparator());
                    }

                    // Each module becomes a menu item whose submenu holds its actions.
                    KryptonContextMenuItem itemCrearAlarma = new KryptonContextMenuItem(modulo.Nombre);
                    itemCrearAlarma.Image = PGUtilidades.GenerarBitmapDeImagen(modulo.Imagen, new Size(32, 32));

                    itemsModulo.Items.Add(itemCrearAlarma);
                    itemsBase = new KryptonContextMenuItems();
                    itemCrearAlarma.Items.Add(itemsBase);

                    string grupoAnterior = "";
                    // Actions are sorted by Grupo and then by Posicion, so a heading is added each
                    // time the group changes and a separator is placed between actions of the same
                    // group.
                    foreach (PGAccionApartado accion in acciones.OrderBy(a => a.Grupo).ThenBy(a => a.Posicion))
                    {
                        if (accion.Grupo != grupoAnterior)
                        {
                            grupoAnterior = accion.Grupo;
                            KryptonContextMenuHeading header = new KryptonContextMenuHeading(grupoAnterior);
                            itemsBase.Items.Add(header);
                        }
                        else
                        {
                            itemsBase.Items.Add(new KryptonContextMenuSeparator());
                        }

                        KryptonContextMenuItem item = CrearMenuItem(accion.Nombre, accion.Descripcion, accion.IconoMenuContextual, accion);
                        itemsBase.Items.Add(item);

                        // Actions that need an entity id are disabled unless exactly one result is
                        // selected; with two selected, for example, they are greyed out.
                        if (this.Seleccion.Count != 1)
                        {
                            if (accion.RequiereIDEntidad == true)
                            {
                                item.Enabled = false;
                            }
                        }

                        // Actions that modify data are disabled when the session's permission for
                        // this section does not allow modifying.
                        if (accion.ModificaDatos == true && permisoApartado.Modificar == false)
                        {
                            item.Enabled = false;
                        }
                    }
                }
            }

            _MenuAcciones.Show(this);
        }

        /// <summary>
        /// Dispatches on the item's tag: string keys are compared through ToString, while links and
        /// section actions are recognised by their type.
        /// </summary>
        private void MenuAcciones_Click(object sender, EventArgs e)
        {
            if (sender is KryptonContextMenuItem)
            {
                KryptonContextMenuItem item = sender as KryptonContextMenuItem;
                if (item.Tag.ToString() == "BOTON_ABRIR")
                {
                    AbrirElementos();
                }
                else if (item.Tag.ToString() == "BOTON_ELIMINAR")
                {
                    (this as PGIFormulario).OnBotonEliminar();
                }
                else if (item.Tag is PGLinkEntidad)
                {
                    PGLinkEntidad link = (PGLinkEntidad)item.Tag;
                    // Opens one entity window per selected id.
                    foreach (int id in _Seleccion)
                    {
                        ContenedorCliente.AbrirVentanaEntidad(link.ClaseEntidad, id);
                    }
                }
                else if (item.Tag is PGAccionApartado)
                {
                    PGAccionApartado accion = item.Tag as PGAccionApartado;
                    // Actions that need an id receive the first selected id, the result
                    // identifiers read from the current mode, and a cleared FechaMostrar. The
                    // other actions run with no id.
                    if (accion.RequiereIDEntidad == true)
                    {
                        accion.IdentificadoresResultado = this.ModoVisualizacionActual.LeerIDResultadoBusqueda(_Configuracion);
                        accion.FechaMostrar = null;
                        accion.EjecutarAccion(_Seleccion[0], null);
                    }
                    else
                    {
                        accion.EjecutarAccion(null, null);
                    }
                }
            }
        }

        private void ModoVisualizacion_OnSeleccionModificada(object sender)
        {
            ActualizarSeleccion();

            // ContenedorCliente is checked for null here and in the other toolbar and progress
            // calls, so the window can run without a container.
            if (ContenedorCliente != null)
            {
                ContenedorCliente.ActualizarBarraHerramientas();
            }
        }

        private void ModoVisualizacion_OnAbrir(object sender)
        {
            AbrirElementos();
        }

        private void ActualizarModoVisualizacion()
        {

            foreach (Control control in ControlesModosVisualizacion)
            {
                // Compares by reference with the mode held by the search control, so exactly one
                // control stays visible when the tags match.
                if (control.Tag == ModoVisualizacionActual)
                {
                    control.Visible = true;
                }
                else
                {
                    control.Visible = false;
                }
            }


            ActualizarSeleccion();

            if (ContenedorCliente != null)
            {
                ContenedorCliente.ActualizarBarraHerramientas();
            }
        }

        /// <summary>
        /// When the current mode does not allow opening, the selection is emptied and the select
        /// button disabled. Otherwise the selection is read from the mode, and the button is
        /// enabled only if that selection is not empty.
        /// </summary>
        internal void ActualizarSeleccion()
        {
            if (this.ModoVisualizacionActual.PermiteAbrir == false)
            {
                _BSeleccionar.Enabled = ButtonEnabled.False;
                _Seleccion.Clear();
                return;
            }

            _Seleccion = ModoVisualizacionActual.LeerSeleccion(_Configuracion);

            if (_Seleccion.Count > 0)
            {
                _BSeleccionar.Enabled = ButtonEnabled.True;
            }
            else
            {
                _BSeleccionar.Enabled = ButtonEnabled.False;
            }
        }

        /// <summary>
        /// With forzar false, a mode already filled since the last search is skipped; this is what
        /// makes switching between modes cheap. Nothing happens while there are no results.
        /// </summary>
        internal void EscribirResultados(bool forzar)
        {
            if (forzar == false && _ModosVisualizacionActualizados.Contains(this.ModoVisualizacionActual)) return;
            if (_TablaResultados == null) return;

            ModoVisualizacionActual.ActualizarControl(_TablaResultados,_Configuracion);
            _ModosVisualizacionActualizados.Add(this.ModoVisualizacionActual);

            // The header shows the row count with a singular suffix for exactly one row and the
            // plural one otherwise, zero included; three rows give the results label, ": 3 " and
            // the plural text.
            if (_TablaResultados.Rows.Count == 1)
            {
                _HGResultados.ValuesPrimary.Description = Resources.PGBuscador_PanelResultados + ": " + _TablaResultados.Rows.Count.ToString() + " " + Resources.PGBuscador_ElementoEncontrado;
            }
            else
            {
                _HGResultados.ValuesPrimary.Description = Resources.PGBuscador_PanelResultados + ": " + _TablaResultados.Rows.Count.ToString() + " " + Resources.PGBuscador_ElementosEncontrados;
            }

        }
        
        internal void EliminarResultadosDeSeleccion()
        {
            EliminarResultados(Seleccion);
        }

        /// <summary>
        /// Removes every row that matches the id and repaints the current mode with forzar true.
        /// When no row matches, nothing is repainted.
        /// </summary>
        internal void EliminarResultado(int id)
        {
            if (_TablaResultados == null)
            {
                return;
            }

            DataRow[] rows = _TablaResultados.Select(_Configuracion.CampoID + "=" + id);
            if (rows.Count() > 0)
            {
                foreach (DataRow row in rows)
                {
                    _TablaResultados.Rows.Remove(row);
                }
                EscribirResultados(true);
            }
        }

        /// <summary>
        /// Removes the first row that matches each id, then repaints once with forzar true; each id
        /// in the list is expected to have a row in the table.
        /// </summary>
        internal void EliminarResultados(List<int> resultados)
        {
            foreach (int id in resultados)
            {
                DataRow[] rows = _TablaResultados.Select(_Configuracion.CampoID + "=" + id);
                DataRow row = rows[0];
                _TablaResultados.Rows.Remove(row);
            }

            EscribirResultados(true);
        }

        /// <summary>
        /// Clearing the cache of filled modes makes the next EscribirResultados calls repaint every
        /// mode. Progress is reported at 0, 10, 60 and 100, with the label changed once the data
        /// has been read.
        /// </summary>
        internal void Buscar()
        {
            _ModosVisualizacionActualizados.Clear();

            if (ContenedorCliente != null) ContenedorCliente.ComenzarProgresoAccion(Resources.PGVentanaBuscador_BuscandoDatos + "..");
            if (ContenedorCliente != null) ContenedorCliente.ActualizarProgresoAccion(0);

            // The values in the search control are copied into the configuration before searching,
            // so the search uses what the user entered.
            LeerConfiguracion();
            if (ContenedorCliente != null) ContenedorCliente.ActualizarProgresoAccion(10);

            _TablaResultados = _Configuracion.Buscar();
            if (ContenedorCliente != null) ContenedorCliente.ActualizarProgresoAccion(60);
            if (ContenedorCliente != null) ContenedorCliente.ComenzarProgresoAccion(Resources.PGBuscador_CargandoResultados);

            // Forced, so the current mode is repainted even though the cache was just cleared.
            EscribirResultados(true);

            if (ContenedorCliente != null) ContenedorCliente.ActualizarProgresoAccion(100);
            if (ContenedorCliente != null) ContenedorCliente.FinalizarProgresoAccion();
        }

        /// <summary>
        /// Applies the title, description and optional image, then collapses the search panel when
        /// configuring the search is not allowed. It then writes the configuration into the search
        /// control and syncs the mode controls, and it may search at once.
        /// </summary>
        private void CargarConfiguracion(PGConfigBuscador config)
        {
            _Configuracion = config;

            Titulo = config.Titulo;
            Descripcion = config.Descripcion;
            if (config.Imagen != null) Imagen = config.Imagen;

            if (config.PermitirConfigurarBusqueda == true)
            {
                _Splitter1.Panel1Collapsed = false;
            }
            else
            {

                _Splitter1.Panel1Collapsed = true;
            }
            _ControlBusqueda.EscribirConfiguracion(_Configuracion);

            ActualizarModoVisualizacion();

            if (_Configuracion.BuscarAlIniciar == true)
            {
                Buscar();
            }
        }

        private void LeerConfiguracion()
        {
            _ControlBusqueda.LeerConfiguracion(_Configuracion);
        }
        #endregion

        #region MÉTODOS DE EVENTOS

        private void _BBuscar_Click(object sender, EventArgs e)
        {
            Buscar();
        }

        private void _BSeleccionar_Click(object sender, EventArgs e)
        {
            AbrirElementos();
        }

        /// <summary>
        /// The selection is refreshed first; with nothing selected the method returns early. After
        /// OnAbrirElementos runs, a modal window closes with the result OK.
        /// </summary>
        private void AbrirElementos()
        {
            ActualizarSeleccion();
            if (Seleccion.Count == 0) return;

            if (this.ModoVisualizacionActual.PermiteAbrir == false)
            {
                PGMessageBox.Informar (Resources.PGBuscador_ModoVisualizacionSinElementos, Resources.PGBuscador_AbrirElemento);
                return;
            }

            OnAbrirElementos(this.Seleccion);

            if (Modal == true)
            {
                DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// Empty hook that subclasses override to open the selected identifiers.
        /// </summary>
        public virtual void OnAbrirElementos(List<int> seleccion)
        {

        }

        private void PGBuscador_FormClosing(object sender, FormClosingEventArgs e)
        {

        }

        /// <summary>
        /// The search control already holds the new mode, so only visibility, selection and a lazy
        /// fill are needed.
        /// </summary>
        private void _ControlBusqueda_ModoVisualizacionCambiado(object sender, PGModoVisualizacionBuscador modo)
        {
            ActualizarModoVisualizacion();
            EscribirResultados(false);
        }

        private void PGVentanaBuscador_Shown(object sender, EventArgs e)
        {
            // The magnifier image is a fallback used only when no image was set from the
            // configuration.
            if (Imagen == null)
            {
                Imagen = Resources.Lupa;
            }
            _ControlBusqueda.Focus();    
        }

        #endregion
    }
}
