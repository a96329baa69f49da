using System;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace PelveBex
{
    internal class PGFDebugServidor : PGVentanaServicio
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

		private ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup _HGEvento;
		private ComponentFactory.Krypton.Toolkit.KryptonSplitContainer kryptonSplitContainer1;
		private ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup _HGAcciones;
		private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
		private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel2;
		private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel1;
		private ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup kryptonHeaderGroup1;
		public ComponentFactory.Krypton.Toolkit.KryptonRichTextBox _RHEvento;
		private ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup _BDeserializar;
		private ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup _BSerializar;
        public System.Windows.Forms.PropertyGrid _PROPEvento;
		public ComponentFactory.Krypton.Toolkit.KryptonComboBox _CBClaseEvento;
		public ComponentFactory.Krypton.Toolkit.KryptonTextBox _EIP;
		public ComponentFactory.Krypton.Toolkit.KryptonButton _BEnviarEventoIP;
		public ComponentFactory.Krypton.Toolkit.KryptonButton _BEnviarEventoServidor;
		public ComponentFactory.Krypton.Toolkit.KryptonButton _BEnviarServidorTCP;
		public ComponentFactory.Krypton.Toolkit.KryptonTextBox _EPuero;
		private ComponentFactory.Krypton.Toolkit.KryptonSplitContainer kryptonSplitContainer2;
		private ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup _HGParametros;
		private ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup kryptonHeaderGroup2;
		public System.Windows.Forms.PropertyGrid _PGEventoHistorico;
		private ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup _HGTabla;
		private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel2;
		private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel3;
		private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel4;
		public ComponentFactory.Krypton.Toolkit.KryptonTextBox kryptonTextBox1;
		public ComponentFactory.Krypton.Toolkit.KryptonTextBox kryptonTextBox2;
		public ComponentFactory.Krypton.Toolkit.KryptonButton _BBuscar;
		private ComponentFactory.Krypton.Toolkit.KryptonDataGridView _DGHistoricoEventos;
        private System.Windows.Forms.DataGridViewTextBoxColumn fechaDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn actorDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn accionDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn canalDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn origenDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn destinoDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn eventoDataGridViewTextBoxColumn;
        private System.Windows.Forms.BindingSource logEventoBindingSource;
        public ComponentFactory.Krypton.Toolkit.KryptonButton _BExcepcion;


        public void AñadirLogEvento(PGFContenedorServidor.LogEvento logEvento)
        {
            if (logEvento.Evento is Eventos.PGEVento_PingInterno)
                return;

            if (InvokeRequired)
            {
                Invoke(new Delegate_AñadirLogEvento(AñadirLogEvento), logEvento);
                return;
            }
            logEventoBindingSource.Add(logEvento);
            
        }

        private delegate void Delegate_AñadirLogEvento(PGFContenedorServidor.LogEvento logEvento);

        public PGFDebugServidor()
        {
            InitializeComponent();
        }
                   
        private void _CBClaseEvento_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (PGObjetoSerializableXML.ContieneTipo(_CBClaseEvento.Text))
            {
                _PROPEvento.SelectedObject = PGObjetoSerializableXML.CrearInstancia(_CBClaseEvento.Text);
            }
        }

        private void _PROPEvento_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            _RHEvento.Text = (_PROPEvento.SelectedObject as PGEvento)?.Serializar();
        }

        private void _PROPEvento_SelectedObjectsChanged(object sender, System.EventArgs e)
        {
            _RHEvento.Text = (_PROPEvento.SelectedObject as PGEvento)?.Serializar();
        }

        private void _BDeserializar_Click(object sender, EventArgs e)
        {
            try
            {
                _PROPEvento.SelectedObject = PGObjetoSerializableXML.Deserializar(_RHEvento.Text) ;
            }
            catch (Exception ex)
            {
                PGMessageBox.Error("No se ha podido deserializar el contenido xml. Debido a:\n"+ex.Message,"Deserialización");
            }
        }

        private void _BSerializar_Click(object sender, EventArgs e)
        {
            _RHEvento.Text = (_PROPEvento.SelectedObject as PGEvento)?.Serializar();
        }

        private void _BEnviarEventoServidor_Click(object sender, EventArgs e)
        {
            PGEvento evento = EventoSeleccionado();
            if (evento == null) return;
            evento.FechaCreacion = DateTime.Now;
            ContenedorServidor.EnviarEvento(null, evento);
        }

        private void _BEnviarServidorTCP_Click(object sender, EventArgs e)
        {
            PGEvento evento = EventoSeleccionado();
            if (evento == null) return;
            evento.FechaCreacion = DateTime.Now;
            ContenedorServidor.EnviarEventoTCP(null,PGDireccionTCP.LocalHost(59999), evento);
        }

        private void _BEnviarEventoIP_Click(object sender, EventArgs e)
        {
            PGEvento evento = EventoSeleccionado();
            if (evento == null) return;
            int puerto;
            if (!int.TryParse(_EPuero.Text, out puerto))
            {
                PGMessageBox.Avisar("El puerto '" + _EPuero.Text + "' no es un número válido", "Envío de eventos");
                return;
            }
            evento.FechaCreacion = DateTime.Now;
            ContenedorServidor.EnviarEventoTCP(null,
                new PGDireccionTCP(_EIP.Text,puerto) 
                , evento);
        }

        /// <summary>
        /// Copia del evento de la rejilla de propiedades; avisa y devuelve null si no hay ningún evento
        /// </summary>
        private PGEvento EventoSeleccionado()
        {
            PGEvento evento = (_PROPEvento.SelectedObject as PGEvento)?.Clone() as PGEvento;
            if (evento == null)
                PGMessageBox.Avisar("No hay ningún evento seleccionado para enviar", "Envío de eventos");
            return evento;
        }

        private void _DGHistoricoEventos_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                if (_DGHistoricoEventos.SelectedCells.Count > 0)
                {
                    int seleccionadoFila = _DGHistoricoEventos.SelectedCells[0].RowIndex;
                    if (seleccionadoFila >= 0)
                    {

                        PGEvento evento = (PGEvento)_DGHistoricoEventos.Rows[seleccionadoFila].Cells[6].Value;
                        this._PGEventoHistorico.SelectedObject = evento;
                    }
                }

            }
            catch { }
        }       

        private void _DGHistoricoEventos_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {

        }

        protected override void OnActualizarControles(PGServicio servicio)
        {
           
        }

        private void _BExcepcion_Click(object sender, EventArgs e)
        {
            throw new Exception("Excepción de interfaz manual");
        }

        private void _BLanzarAviso_Click(object sender, EventArgs e)
        {

        }

        private void _BNuevaProgramacionInmediata_Click(object sender, EventArgs e)
        {

        }

        private void _BNuevaProgramacionPeriodica_Click(object sender, EventArgs e)
        {

        }

        private void _BNuevaProgramacionFechasEspecificas_Click(object sender, EventArgs e)
        {

        }

        private void _BCrearNuevo_Click(object sender, EventArgs e)
        {

        }

        private void _BEnviarAlarma_Click(object sender, EventArgs e)
        {

        }

        private void _BEnviarAviso_Click(object sender, EventArgs e)
        {

        }

        private void PGFDebugServidor_Load(object sender, EventArgs e)
        {

        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PGFDebugServidor));
            PGVentana.PGCategoriaVentana pgCategoriaVentana1 = new PGVentana.PGCategoriaVentana();
            PGVentana.PGCategoriaVentana pgCategoriaVentana2 = new PGVentana.PGCategoriaVentana();
            PGVentana.PGCategoriaVentana pgCategoriaVentana3 = new PGVentana.PGCategoriaVentana();
            this._HGEvento = new ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup();
            this._PROPEvento = new System.Windows.Forms.PropertyGrid();
            this._CBClaseEvento = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.kryptonSplitContainer1 = new ComponentFactory.Krypton.Toolkit.KryptonSplitContainer();
            this.kryptonHeaderGroup1 = new ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup();
            this._BDeserializar = new ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup();
            this._BSerializar = new ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup();
            this._RHEvento = new ComponentFactory.Krypton.Toolkit.KryptonRichTextBox();
            this._HGAcciones = new ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup();
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this._BExcepcion = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kryptonLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this._EPuero = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this._EIP = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this._BEnviarEventoIP = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this._BEnviarEventoServidor = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this._BEnviarServidorTCP = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kryptonSplitContainer2 = new ComponentFactory.Krypton.Toolkit.KryptonSplitContainer();
            this.kryptonHeaderGroup2 = new ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup();
            this._PGEventoHistorico = new System.Windows.Forms.PropertyGrid();
            this._HGParametros = new ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup();
            this.kryptonPanel2 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.kryptonLabel3 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel4 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonTextBox1 = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.kryptonTextBox2 = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this._BBuscar = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this._HGTabla = new ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup();
            this._DGHistoricoEventos = new ComponentFactory.Krypton.Toolkit.KryptonDataGridView();
            this.fechaDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.actorDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.accionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.canalDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.origenDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.destinoDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.eventoDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.logEventoBindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria1)).BeginInit();
            this.PanelCategoria1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria2)).BeginInit();
            this.PanelCategoria2.SuspendLayout();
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
            ((System.ComponentModel.ISupportInitialize)(this._HGEvento)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._HGEvento.Panel)).BeginInit();
            this._HGEvento.Panel.SuspendLayout();
            this._HGEvento.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._CBClaseEvento)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonSplitContainer1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonSplitContainer1.Panel1)).BeginInit();
            this.kryptonSplitContainer1.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonSplitContainer1.Panel2)).BeginInit();
            this.kryptonSplitContainer1.Panel2.SuspendLayout();
            this.kryptonSplitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup1.Panel)).BeginInit();
            this.kryptonHeaderGroup1.Panel.SuspendLayout();
            this.kryptonHeaderGroup1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._HGAcciones)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._HGAcciones.Panel)).BeginInit();
            this._HGAcciones.Panel.SuspendLayout();
            this._HGAcciones.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonSplitContainer2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonSplitContainer2.Panel1)).BeginInit();
            this.kryptonSplitContainer2.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonSplitContainer2.Panel2)).BeginInit();
            this.kryptonSplitContainer2.Panel2.SuspendLayout();
            this.kryptonSplitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup2.Panel)).BeginInit();
            this.kryptonHeaderGroup2.Panel.SuspendLayout();
            this.kryptonHeaderGroup2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._HGParametros)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._HGParametros.Panel)).BeginInit();
            this._HGParametros.Panel.SuspendLayout();
            this._HGParametros.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel2)).BeginInit();
            this.kryptonPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._HGTabla)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._HGTabla.Panel)).BeginInit();
            this._HGTabla.Panel.SuspendLayout();
            this._HGTabla.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._DGHistoricoEventos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.logEventoBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // PanelCategoria1
            // 
            this.PanelCategoria1.Controls.Add(this.kryptonSplitContainer1);
            // 
            // PanelCategoria2
            // 
            this.PanelCategoria2.Controls.Add(this.kryptonSplitContainer2);
            // 
            // _HGEvento
            // 
            this._HGEvento.Dock = System.Windows.Forms.DockStyle.Fill;
            this._HGEvento.HeaderStylePrimary = ComponentFactory.Krypton.Toolkit.HeaderStyle.Custom1;
            this._HGEvento.Location = new System.Drawing.Point(0, 0);
            this._HGEvento.Name = "_HGEvento";
            // 
            // _HGEvento.Panel
            // 
            this._HGEvento.Panel.Controls.Add(this._PROPEvento);
            this._HGEvento.Panel.Controls.Add(this._CBClaseEvento);
            this._HGEvento.Panel.Padding = new System.Windows.Forms.Padding(5);
            this._HGEvento.Size = new System.Drawing.Size(201, 620);
            this._HGEvento.StateCommon.HeaderPrimary.Content.Padding = new System.Windows.Forms.Padding(5);
            this._HGEvento.StateCommon.HeaderPrimary.HeaderPadding = new System.Windows.Forms.Padding(0);
            this._HGEvento.TabIndex = 0;
            this._HGEvento.ValuesPrimary.Heading = "Propiedades del Evento";
            this._HGEvento.ValuesPrimary.Image = ((System.Drawing.Image)(resources.GetObject("_HGEvento.ValuesPrimary.Image")));
            // 
            // _PROPEvento
            // 
            this._PROPEvento.Dock = System.Windows.Forms.DockStyle.Fill;
            this._PROPEvento.Location = new System.Drawing.Point(5, 26);
            this._PROPEvento.Name = "_PROPEvento";
            this._PROPEvento.Size = new System.Drawing.Size(189, 546);
            this._PROPEvento.TabIndex = 0;
            this._PROPEvento.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this._PROPEvento_PropertyValueChanged);
            this._PROPEvento.SelectedObjectsChanged += new System.EventHandler(this._PROPEvento_SelectedObjectsChanged);
            // 
            // _CBClaseEvento
            // 
            this._CBClaseEvento.Dock = System.Windows.Forms.DockStyle.Top;
            this._CBClaseEvento.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._CBClaseEvento.DropDownWidth = 296;
            this._CBClaseEvento.Location = new System.Drawing.Point(5, 5);
            this._CBClaseEvento.Name = "_CBClaseEvento";
            this._CBClaseEvento.Size = new System.Drawing.Size(189, 21);
            this._CBClaseEvento.TabIndex = 1;
            this._CBClaseEvento.SelectedIndexChanged += new System.EventHandler(this._CBClaseEvento_SelectedIndexChanged);
            // 
            // kryptonSplitContainer1
            // 
            this.kryptonSplitContainer1.Cursor = System.Windows.Forms.Cursors.Default;
            this.kryptonSplitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonSplitContainer1.Location = new System.Drawing.Point(0, 0);
            this.kryptonSplitContainer1.Name = "kryptonSplitContainer1";
            // 
            // kryptonSplitContainer1.Panel1
            // 
            this.kryptonSplitContainer1.Panel1.Controls.Add(this._HGEvento);
            // 
            // kryptonSplitContainer1.Panel2
            // 
            this.kryptonSplitContainer1.Panel2.Controls.Add(this.kryptonHeaderGroup1);
            this.kryptonSplitContainer1.Panel2.Controls.Add(this._HGAcciones);
            this.kryptonSplitContainer1.Size = new System.Drawing.Size(809, 620);
            this.kryptonSplitContainer1.SplitterDistance = 201;
            this.kryptonSplitContainer1.TabIndex = 1;
            // 
            // kryptonHeaderGroup1
            // 
            this.kryptonHeaderGroup1.AutoCollapseArrow = false;
            this.kryptonHeaderGroup1.ButtonSpecs.AddRange(new ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup[] {
            this._BDeserializar,
            this._BSerializar});
            this.kryptonHeaderGroup1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonHeaderGroup1.HeaderStylePrimary = ComponentFactory.Krypton.Toolkit.HeaderStyle.Custom1;
            this.kryptonHeaderGroup1.Location = new System.Drawing.Point(256, 0);
            this.kryptonHeaderGroup1.Name = "kryptonHeaderGroup1";
            // 
            // kryptonHeaderGroup1.Panel
            // 
            this.kryptonHeaderGroup1.Panel.Controls.Add(this._RHEvento);
            this.kryptonHeaderGroup1.Panel.Padding = new System.Windows.Forms.Padding(5);
            this.kryptonHeaderGroup1.Size = new System.Drawing.Size(347, 620);
            this.kryptonHeaderGroup1.StateCommon.HeaderPrimary.Content.Padding = new System.Windows.Forms.Padding(5);
            this.kryptonHeaderGroup1.StateCommon.HeaderPrimary.HeaderPadding = new System.Windows.Forms.Padding(0);
            this.kryptonHeaderGroup1.TabIndex = 2;
            this.kryptonHeaderGroup1.ValuesPrimary.Heading = "Serialización XML";
            this.kryptonHeaderGroup1.ValuesPrimary.Image = ((System.Drawing.Image)(resources.GetObject("kryptonHeaderGroup1.ValuesPrimary.Image")));
            // 
            // _BDeserializar
            // 
            this._BDeserializar.Text = "Deserializar";
            this._BDeserializar.Type = ComponentFactory.Krypton.Toolkit.PaletteButtonSpecStyle.ArrowLeft;
            this._BDeserializar.UniqueName = "667F79FEA7FF4DFA667F79FEA7FF4DFA";
            this._BDeserializar.Click += new System.EventHandler(this._BDeserializar_Click);
            // 
            // _BSerializar
            // 
            this._BSerializar.Text = "Serializar";
            this._BSerializar.Type = ComponentFactory.Krypton.Toolkit.PaletteButtonSpecStyle.ArrowDown;
            this._BSerializar.UniqueName = "66D2D66A587B45B666D2D66A587B45B6";
            this._BSerializar.Click += new System.EventHandler(this._BSerializar_Click);
            // 
            // _RHEvento
            // 
            this._RHEvento.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RHEvento.Location = new System.Drawing.Point(5, 5);
            this._RHEvento.Name = "_RHEvento";
            this._RHEvento.Size = new System.Drawing.Size(335, 567);
            this._RHEvento.TabIndex = 0;
            this._RHEvento.Text = "(No se ha seleccionado nada)";
            // 
            // _HGAcciones
            // 
            this._HGAcciones.Dock = System.Windows.Forms.DockStyle.Left;
            this._HGAcciones.HeaderStylePrimary = ComponentFactory.Krypton.Toolkit.HeaderStyle.Custom1;
            this._HGAcciones.Location = new System.Drawing.Point(0, 0);
            this._HGAcciones.Name = "_HGAcciones";
            // 
            // _HGAcciones.Panel
            // 
            this._HGAcciones.Panel.Controls.Add(this.kryptonPanel1);
            this._HGAcciones.Panel.Padding = new System.Windows.Forms.Padding(5);
            this._HGAcciones.Size = new System.Drawing.Size(256, 620);
            this._HGAcciones.StateCommon.HeaderPrimary.Content.Padding = new System.Windows.Forms.Padding(5);
            this._HGAcciones.StateCommon.HeaderPrimary.HeaderPadding = new System.Windows.Forms.Padding(0);
            this._HGAcciones.TabIndex = 1;
            this._HGAcciones.ValuesPrimary.Heading = "Panel de Acciones";
            this._HGAcciones.ValuesPrimary.Image = ((System.Drawing.Image)(resources.GetObject("_HGAcciones.ValuesPrimary.Image")));
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this._BExcepcion);
            this.kryptonPanel1.Controls.Add(this.kryptonLabel2);
            this.kryptonPanel1.Controls.Add(this.kryptonLabel1);
            this.kryptonPanel1.Controls.Add(this._EPuero);
            this.kryptonPanel1.Controls.Add(this._EIP);
            this.kryptonPanel1.Controls.Add(this._BEnviarEventoIP);
            this.kryptonPanel1.Controls.Add(this._BEnviarEventoServidor);
            this.kryptonPanel1.Controls.Add(this._BEnviarServidorTCP);
            this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel1.Location = new System.Drawing.Point(5, 5);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.Size = new System.Drawing.Size(244, 567);
            this.kryptonPanel1.TabIndex = 0;
            // 
            // _BExcepcion
            // 
            this._BExcepcion.Location = new System.Drawing.Point(13, 146);
            this._BExcepcion.Name = "_BExcepcion";
            this._BExcepcion.Size = new System.Drawing.Size(221, 31);
            this._BExcepcion.TabIndex = 7;
            this._BExcepcion.Values.Text = "Lanzar Excepción de Interfaz";
            this._BExcepcion.Click += new System.EventHandler(this._BExcepcion_Click);
            // 
            // kryptonLabel2
            // 
            this.kryptonLabel2.Location = new System.Drawing.Point(108, 113);
            this.kryptonLabel2.Name = "kryptonLabel2";
            this.kryptonLabel2.Size = new System.Drawing.Size(47, 20);
            this.kryptonLabel2.TabIndex = 6;
            this.kryptonLabel2.Values.Text = "Puerto";
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.Location = new System.Drawing.Point(134, 89);
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.Size = new System.Drawing.Size(21, 20);
            this.kryptonLabel1.TabIndex = 5;
            this.kryptonLabel1.Values.Text = "IP";
            // 
            // _EPuero
            // 
            this._EPuero.Location = new System.Drawing.Point(157, 112);
            this._EPuero.Name = "_EPuero";
            this._EPuero.Size = new System.Drawing.Size(77, 20);
            this._EPuero.TabIndex = 4;
            this._EPuero.Text = "59998";
            // 
            // _EIP
            // 
            this._EIP.Location = new System.Drawing.Point(157, 88);
            this._EIP.Name = "_EIP";
            this._EIP.Size = new System.Drawing.Size(77, 20);
            this._EIP.TabIndex = 3;
            this._EIP.Text = "192.168.1.25";
            // 
            // _BEnviarEventoIP
            // 
            this._BEnviarEventoIP.Location = new System.Drawing.Point(13, 84);
            this._BEnviarEventoIP.Name = "_BEnviarEventoIP";
            this._BEnviarEventoIP.Size = new System.Drawing.Size(93, 56);
            this._BEnviarEventoIP.TabIndex = 2;
            this._BEnviarEventoIP.Values.Text = "Enviar \r\nEvento a:\r\n";
            this._BEnviarEventoIP.Click += new System.EventHandler(this._BEnviarEventoIP_Click);
            // 
            // _BEnviarEventoServidor
            // 
            this._BEnviarEventoServidor.Location = new System.Drawing.Point(13, 10);
            this._BEnviarEventoServidor.Name = "_BEnviarEventoServidor";
            this._BEnviarEventoServidor.Size = new System.Drawing.Size(221, 31);
            this._BEnviarEventoServidor.TabIndex = 1;
            this._BEnviarEventoServidor.Values.Text = "Enviar Evento al Servidor";
            this._BEnviarEventoServidor.Click += new System.EventHandler(this._BEnviarEventoServidor_Click);
            // 
            // _BEnviarServidorTCP
            // 
            this._BEnviarServidorTCP.Location = new System.Drawing.Point(13, 47);
            this._BEnviarServidorTCP.Name = "_BEnviarServidorTCP";
            this._BEnviarServidorTCP.Size = new System.Drawing.Size(221, 31);
            this._BEnviarServidorTCP.TabIndex = 0;
            this._BEnviarServidorTCP.Values.Text = "Enviar Evento al Servidor por TCP";
            this._BEnviarServidorTCP.Click += new System.EventHandler(this._BEnviarServidorTCP_Click);
            // 
            // kryptonSplitContainer2
            // 
            this.kryptonSplitContainer2.Cursor = System.Windows.Forms.Cursors.Default;
            this.kryptonSplitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonSplitContainer2.Location = new System.Drawing.Point(0, 0);
            this.kryptonSplitContainer2.Name = "kryptonSplitContainer2";
            // 
            // kryptonSplitContainer2.Panel1
            // 
            this.kryptonSplitContainer2.Panel1.Controls.Add(this.kryptonHeaderGroup2);
            this.kryptonSplitContainer2.Panel1.Controls.Add(this._HGParametros);
            // 
            // kryptonSplitContainer2.Panel2
            // 
            this.kryptonSplitContainer2.Panel2.Controls.Add(this._HGTabla);
            this.kryptonSplitContainer2.Size = new System.Drawing.Size(809, 620);
            this.kryptonSplitContainer2.SplitterDistance = 201;
            this.kryptonSplitContainer2.TabIndex = 0;
            // 
            // kryptonHeaderGroup2
            // 
            this.kryptonHeaderGroup2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonHeaderGroup2.HeaderStylePrimary = ComponentFactory.Krypton.Toolkit.HeaderStyle.Custom1;
            this.kryptonHeaderGroup2.Location = new System.Drawing.Point(0, 207);
            this.kryptonHeaderGroup2.Name = "kryptonHeaderGroup2";
            // 
            // kryptonHeaderGroup2.Panel
            // 
            this.kryptonHeaderGroup2.Panel.Controls.Add(this._PGEventoHistorico);
            this.kryptonHeaderGroup2.Panel.Padding = new System.Windows.Forms.Padding(5);
            this.kryptonHeaderGroup2.Size = new System.Drawing.Size(201, 413);
            this.kryptonHeaderGroup2.StateCommon.HeaderPrimary.Content.Padding = new System.Windows.Forms.Padding(5);
            this.kryptonHeaderGroup2.StateCommon.HeaderPrimary.HeaderPadding = new System.Windows.Forms.Padding(0);
            this.kryptonHeaderGroup2.TabIndex = 1;
            this.kryptonHeaderGroup2.ValuesPrimary.Heading = "Propiedades del Evento";
            this.kryptonHeaderGroup2.ValuesPrimary.Image = ((System.Drawing.Image)(resources.GetObject("kryptonHeaderGroup2.ValuesPrimary.Image")));
            // 
            // _PGEventoHistorico
            // 
            this._PGEventoHistorico.Dock = System.Windows.Forms.DockStyle.Fill;
            this._PGEventoHistorico.Location = new System.Drawing.Point(5, 5);
            this._PGEventoHistorico.Name = "_PGEventoHistorico";
            this._PGEventoHistorico.Size = new System.Drawing.Size(189, 360);
            this._PGEventoHistorico.TabIndex = 0;
            // 
            // _HGParametros
            // 
            this._HGParametros.Dock = System.Windows.Forms.DockStyle.Top;
            this._HGParametros.HeaderStylePrimary = ComponentFactory.Krypton.Toolkit.HeaderStyle.Custom1;
            this._HGParametros.Location = new System.Drawing.Point(0, 0);
            this._HGParametros.Name = "_HGParametros";
            // 
            // _HGParametros.Panel
            // 
            this._HGParametros.Panel.Controls.Add(this.kryptonPanel2);
            this._HGParametros.Panel.Padding = new System.Windows.Forms.Padding(5);
            this._HGParametros.Size = new System.Drawing.Size(201, 207);
            this._HGParametros.StateCommon.HeaderPrimary.Content.Padding = new System.Windows.Forms.Padding(5);
            this._HGParametros.StateCommon.HeaderPrimary.HeaderPadding = new System.Windows.Forms.Padding(0);
            this._HGParametros.TabIndex = 3;
            this._HGParametros.ValuesPrimary.Heading = "Parámetros de Búsqueda";
            this._HGParametros.ValuesPrimary.Image = ((System.Drawing.Image)(resources.GetObject("_HGParametros.ValuesPrimary.Image")));
            // 
            // kryptonPanel2
            // 
            this.kryptonPanel2.Controls.Add(this.kryptonLabel3);
            this.kryptonPanel2.Controls.Add(this.kryptonLabel4);
            this.kryptonPanel2.Controls.Add(this.kryptonTextBox1);
            this.kryptonPanel2.Controls.Add(this.kryptonTextBox2);
            this.kryptonPanel2.Controls.Add(this._BBuscar);
            this.kryptonPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel2.Location = new System.Drawing.Point(5, 5);
            this.kryptonPanel2.Name = "kryptonPanel2";
            this.kryptonPanel2.Size = new System.Drawing.Size(189, 154);
            this.kryptonPanel2.TabIndex = 1;
            // 
            // kryptonLabel3
            // 
            this.kryptonLabel3.Location = new System.Drawing.Point(30, 75);
            this.kryptonLabel3.Name = "kryptonLabel3";
            this.kryptonLabel3.Size = new System.Drawing.Size(47, 20);
            this.kryptonLabel3.TabIndex = 6;
            this.kryptonLabel3.Values.Text = "Puerto";
            // 
            // kryptonLabel4
            // 
            this.kryptonLabel4.Location = new System.Drawing.Point(56, 51);
            this.kryptonLabel4.Name = "kryptonLabel4";
            this.kryptonLabel4.Size = new System.Drawing.Size(21, 20);
            this.kryptonLabel4.TabIndex = 5;
            this.kryptonLabel4.Values.Text = "IP";
            // 
            // kryptonTextBox1
            // 
            this.kryptonTextBox1.Location = new System.Drawing.Point(79, 74);
            this.kryptonTextBox1.Name = "kryptonTextBox1";
            this.kryptonTextBox1.Size = new System.Drawing.Size(77, 20);
            this.kryptonTextBox1.TabIndex = 4;
            this.kryptonTextBox1.Text = "59999";
            // 
            // kryptonTextBox2
            // 
            this.kryptonTextBox2.Location = new System.Drawing.Point(79, 50);
            this.kryptonTextBox2.Name = "kryptonTextBox2";
            this.kryptonTextBox2.Size = new System.Drawing.Size(77, 20);
            this.kryptonTextBox2.TabIndex = 3;
            this.kryptonTextBox2.Text = "192.168.1.25";
            // 
            // _BBuscar
            // 
            this._BBuscar.Location = new System.Drawing.Point(13, 10);
            this._BBuscar.Name = "_BBuscar";
            this._BBuscar.Size = new System.Drawing.Size(191, 31);
            this._BBuscar.TabIndex = 1;
            this._BBuscar.Values.Text = "Buscar";
            // 
            // _HGTabla
            // 
            this._HGTabla.Dock = System.Windows.Forms.DockStyle.Fill;
            this._HGTabla.HeaderStylePrimary = ComponentFactory.Krypton.Toolkit.HeaderStyle.Custom1;
            this._HGTabla.Location = new System.Drawing.Point(0, 0);
            this._HGTabla.Name = "_HGTabla";
            // 
            // _HGTabla.Panel
            // 
            this._HGTabla.Panel.Controls.Add(this._DGHistoricoEventos);
            this._HGTabla.Panel.Padding = new System.Windows.Forms.Padding(5);
            this._HGTabla.Size = new System.Drawing.Size(603, 620);
            this._HGTabla.StateCommon.HeaderPrimary.Content.Padding = new System.Windows.Forms.Padding(5);
            this._HGTabla.StateCommon.HeaderPrimary.HeaderPadding = new System.Windows.Forms.Padding(0);
            this._HGTabla.TabIndex = 4;
            this._HGTabla.ValuesPrimary.Heading = "Histórico de Eventos";
            this._HGTabla.ValuesPrimary.Image = ((System.Drawing.Image)(resources.GetObject("_HGTabla.ValuesPrimary.Image")));
            // 
            // _DGHistoricoEventos
            // 
            this._DGHistoricoEventos.AutoGenerateColumns = false;
            this._DGHistoricoEventos.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.fechaDataGridViewTextBoxColumn,
            this.actorDataGridViewTextBoxColumn,
            this.accionDataGridViewTextBoxColumn,
            this.canalDataGridViewTextBoxColumn,
            this.origenDataGridViewTextBoxColumn,
            this.destinoDataGridViewTextBoxColumn,
            this.eventoDataGridViewTextBoxColumn});
            this._DGHistoricoEventos.Dock = System.Windows.Forms.DockStyle.Fill;
            this._DGHistoricoEventos.Location = new System.Drawing.Point(5, 5);
            this._DGHistoricoEventos.Name = "_DGHistoricoEventos";
            this._DGHistoricoEventos.Size = new System.Drawing.Size(591, 567);
            this._DGHistoricoEventos.TabIndex = 0;
            this._DGHistoricoEventos.SelectionChanged += new System.EventHandler(this._DGHistoricoEventos_SelectionChanged);
            // 
            // fechaDataGridViewTextBoxColumn
            // 
            this.fechaDataGridViewTextBoxColumn.DataPropertyName = "Fecha";
            this.fechaDataGridViewTextBoxColumn.HeaderText = "Fecha";
            this.fechaDataGridViewTextBoxColumn.Name = "fechaDataGridViewTextBoxColumn";
            // 
            // actorDataGridViewTextBoxColumn
            // 
            this.actorDataGridViewTextBoxColumn.DataPropertyName = "Actor";
            this.actorDataGridViewTextBoxColumn.HeaderText = "Actor";
            this.actorDataGridViewTextBoxColumn.Name = "actorDataGridViewTextBoxColumn";
            // 
            // accionDataGridViewTextBoxColumn
            // 
            this.accionDataGridViewTextBoxColumn.DataPropertyName = "Accion";
            this.accionDataGridViewTextBoxColumn.HeaderText = "Accion";
            this.accionDataGridViewTextBoxColumn.Name = "accionDataGridViewTextBoxColumn";
            // 
            // canalDataGridViewTextBoxColumn
            // 
            this.canalDataGridViewTextBoxColumn.DataPropertyName = "Canal";
            this.canalDataGridViewTextBoxColumn.HeaderText = "Canal";
            this.canalDataGridViewTextBoxColumn.Name = "canalDataGridViewTextBoxColumn";
            // 
            // origenDataGridViewTextBoxColumn
            // 
            this.origenDataGridViewTextBoxColumn.DataPropertyName = "Origen";
            this.origenDataGridViewTextBoxColumn.HeaderText = "Origen";
            this.origenDataGridViewTextBoxColumn.Name = "origenDataGridViewTextBoxColumn";
            // 
            // destinoDataGridViewTextBoxColumn
            // 
            this.destinoDataGridViewTextBoxColumn.DataPropertyName = "Destino";
            this.destinoDataGridViewTextBoxColumn.HeaderText = "Destino";
            this.destinoDataGridViewTextBoxColumn.Name = "destinoDataGridViewTextBoxColumn";
            // 
            // eventoDataGridViewTextBoxColumn
            // 
            this.eventoDataGridViewTextBoxColumn.DataPropertyName = "Evento";
            this.eventoDataGridViewTextBoxColumn.HeaderText = "Evento";
            this.eventoDataGridViewTextBoxColumn.Name = "eventoDataGridViewTextBoxColumn";
            // 
            // logEventoBindingSource
            // 
            this.logEventoBindingSource.DataSource = typeof(PGFContenedorServidor.LogEvento);
            // 
            // PGFDebugServidor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            pgCategoriaVentana1.Descripcion = "Ventana para generar avisos simulados";
            pgCategoriaVentana1.IncluirTituloEnDescripcion = true;
            pgCategoriaVentana1.NumPanel = 2;
            pgCategoriaVentana1.Panel = this.PanelCategoria3;
            pgCategoriaVentana1.SoloLectura = false;
            pgCategoriaVentana1.Titulo = "Creación de avisos";
            pgCategoriaVentana2.Descripcion = null;
            pgCategoriaVentana2.IncluirTituloEnDescripcion = true;
            pgCategoriaVentana2.NumPanel = 0;
            pgCategoriaVentana2.Panel = this.PanelCategoria1;
            pgCategoriaVentana2.SoloLectura = false;
            pgCategoriaVentana2.Titulo = "Creación de Eventos";
            pgCategoriaVentana3.Descripcion = null;
            pgCategoriaVentana3.IncluirTituloEnDescripcion = true;
            pgCategoriaVentana3.NumPanel = 1;
            pgCategoriaVentana3.Panel = this.PanelCategoria2;
            pgCategoriaVentana3.SoloLectura = false;
            pgCategoriaVentana3.Titulo = "Log de Eventos";
            this.Categorias.Add(pgCategoriaVentana1);
            this.Categorias.Add(pgCategoriaVentana2);
            this.Categorias.Add(pgCategoriaVentana3);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Imagen = ((System.Drawing.Image)(resources.GetObject("$this.Imagen")));
            this.Name = "PGFDebugServidor";
            this.Text = "Herramienta de Debug del Servidor";
            this.Titulo = "Herramienta de Debug del Servidor";
            this.Load += new System.EventHandler(this.PGFDebugServidor_Load);
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria1)).EndInit();
            this.PanelCategoria1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria2)).EndInit();
            this.PanelCategoria2.ResumeLayout(false);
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
            ((System.ComponentModel.ISupportInitialize)(this._HGEvento.Panel)).EndInit();
            this._HGEvento.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._HGEvento)).EndInit();
            this._HGEvento.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._CBClaseEvento)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonSplitContainer1.Panel1)).EndInit();
            this.kryptonSplitContainer1.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonSplitContainer1.Panel2)).EndInit();
            this.kryptonSplitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonSplitContainer1)).EndInit();
            this.kryptonSplitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup1.Panel)).EndInit();
            this.kryptonHeaderGroup1.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup1)).EndInit();
            this.kryptonHeaderGroup1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._HGAcciones.Panel)).EndInit();
            this._HGAcciones.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._HGAcciones)).EndInit();
            this._HGAcciones.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonSplitContainer2.Panel1)).EndInit();
            this.kryptonSplitContainer2.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonSplitContainer2.Panel2)).EndInit();
            this.kryptonSplitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonSplitContainer2)).EndInit();
            this.kryptonSplitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup2.Panel)).EndInit();
            this.kryptonHeaderGroup2.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup2)).EndInit();
            this.kryptonHeaderGroup2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._HGParametros.Panel)).EndInit();
            this._HGParametros.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._HGParametros)).EndInit();
            this._HGParametros.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel2)).EndInit();
            this.kryptonPanel2.ResumeLayout(false);
            this.kryptonPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._HGTabla.Panel)).EndInit();
            this._HGTabla.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._HGTabla)).EndInit();
            this._HGTabla.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._DGHistoricoEventos)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.logEventoBindingSource)).EndInit();
            // Tras EndInit: Mono no enlaza las columnas a un BindingSource que se está inicializando.
            this._DGHistoricoEventos.DataSource = this.logEventoBindingSource;
            this.ResumeLayout(false);
        }

        #endregion
    }
}
