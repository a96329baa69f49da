/*
 * A Krypton data grid meant to sit inside a PGControlPanelGestion. It builds a right-click context
 * menu from the parent's button settings plus extra items that callers register, and keeps the
 * parent's Eliminar, Editar, Subir and Bajar enabled flags in step with the selected rows. Mouse
 * clicks move the current cell or clear the selection, open the menu on the right button, and
 * raise OnGrupoSeleccionado with the clicked row's Tag; a double-click calls the parent's Editar.
 * Menu clicks are forwarded to the parent's matching methods. The flag _SoloLectura is copied from
 * the parent's SoloLectura and gates every Habilitar method, and SuspenderRepintado turns window
 * redrawing off and on through WM_SETREDRAW.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;

using ComponentFactory.Krypton.Toolkit;
using System.Runtime.InteropServices;
using PelveBex.Properties;


#endregion

namespace PelveBex.Controles
{
    /// <summary>
    /// Payload of OnGrupoSeleccionado, filled in OnMouseClick with the clicked row's index and that
    /// row's Tag.
    /// </summary>
    public class GrupoEventArgs : System.EventArgs
    {
        public int SelectedIndex { get; set; }
        public object SelectedObject { get; set; }
    }


    public class PGDataGridEnPanel : ComponentFactory.Krypton.Toolkit.KryptonDataGridView
    {
        #region Clases, enums y estructuras

        /// <summary>
        /// Wraps a menu element with an optional enabling callback; when the menu is built, only
        /// the wrapped item element is added, not this object itself.
        /// </summary>
        public class MenuItemConActivador : KryptonContextMenuItem
        {
            public KryptonContextMenuItemBase item { get; set; }
            /// <summary>
            /// When set, this is called each time the menu is built, and its result becomes the
            /// item's Enabled state; of the InsertarItem overloads, only the one taking a
            /// handlerActivador sets it.
            /// </summary>
            public Delegate_ActivarMenuItem HandlerActivador { get; set; }
        }

        public delegate bool Delegate_ActivarMenuItem();

        #endregion


        #region Eventos

        #region ActivarMenuItem

        public event Delegate_ActivarMenuItem ActivarMenuItem;

        #endregion


        #region ControlSeleccionado

        /// <summary>
        /// Raised by OnMouseClick only when the click lands on a data row (RowIndex &gt;= 0), after
        /// any right-click menu has been built.
        /// </summary>
        public event System.EventHandler<PelveBex.Controles.GrupoEventArgs> OnGrupoSeleccionado;

        #endregion

        #endregion


        #region Propiedades

        /// <summary>
        /// Hides the base property. Besides setting the grid's ReadOnly, it copies the parent
        /// panel's SoloLectura into _SoloLectura, so the stored flag follows the panel rather than
        /// value. In the constructor the Parent is still null, so _SoloLectura stays false there.
        /// </summary>
        public new bool ReadOnly
        {
            get { return base.ReadOnly; }
            set
            {
                base.ReadOnly = value;
                if (base.Parent is PelveBex.Controles.PGControlPanelGestion)
                {
                    _SoloLectura = (base.Parent as PelveBex.Controles.PGControlPanelGestion).SoloLectura;
                }
            }
        }

        #endregion


        #region Construcción

        /// <summary>
        /// InitializeComponent runs first, so the settings below override what it set; for example,
        /// GridStyles.Style ends as Custom1 instead of List.
        /// </summary>
        public PGDataGridEnPanel()
        {
            InitializeComponent();

            //  Las siguientes instrucciones sirven para que actúe de la manera correcta todo 
            //  lo que tiene que ver con la navegación del DataDridViewEnPanel
            this.AllowUserToAddRows = false;
            this.AllowUserToDeleteRows = false;
            this.AllowUserToResizeRows = false;
            this.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            this.GridStyles.Style = ComponentFactory.Krypton.Toolkit.DataGridViewStyle.Custom1;
            this.MultiSelect = false;
            this.ReadOnly = true;
            this.RowHeadersVisible = false;
            this.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // Must exist before any InsertarItem or EliminarItem call, because those methods use
            // it without a null check.
            _ListaItemsExtra = new List<MenuItemConActivador>();
        }

        #endregion


        #region Inserción o Eliminación de elementos en el menu contextual

        /// <summary>
        /// Items are only stored here; MostrarMenuContextual adds them to the menu each time it
        /// opens, after the panel's standard entries, in list order.
        /// </summary>
        public void InsertarItem(KryptonContextMenuItemBase elemento)
        {
            PGDataGridEnPanel.MenuItemConActivador item = new PGDataGridEnPanel.MenuItemConActivador();
            item.item = elemento;
            item.HandlerActivador = null;
            _ListaItemsExtra.Add(item);
        }

        /// <summary>
        /// Builds the menu element through PGUtilidades.CrearMenuItem, with no enabling callback,
        /// so the item keeps whatever Enabled state it was created with.
        /// </summary>
        public void InsertarItem(string titulo, string descripcion, System.Drawing.Image imagen, object tag, EventHandler handler)
        {
            PGDataGridEnPanel.MenuItemConActivador item = new PGDataGridEnPanel.MenuItemConActivador();
            item.item = PGUtilidades.CrearMenuItem(titulo, descripcion, imagen, tag, handler);
            item.HandlerActivador = null;
            _ListaItemsExtra.Add(item);
        }

        /// <summary>
        /// The only overload that stores an enabling callback, which is called again every time the
        /// menu is rebuilt.
        /// </summary>
        public void InsertarItem(string titulo, string descripcion, System.Drawing.Image imagen, object tag, EventHandler handler, Delegate_ActivarMenuItem handlerActivador)
        {
            PGDataGridEnPanel.MenuItemConActivador item = new PGDataGridEnPanel.MenuItemConActivador();
            item.item = PGUtilidades.CrearMenuItem(titulo, descripcion, imagen, tag, handler);
            item.HandlerActivador = handlerActivador;
            _ListaItemsExtra.Add(item);
        }

        /// <summary>
        /// posicion follows List.Insert: 0 to Count inclusive, where Count appends; any other value
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public void InsertarItem(KryptonContextMenuItemBase elemento, int posicion)
        {
            PGDataGridEnPanel.MenuItemConActivador item = new PGDataGridEnPanel.MenuItemConActivador();
            item.item = elemento;
            item.HandlerActivador = null;
            _ListaItemsExtra.Insert(posicion, item);
        }

        public void InsertarItem(string titulo, string descripcion, System.Drawing.Image imagen, object tag, EventHandler handler, int posicion)
        {
            PGDataGridEnPanel.MenuItemConActivador item = new PGDataGridEnPanel.MenuItemConActivador();
            item.item = PGUtilidades.CrearMenuItem(titulo, descripcion, imagen, tag, handler);
            item.HandlerActivador = null;
            _ListaItemsExtra.Insert(posicion, item);
        }

        /// <summary>
        /// Matches the wrapped element by reference and removes only the first match; an element
        /// that was never added is ignored.
        /// </summary>
        public void EliminarItem(KryptonContextMenuItemBase elemento)
        {
            PGDataGridEnPanel.MenuItemConActivador itemAQuitar = _ListaItemsExtra.FirstOrDefault(x => x.item == elemento);
            if (itemAQuitar != null)
            {
                _ListaItemsExtra.Remove(itemAQuitar);
            }
        }
        /// <summary>
        /// Unlike the overload above, this one throws ArgumentOutOfRangeException for an index
        /// outside the list.
        /// </summary>
        public void EliminarItem(int posicion)
        {
            _ListaItemsExtra.RemoveAt(posicion);
        }

        public void EliminarTodosItems()
        {
            _ListaItemsExtra.Clear();
        }

        #endregion


        #region Habilitación de botones del MenuContextual

        //  Estos métodos si bien están declaradas con la clase Control
        //  se debe derivar la clase y sobreescribirlas en el método
        //  pertinente en el caso de que necesitemos habilitar
        //  las opciones del menú contextual de diferente manera en
        //  función del estado de otros datos siempre y cuando estos
        //  estén disponibles dentro de un PGControlPanelGestion

        public virtual bool HabilitarBotonEliminar(PelveBex.Controles.PGControlPanelGestion panelPadre)
        {
            // Checks run in order: the read-only flag, then the panel's enabled flag (which
            // ActualizarSeleccion keeps in step with the selection), then whether any row is
            // current.
            if (_SoloLectura) { return false; }
            if (!panelPadre.BotonEliminarEnabled) { return false; }
            if (this.CurrentRow == null) { return false; }
            return true;
        }

        public virtual bool HabilitarBotonEditar(PelveBex.Controles.PGControlPanelGestion panelPadre)
        {
            if (_SoloLectura) { return false; }
            if (!panelPadre.BotonEditarEnabled) { return false; }
            if (this.CurrentRow == null) { return false; }
            return true;
        }

        /// <summary>
        /// Adding a row needs no selection, so only the read-only flag can disable it; the panel's
        /// own enabled flag for this button is not consulted.
        /// </summary>
        public virtual bool HabilitarBotonNuevo(PelveBex.Controles.PGControlPanelGestion panelPadre)
        {
            if (_SoloLectura) { return false; }
            return true;
        }

        public virtual bool HabilitarBotonBajar(PelveBex.Controles.PGControlPanelGestion panelPadre)
        {
            if (_SoloLectura) { return false; }
            if (!panelPadre.BotonBajarEnabled) { return false; }
            if (this.SelectedRows.Count == 0) { return false; }
            // Blocks moving the last row down; with 5 rows and row 4 selected, 4 + 1 == 5, so the
            // method returns false.
            if (this.SelectedRows[0].Index + 1 == this.RowCount) { return false; }
            return true;
        }

        public virtual bool HabilitarBotonSubir(PelveBex.Controles.PGControlPanelGestion panelPadre)
        {
            if (_SoloLectura) { return false; }
            if (!panelPadre.BotonSubirEnabled) { return false; }
            if (this.SelectedRows.Count == 0) { return false; }
            // Blocks moving the first row up, because index 0 has no row above it.
            if (this.SelectedRows[0].Index == 0) { return false; }
            return true;
        }

        /// <summary>
        /// Beyond the read-only flag, the decision is left entirely to the panel's
        /// BotonExtra1Enabled; the grid's selection is not checked.
        /// </summary>
        public virtual bool HabilitarBotonExtra1(PelveBex.Controles.PGControlPanelGestion panelPadre)
        {
            if (_SoloLectura) { return false; }
            return panelPadre.BotonExtra1Enabled;
        }

        public virtual bool HabilitarBotonExtra2(PelveBex.Controles.PGControlPanelGestion panelPadre)
        {
            if (_SoloLectura) { return false; }
            return panelPadre.BotonExtra2Enabled;
        }

        #endregion


        #region Operaciones en los datos del datagrid

        public void VaciarLista()
        {
            // Removes every row directly from the Rows collection.
            this.Rows.Clear();
        }

        public DataGridViewRow NuevaFila()
        {
            // Rows.Add(1) appends one row and returns its index, which is then used to return that
            // new row.
            return this.Rows[this.Rows.Add(1)];
        }

        #endregion


        #region Control del repintado

        [DllImport("user32.dll")]
        private static extern int SendMessage(IntPtr hWnd,
        int wMsg, bool wParam, int lParam);
        /// <summary>
        /// Win32 message that turns a window's redrawing off (wParam false) or back on (wParam
        /// true).
        /// </summary>
        private const int WM_SETREDRAW = 11;

        public bool SuspenderRepintado
        {
            set
            {
                // The message is sent only when the state actually changes, so setting true twice
                // sends it once. Reading Handle forces the window handle to be created if it does
                // not exist yet.
                if (value == true)
                {
                    if (this._SuspenderRepintado == false)
                    {
                        SendMessage(this.Handle, WM_SETREDRAW, false, 0);
                    }
                }
                else
                {
                    if (this._SuspenderRepintado == true)
                    {
                        SendMessage(this.Handle, WM_SETREDRAW, true, 0);
                        // While redrawing was off, nothing was painted, so Refresh forces a full
                        // repaint once it is back on.
                        this.Refresh();
                    }
                }

                this._SuspenderRepintado = value;
            }
            get
            {
                return this._SuspenderRepintado;
            }
        }

        #endregion


        #region Members

        /// <summary>
        /// Copied from the parent panel's SoloLectura by the ReadOnly setter and by
        /// MostrarMenuContextual; it stays false if the grid never sits in a PGControlPanelGestion.
        /// </summary>
        bool _SoloLectura;

        private List<MenuItemConActivador> _ListaItemsExtra;
        private bool _SuspenderRepintado = false;
        private System.ComponentModel.IContainer components;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenu _Menu;
        #endregion


        #region Menu Contextual

        /// <summary>
        /// Rebuilds the whole menu on every call, so visibility, text and enabled states always
        /// reflect the panel and the selection at the moment of the click.
        /// </summary>
        private void MostrarMenuContextual()
        {

            ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems o1 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems();
            // Target size for the extra buttons' images, which are converted to 32x32 bitmaps
            // before being placed in the menu.
            Size ImageSize = new Size(32, 32);

            // Without a PGControlPanelGestion parent, the standard entries and heading are skipped
            // and only the registered extra items are offered.
            if (this.Parent is PelveBex.Controles.PGControlPanelGestion)
            {
                PelveBex.Controles.PGControlPanelGestion panelGestion = this.Parent as PelveBex.Controles.PGControlPanelGestion;
                // Refreshed before the Habilitar calls below, because each of them checks
                // _SoloLectura first.
                _SoloLectura = panelGestion.SoloLectura;
                KryptonContextMenuItem item;

                o1.Items.Add(new KryptonContextMenuHeading(PelveBex.Properties.Resources.PGDataGridEnPanel_GestionDeElementos));

                //  Boton Nuevo
                if (panelGestion.BotonNuevoVisible)
                {
                    // Each standard entry is added only when the panel marks it visible, and its
                    // Enabled state comes from the matching virtual Habilitar method, so derived
                    // grids can change the rule.
                    item = PGUtilidades.CrearMenuItem(panelGestion.BotonNuevoTexto, panelGestion.BotonNuevoTooltip, Properties.Resources.Nuevo, null, new EventHandler(itemNuevo_Click));
                    item.Enabled = HabilitarBotonNuevo(panelGestion);
                    o1.Items.Add(item);
                }

                //  Bóton Eliminar
                if (panelGestion.BotonEliminarVisible)
                {
                    item = PGUtilidades.CrearMenuItem(panelGestion.BotonEliminarTexto, panelGestion.BotonEliminarTooltip, Properties.Resources.Cancelar, null, new EventHandler(itemEliminar_Click));
                    item.Enabled = HabilitarBotonEliminar(panelGestion);
                    o1.Items.Add(item);
                }

                //  Botón Editar
                if (panelGestion.BotonEditarVisible)
                {
                    item = PGUtilidades.CrearMenuItem(panelGestion.BotonEditarTexto, panelGestion.BotonEditarTooltip, Properties.Resources.Editar, null, new EventHandler(itemEditar_Click));
                    item.Enabled = HabilitarBotonEditar(panelGestion);
                    o1.Items.Add(item);
                }

                //  Botón Subir
                if (panelGestion.BotonSubirVisible)
                {
                    // Unlike the other entries, Subir and Bajar take their tooltip from the grid's
                    // own resources rather than from the panel.
                    item = PGUtilidades.CrearMenuItem(panelGestion.BotonSubirTexto, Resources.PGDataGridEnPanel_IntercambiaLaFilaSeleccionadaConLaFilaSuperior, PelveBex.Properties.Resources.FlechaArriba, null, new EventHandler(itemSubir_Click));
                    item.Enabled = HabilitarBotonSubir(panelGestion);
                    o1.Items.Add(item);
                }

                //  Botón Bajar
                if (panelGestion.BotonBajarVisible)
                {
                    item = PGUtilidades.CrearMenuItem(panelGestion.BotonBajarTexto, Resources.PGDataGridEnPanel_IntercambiaLaFilaSeleccionadaConLaFilaInferior, PelveBex.Properties.Resources.FlechaAbajo, null, new EventHandler(itemBajar_Click));
                    item.Enabled = HabilitarBotonBajar(panelGestion);
                    o1.Items.Add(item);
                }

                if(panelGestion.BotonExtra1Visible)
                {
                    item = PGUtilidades.CrearMenuItem(
                                                                        panelGestion.BotonExtra1Texto
                                                                       ,panelGestion.BotonExtra1Tooltip
                                                                       ,PGUtilidades.GenerarBitmapDeImagen(panelGestion.BotonExtra1Imagen, ImageSize)
                                                                       ,null
                                                                       ,new EventHandler(itemExtra1_Click)
                                                                      );
                    item.Enabled = HabilitarBotonExtra1(panelGestion);
                    o1.Items.Add(item);
                }

                if (panelGestion.BotonExtra2Visible)
                {
                    item = PGUtilidades.CrearMenuItem(
                                                                        panelGestion.BotonExtra2Texto
                                                                       ,panelGestion.BotonExtra2Tooltip
                                                                       ,PGUtilidades.GenerarBitmapDeImagen(panelGestion.BotonExtra2Imagen, ImageSize)
                                                                       ,null
                                                                       ,new EventHandler(itemExtra2_Click)
                                                                      );
                    item.Enabled = HabilitarBotonExtra2(panelGestion);
                    o1.Items.Add(item);
                }
            }

            // Extra items are appended after the standard ones, in list order.
            foreach (MenuItemConActivador item1 in _ListaItemsExtra)
            {
                o1.Items.Add(item1.item);
                if (item1 != null && item1.HandlerActivador != null)
                {
                    (o1.Items.Last() as ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem).Enabled = item1.HandlerActivador();
                }
            }

            // Cleared first so that the items from the previous opening do not pile up. With a
            // panel parent, the heading alone makes the count non-zero, so the menu always shows;
            // without one, it shows only if extra items exist.
            _Menu.Items.Clear();
            if (o1.Items.Count > 0)
            {
                _Menu.Items.Add(o1);
                _Menu.Show(this);
            }
        }


        /// <summary>
        /// These handlers cast Parent without checking it, because the menu entries that call them
        /// are only created when Parent is a PGControlPanelGestion.
        /// </summary>
        private void itemBajar_Click(object sender, EventArgs e)
        {
            (this.Parent as PelveBex.Controles.PGControlPanelGestion).Bajar();
        }

        private void itemSubir_Click(object sender, EventArgs e)
        {
            (this.Parent as PelveBex.Controles.PGControlPanelGestion).Subir();
        }

        private void itemEditar_Click(object sender, EventArgs e)
        {
            (this.Parent as PelveBex.Controles.PGControlPanelGestion).Editar();
        }

        private void itemEliminar_Click(object sender, EventArgs e)
        {
            (this.Parent as PelveBex.Controles.PGControlPanelGestion).Eliminar();
        }

        private void itemNuevo_Click(object sender, EventArgs e)
        {
            (this.Parent as PelveBex.Controles.PGControlPanelGestion).Nuevo();
        }

        private void itemExtra1_Click(object sender, EventArgs e)
        {
            (this.Parent as PelveBex.Controles.PGControlPanelGestion).BExtra1();
        }

        private void itemExtra2_Click(object sender, EventArgs e)
        {
            (this.Parent as PelveBex.Controles.PGControlPanelGestion).BExtra2();
        }

        #endregion

        #region métodos

        /// <summary>
        /// A click on a cell makes it current, which with FullRowSelect selects its row; a click
        /// elsewhere clears both the current cell and the selection. This happens before the
        /// right-click menu is built, so the menu's enabled states match the row just clicked.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);

            DataGridView.HitTestInfo dataGridViewHitTest = base.HitTest(e.X, e.Y);
            if (dataGridViewHitTest.RowIndex != -1 && dataGridViewHitTest.ColumnIndex != -1)
            {
                this.CurrentCell = base.Rows[dataGridViewHitTest.RowIndex].Cells[dataGridViewHitTest.ColumnIndex];
            }
            else
            {
                this.CurrentCell = null;
                base.ClearSelection();
            }

            if (e.Button == MouseButtons.Right)
            {
                this.MostrarMenuContextual();
            }


            // Raised for both buttons whenever a data row was hit; the row's Tag travels as
            // SelectedObject.
            if (dataGridViewHitTest.RowIndex >= 0)
            {
                if (this.OnGrupoSeleccionado != null)
                {
                    this.OnGrupoSeleccionado(this, new GrupoEventArgs() { SelectedIndex = dataGridViewHitTest.RowIndex, SelectedObject = base.Rows[dataGridViewHitTest.RowIndex].Tag });
                }
            }

        }

        /// <summary>
        /// When read-only or on the header row, the method returns before calling base, so the
        /// CellMouseDoubleClick event is not raised either.
        /// </summary>
        protected override void OnCellMouseDoubleClick(DataGridViewCellMouseEventArgs e)
        {

            if(_SoloLectura) { return; }  
            if (e.RowIndex == -1) { return; }

            base.OnCellMouseDoubleClick(e);

            if (this.Parent == null) { return; }
            if (!(this.Parent is PelveBex.Controles.PGControlPanelGestion)) { return; }

            PelveBex.Controles.PGControlPanelGestion panelGestion = this.Parent as PelveBex.Controles.PGControlPanelGestion;

            // Editing goes through the panel only when its Editar button is enabled, which
            // ActualizarSeleccion sets only when exactly one row is selected.
            if (panelGestion.BotonEditarEnabled)
            {
                panelGestion.Editar();
            }
        }

        /// <summary>
        /// Keeps the panel's buttons in step with every selection change.
        /// </summary>
        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);
            this.ActualizarSeleccion();
        }

        /// <summary>
        /// Also re-syncs the panel's buttons on every paint, so changes that raise no selection
        /// event, such as a new row count, are picked up as well.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            this.ActualizarSeleccion();
        }

        /// <summary>
        /// Virtual, so a derived grid can apply its own enabling rules. With no
        /// PGControlPanelGestion parent, it only clears the selection in the empty case.
        /// </summary>
        protected virtual void ActualizarSeleccion()
        {
            PelveBex.Controles.PGControlPanelGestion panelGestion;
            if (this.Parent is PelveBex.Controles.PGControlPanelGestion)
            {
                panelGestion = this.Parent as PelveBex.Controles.PGControlPanelGestion;
            }
            else
            {
                panelGestion = null;
            }


            // Example with 3 rows and row 0 selected: Subir is off (0 > 0 is false), and Bajar is
            // on because 0 < 2.
            switch (this.SelectedRows.Count)
            {
                case 0:

                    // With no full row selected, this also clears any partially selected cells, so
                    // a cell selection is not left behind.
                    this.ClearSelection();

                    if (panelGestion != null)
                    {
                        panelGestion.BotonEliminarEnabled = false;
                        panelGestion.BotonEditarEnabled = false;
                        panelGestion.BotonSubirEnabled = false;
                        panelGestion.BotonBajarEnabled = false;
                    }

                    break;
                case 1:

                    if (panelGestion != null)
                    {
                        panelGestion.BotonEliminarEnabled = true;
                        panelGestion.BotonEditarEnabled = true;
                        panelGestion.BotonSubirEnabled = this.SelectedRows[0].Index > 0;
                        panelGestion.BotonBajarEnabled = this.SelectedRows[0].Index < this.RowCount - 1;
                    }

                    break;
                // Two or more rows are selected: only Eliminar stays on, because editing and
                // moving act on a single row.
                default:

                    if (panelGestion != null)
                    {
                        panelGestion.BotonEliminarEnabled = true;
                        panelGestion.BotonEditarEnabled = false;
                        panelGestion.BotonSubirEnabled = false;
                        panelGestion.BotonBajarEnabled = false;
                    }

                    break;
            }


        }

        #endregion


        #region Implementaciones auto-generadas por el IDE

        //  Estos bloques de código, generados por el IDE, puden no estar directamente relacionados
        //  con la clase. Se mantienen dentro de las vallas de la función auto-generada

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only during explicit disposal, not when called from
            // a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Function Generada
        /// <summary>
        /// Creates the Krypton context menu that MostrarMenuContextual fills and shows, and sets
        /// the grid's List styles; the constructor later overrides GridStyles.Style.
        /// </summary>
        private void InitializeComponent()
        {
            this._Menu = new ComponentFactory.Krypton.Toolkit.KryptonContextMenu();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // _Menu
            // 
            this._Menu.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this._Menu.Tag = null;
            // 
            // base
            // 
            this.GridStyles.Style = ComponentFactory.Krypton.Toolkit.DataGridViewStyle.List;
            this.GridStyles.StyleBackground = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelAlternate;
            this.GridStyles.StyleColumn = ComponentFactory.Krypton.Toolkit.GridStyle.List;
            this.GridStyles.StyleDataCells = ComponentFactory.Krypton.Toolkit.GridStyle.List;
            this.GridStyles.StyleRow = ComponentFactory.Krypton.Toolkit.GridStyle.List;
            this.StateCommon.BackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelAlternate;
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #endregion

    }
}
