namespace PelveBex
{
    partial class PGVentanaBuscador
    {
        /// <summary> 
        /// Variable del diseñador necesaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup kryptonHeaderGroup3;
        private ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup buttonSpecHeaderGroup5;
        private ComponentFactory.Krypton.Toolkit.KryptonSplitContainer _Splitter1;
        private ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup _HGResultados;
        private ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup _HGBusqueda;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel _PanelBusqueda;
        private System.Windows.Forms.TableLayoutPanel _TLCajas;
        private ComponentFactory.Krypton.Toolkit.KryptonRadioButton kryptonRadioButton1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel6;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox kryptonTextBox6;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel7;
        private ComponentFactory.Krypton.Toolkit.KryptonRadioButton kryptonRadioButton2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private ComponentFactory.Krypton.Toolkit.KryptonRadioButton kryptonRadioButton3;
        private ComponentFactory.Krypton.Toolkit.KryptonRadioButton kryptonRadioButton4;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private ComponentFactory.Krypton.Toolkit.KryptonRadioButton kryptonRadioButton5;
        private ComponentFactory.Krypton.Toolkit.KryptonRadioButton kryptonRadioButton6;
        private ComponentFactory.Krypton.Toolkit.KryptonButton _BBuscar;
        private ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup _BSeleccionar;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridView _GridResultados;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column4;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column5;
        private PelveBex.Controles.PGControlBusqueda _ControlBusqueda;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenu _MenuAcciones;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading kryptonContextMenuHeading1;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading kryptonContextMenuHeading2;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading kryptonContextMenuHeading3;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading kryptonContextMenuHeading4;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading kryptonContextMenuHeading5;

        /// <summary> 
        /// Limpiar los recursos que se estén usando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben desechar; false en caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de componentes

        /// <summary> 
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PGVentanaBuscador));
            this.kryptonHeaderGroup3 = new ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup();
            this.buttonSpecHeaderGroup5 = new ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup();
            this._Splitter1 = new ComponentFactory.Krypton.Toolkit.KryptonSplitContainer();
            this._HGBusqueda = new ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup();
            this._PanelBusqueda = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this._ControlBusqueda = new PelveBex.Controles.PGControlBusqueda();
            this._TLCajas = new System.Windows.Forms.TableLayoutPanel();
            this._BBuscar = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this._HGResultados = new ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup();
            this._BSeleccionar = new ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup();
            this._GridResultados = new ComponentFactory.Krypton.Toolkit.KryptonDataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.kryptonLabel6 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonTextBox6 = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.kryptonLabel7 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonRadioButton2 = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            this.kryptonRadioButton1 = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.kryptonRadioButton3 = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            this.kryptonRadioButton4 = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.kryptonRadioButton5 = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            this.kryptonRadioButton6 = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            this._MenuAcciones = new ComponentFactory.Krypton.Toolkit.KryptonContextMenu();
            this.kryptonContextMenuHeading1 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading();
            this.kryptonContextMenuHeading2 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading();
            this.kryptonContextMenuHeading3 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading();
            this.kryptonContextMenuHeading4 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading();
            this.kryptonContextMenuHeading5 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria14)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria15)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria16)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria17)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria18)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria19)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria20)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._PanelFondo)).BeginInit();
            this._PanelFondo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup3.Panel)).BeginInit();
            this.kryptonHeaderGroup3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._Splitter1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._Splitter1.Panel1)).BeginInit();
            this._Splitter1.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._Splitter1.Panel2)).BeginInit();
            this._Splitter1.Panel2.SuspendLayout();
            this._Splitter1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._HGBusqueda)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._HGBusqueda.Panel)).BeginInit();
            this._HGBusqueda.Panel.SuspendLayout();
            this._HGBusqueda.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._PanelBusqueda)).BeginInit();
            this._PanelBusqueda.SuspendLayout();
            this._TLCajas.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._HGResultados)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._HGResultados.Panel)).BeginInit();
            this._HGResultados.Panel.SuspendLayout();
            this._HGResultados.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._GridResultados)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // _PanelFondo
            // 
            this._PanelFondo.Controls.Add(this._Splitter1);
            this._PanelFondo.Controls.SetChildIndex(this._Splitter1, 0);
            // 
            // kryptonHeaderGroup3
            // 
            resources.ApplyResources(this.kryptonHeaderGroup3, "kryptonHeaderGroup3");
            this.kryptonHeaderGroup3.ButtonSpecs.AddRange(new ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup[] {
            this.buttonSpecHeaderGroup5});
            this.kryptonHeaderGroup3.GroupBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelAlternate;
            this.kryptonHeaderGroup3.GroupBorderStyle = ComponentFactory.Krypton.Toolkit.PaletteBorderStyle.HeaderSecondary;
            this.kryptonHeaderGroup3.HeaderStylePrimary = ComponentFactory.Krypton.Toolkit.HeaderStyle.Secondary;
            this.kryptonHeaderGroup3.HeaderVisibleSecondary = false;
            this.kryptonHeaderGroup3.Name = "kryptonHeaderGroup3";
            // 
            // kryptonHeaderGroup3.Panel
            // 
            resources.ApplyResources(this.kryptonHeaderGroup3.Panel, "kryptonHeaderGroup3.Panel");
            this.kryptonHeaderGroup3.StateCommon.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.kryptonHeaderGroup3.StateCommon.Border.Rounding = 10;
            this.kryptonHeaderGroup3.StateCommon.HeaderPrimary.Content.ShortText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
            this.kryptonHeaderGroup3.ValuesPrimary.Heading = resources.GetString("kryptonHeaderGroup3.ValuesPrimary.Heading");
            this.kryptonHeaderGroup3.ValuesPrimary.Image = null;
            // 
            // buttonSpecHeaderGroup5
            // 
            resources.ApplyResources(this.buttonSpecHeaderGroup5, "buttonSpecHeaderGroup5");
            this.buttonSpecHeaderGroup5.UniqueName = "7E5D96AFEA51435E7E5D96AFEA51435E";
            // 
            // _Splitter1
            // 
            this._Splitter1.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this._Splitter1, "_Splitter1");
            this._Splitter1.Name = "_Splitter1";
            // 
            // _Splitter1.Panel1
            // 
            this._Splitter1.Panel1.Controls.Add(this._HGBusqueda);
            // 
            // _Splitter1.Panel2
            // 
            this._Splitter1.Panel2.Controls.Add(this._HGResultados);
            // 
            // _HGBusqueda
            // 
            resources.ApplyResources(this._HGBusqueda, "_HGBusqueda");
            this._HGBusqueda.HeaderStylePrimary = ComponentFactory.Krypton.Toolkit.HeaderStyle.Custom1;
            this._HGBusqueda.HeaderVisibleSecondary = false;
            this._HGBusqueda.Name = "_HGBusqueda";
            // 
            // _HGBusqueda.Panel
            // 
            this._HGBusqueda.Panel.Controls.Add(this._PanelBusqueda);
            this._HGBusqueda.StateCommon.HeaderPrimary.Content.LongText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this._HGBusqueda.StateCommon.HeaderPrimary.Content.Padding = new System.Windows.Forms.Padding(7);
            this._HGBusqueda.ValuesPrimary.Heading = resources.GetString("_HGBusqueda.ValuesPrimary.Heading");
            this._HGBusqueda.ValuesPrimary.Image = null;
            // 
            // _PanelBusqueda
            // 
            resources.ApplyResources(this._PanelBusqueda, "_PanelBusqueda");
            this._PanelBusqueda.Controls.Add(this._ControlBusqueda);
            this._PanelBusqueda.Controls.Add(this._TLCajas);
            this._PanelBusqueda.Name = "_PanelBusqueda";
            // 
            // _ControlBusqueda
            // 
            this._ControlBusqueda.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._ControlBusqueda, "_ControlBusqueda");
            this._ControlBusqueda.ModoVisualizacionActual = null;
            this._ControlBusqueda.Name = "_ControlBusqueda";
            this._ControlBusqueda.ModoVisualizacionCambiado += new PelveBex.Controles.PGControlBusqueda.Delegate_ModoVisualizacionCambiado(this._ControlBusqueda_ModoVisualizacionCambiado);
            // 
            // _TLCajas
            // 
            resources.ApplyResources(this._TLCajas, "_TLCajas");
            this._TLCajas.BackColor = System.Drawing.Color.Transparent;
            this._TLCajas.Controls.Add(this._BBuscar, 0, 0);
            this._TLCajas.Name = "_TLCajas";
            // 
            // _BBuscar
            // 
            resources.ApplyResources(this._BBuscar, "_BBuscar");
            this.ToolTipVentana.SetImagen(this._BBuscar, ((System.Drawing.Image)(resources.GetObject("_BBuscar.Imagen"))));
            this._BBuscar.Name = "_BBuscar";
            this._BBuscar.TabStop = false;
            this.ToolTipVentana.SetTexto(this._BBuscar, resources.GetString("_BBuscar.Texto"));
            this.ToolTipVentana.SetTitulo(this._BBuscar, resources.GetString("_BBuscar.Titulo"));
            this._BBuscar.Values.Text = resources.GetString("_BBuscar.Values.Text");
            this._BBuscar.Click += new System.EventHandler(this._BBuscar_Click);
            // 
            // _HGResultados
            // 
            this._HGResultados.AutoCollapseArrow = false;
            this._HGResultados.ButtonSpecs.AddRange(new ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup[] {
            this._BSeleccionar});
            resources.ApplyResources(this._HGResultados, "_HGResultados");
            this._HGResultados.HeaderStylePrimary = ComponentFactory.Krypton.Toolkit.HeaderStyle.Custom1;
            this._HGResultados.HeaderVisibleSecondary = false;
            this._HGResultados.Name = "_HGResultados";
            // 
            // _HGResultados.Panel
            // 
            this._HGResultados.Panel.Controls.Add(this._GridResultados);
            this._HGResultados.StateCommon.HeaderPrimary.Content.LongText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this._HGResultados.StateCommon.HeaderPrimary.Content.Padding = new System.Windows.Forms.Padding(7);
            this._HGResultados.ValuesPrimary.Heading = resources.GetString("_HGResultados.ValuesPrimary.Heading");
            this._HGResultados.ValuesPrimary.Image = null;
            // 
            // _BSeleccionar
            // 
            resources.ApplyResources(this._BSeleccionar, "_BSeleccionar");
            this._BSeleccionar.UniqueName = "F1C0313A47404350F1C0313A47404350";
            this._BSeleccionar.Click += new System.EventHandler(this._BSeleccionar_Click);
            // 
            // _GridResultados
            // 
            this._GridResultados.AllowUserToAddRows = false;
            this._GridResultados.AllowUserToDeleteRows = false;
            this._GridResultados.AllowUserToOrderColumns = true;
            this._GridResultados.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this._GridResultados.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this._GridResultados.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3,
            this.Column4,
            this.Column5});
            resources.ApplyResources(this._GridResultados, "_GridResultados");
            this._GridResultados.GridStyles.Style = ComponentFactory.Krypton.Toolkit.DataGridViewStyle.Mixed;
            this._GridResultados.GridStyles.StyleBackground = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this._GridResultados.GridStyles.StyleDataCells = ComponentFactory.Krypton.Toolkit.GridStyle.Sheet;
            this._GridResultados.HideOuterBorders = true;
            this._GridResultados.Name = "_GridResultados";
            this._GridResultados.ReadOnly = true;
            this._GridResultados.RowHeadersVisible = false;
            this._GridResultados.RowTemplate.Height = 18;
            this._GridResultados.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._GridResultados.StateCommon.Background.Color1 = System.Drawing.Color.White;
            this._GridResultados.StateCommon.Background.Color2 = System.Drawing.Color.White;
            this._GridResultados.StateCommon.BackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this._GridResultados.StateCommon.DataCell.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom)));
            this._GridResultados.StateCommon.DataCell.Content.Padding = new System.Windows.Forms.Padding(-5);
            // 
            // Column1
            // 
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // Column2
            // 
            resources.ApplyResources(this.Column2, "Column2");
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            // 
            // Column3
            // 
            resources.ApplyResources(this.Column3, "Column3");
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            // 
            // Column4
            // 
            resources.ApplyResources(this.Column4, "Column4");
            this.Column4.Name = "Column4";
            this.Column4.ReadOnly = true;
            // 
            // Column5
            // 
            this.Column5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Column5, "Column5");
            this.Column5.Name = "Column5";
            this.Column5.ReadOnly = true;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.Controls.Add(this.kryptonLabel6, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.kryptonTextBox6, 1, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // kryptonLabel6
            // 
            resources.ApplyResources(this.kryptonLabel6, "kryptonLabel6");
            this.kryptonLabel6.Name = "kryptonLabel6";
            this.kryptonLabel6.Values.Text = resources.GetString("kryptonLabel6.Values.Text");
            // 
            // kryptonTextBox6
            // 
            resources.ApplyResources(this.kryptonTextBox6, "kryptonTextBox6");
            this.kryptonTextBox6.Name = "kryptonTextBox6";
            // 
            // kryptonLabel7
            // 
            resources.ApplyResources(this.kryptonLabel7, "kryptonLabel7");
            this.kryptonLabel7.Name = "kryptonLabel7";
            this.kryptonLabel7.Values.Text = resources.GetString("kryptonLabel7.Values.Text");
            // 
            // kryptonRadioButton2
            // 
            resources.ApplyResources(this.kryptonRadioButton2, "kryptonRadioButton2");
            this.kryptonRadioButton2.Name = "kryptonRadioButton2";
            this.kryptonRadioButton2.Values.Text = resources.GetString("kryptonRadioButton2.Values.Text");
            // 
            // kryptonRadioButton1
            // 
            this.kryptonRadioButton1.Checked = true;
            resources.ApplyResources(this.kryptonRadioButton1, "kryptonRadioButton1");
            this.kryptonRadioButton1.Name = "kryptonRadioButton1";
            this.kryptonRadioButton1.Values.Text = resources.GetString("kryptonRadioButton1.Values.Text");
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel2.Controls.Add(this.kryptonRadioButton3, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.kryptonRadioButton4, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // kryptonRadioButton3
            // 
            resources.ApplyResources(this.kryptonRadioButton3, "kryptonRadioButton3");
            this.kryptonRadioButton3.Name = "kryptonRadioButton3";
            this.kryptonRadioButton3.Values.Text = resources.GetString("kryptonRadioButton3.Values.Text");
            // 
            // kryptonRadioButton4
            // 
            this.kryptonRadioButton4.Checked = true;
            resources.ApplyResources(this.kryptonRadioButton4, "kryptonRadioButton4");
            this.kryptonRadioButton4.Name = "kryptonRadioButton4";
            this.kryptonRadioButton4.Values.Text = resources.GetString("kryptonRadioButton4.Values.Text");
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel3.Controls.Add(this.kryptonRadioButton5, 0, 1);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // kryptonRadioButton5
            // 
            resources.ApplyResources(this.kryptonRadioButton5, "kryptonRadioButton5");
            this.kryptonRadioButton5.Name = "kryptonRadioButton5";
            this.kryptonRadioButton5.Values.Text = resources.GetString("kryptonRadioButton5.Values.Text");
            // 
            // kryptonRadioButton6
            // 
            this.kryptonRadioButton6.Checked = true;
            resources.ApplyResources(this.kryptonRadioButton6, "kryptonRadioButton6");
            this.kryptonRadioButton6.Name = "kryptonRadioButton6";
            this.kryptonRadioButton6.Values.Text = resources.GetString("kryptonRadioButton6.Values.Text");
            // 
            // _MenuAcciones
            // 
            this._MenuAcciones.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kryptonContextMenuHeading1,
            this.kryptonContextMenuHeading2,
            this.kryptonContextMenuHeading3,
            this.kryptonContextMenuHeading4,
            this.kryptonContextMenuHeading5});
            // 
            // kryptonContextMenuHeading1
            // 
            this.kryptonContextMenuHeading1.ExtraText = PelveBex.Properties.Resources.FContenedorCliente_1212;
            // 
            // kryptonContextMenuHeading2
            // 
            this.kryptonContextMenuHeading2.ExtraText = PelveBex.Properties.Resources.FContenedorCliente_1212;
            // 
            // kryptonContextMenuHeading3
            // 
            this.kryptonContextMenuHeading3.ExtraText = PelveBex.Properties.Resources.FContenedorCliente_1212;
            // 
            // kryptonContextMenuHeading4
            // 
            this.kryptonContextMenuHeading4.ExtraText = PelveBex.Properties.Resources.FContenedorCliente_1212;
            // 
            // kryptonContextMenuHeading5
            // 
            this.kryptonContextMenuHeading5.ExtraText = PelveBex.Properties.Resources.FContenedorCliente_1212;
            // 
            // PGVentanaBuscador
            // 
            this.AcceptButton = this._BBuscar;
            this.HabilitarCategorias = false;
            resources.ApplyResources(this, "$this");
            this.Name = "PGVentanaBuscador";
            this.Load += new System.EventHandler(this.PGBuscador_Load);
            this.Shown += new System.EventHandler(this.PGVentanaBuscador_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PGBuscador_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria14)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria15)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria17)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria18)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria19)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria20)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._PanelFondo)).EndInit();
            this._PanelFondo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup3.Panel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup3)).EndInit();
            this.kryptonHeaderGroup3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._Splitter1.Panel1)).EndInit();
            this._Splitter1.Panel1.ResumeLayout(false);
            this._Splitter1.Panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._Splitter1.Panel2)).EndInit();
            this._Splitter1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._Splitter1)).EndInit();
            this._Splitter1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._HGBusqueda.Panel)).EndInit();
            this._HGBusqueda.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._HGBusqueda)).EndInit();
            this._HGBusqueda.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._PanelBusqueda)).EndInit();
            this._PanelBusqueda.ResumeLayout(false);
            this._PanelBusqueda.PerformLayout();
            this._TLCajas.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._HGResultados.Panel)).EndInit();
            this._HGResultados.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._HGResultados)).EndInit();
            this._HGResultados.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._GridResultados)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
