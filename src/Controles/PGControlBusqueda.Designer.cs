namespace PelveBex.Controles {
    partial class PGControlBusqueda {
        /// <summary>
        /// Contenedor de componentes
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Libera los recursos utilizados
        /// </summary>
        /// <param name="disposing">Indica si se liberan los recursos administrados</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PGControlBusqueda));
            this._CajaOpciones = new ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup();
            this._BPlegarOpciones = new ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup();
            this._RBDescendente = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            this._RBAscendente = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            this._ELimiteResultados = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this._CBCampoOrden = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.kryptonLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this._CajaBusquedaPorCampos = new ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup();
            this._BPlegarBusquedaPorCampos = new ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup();
            this._GCCamposBusqueda = new GestorClase();
            this._CajaBusquedaGlobal = new ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup();
            this._BPlegarBusquedaGlobal = new ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup();
            this.kryptonLabel3 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this._EGlobal = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this._CajaModosVisualizacion = new ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup();
            this._BPlegarModosVisualizacion = new ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup();
            this._FLModos = new System.Windows.Forms.FlowLayoutPanel();
            this._EjemploBotonModo = new ComponentFactory.Krypton.Toolkit.KryptonCheckButton();
            this._PanelBusqueda = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this._TLCajas = new System.Windows.Forms.TableLayoutPanel();
            this._CajaListaIntermedia = new ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup();
            this.buttonSpecHeaderGroup1 = new ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup();
            this._LListaIntermedia = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this._BEditarListaIntermedia = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this._CheckSet = new ComponentFactory.Krypton.Toolkit.KryptonCheckSet(this.components);
            ((System.ComponentModel.ISupportInitialize)(this._CajaOpciones)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._CajaOpciones.Panel)).BeginInit();
            this._CajaOpciones.Panel.SuspendLayout();
            this._CajaOpciones.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._CBCampoOrden)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._CajaBusquedaPorCampos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._CajaBusquedaPorCampos.Panel)).BeginInit();
            this._CajaBusquedaPorCampos.Panel.SuspendLayout();
            this._CajaBusquedaPorCampos.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._GCCamposBusqueda)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._CajaBusquedaGlobal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._CajaBusquedaGlobal.Panel)).BeginInit();
            this._CajaBusquedaGlobal.Panel.SuspendLayout();
            this._CajaBusquedaGlobal.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._CajaModosVisualizacion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._CajaModosVisualizacion.Panel)).BeginInit();
            this._CajaModosVisualizacion.Panel.SuspendLayout();
            this._CajaModosVisualizacion.SuspendLayout();
            this._FLModos.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._PanelBusqueda)).BeginInit();
            this._PanelBusqueda.SuspendLayout();
            this._TLCajas.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._CajaListaIntermedia)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._CajaListaIntermedia.Panel)).BeginInit();
            this._CajaListaIntermedia.Panel.SuspendLayout();
            this._CajaListaIntermedia.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._CheckSet)).BeginInit();
            this.SuspendLayout();
            // 
            // _CajaOpciones
            // 
            resources.ApplyResources(this._CajaOpciones, "_CajaOpciones");
            this._CajaOpciones.ButtonSpecs.AddRange(new ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup[] {
            this._BPlegarOpciones});
            this._CajaOpciones.GroupBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this._CajaOpciones.GroupBorderStyle = ComponentFactory.Krypton.Toolkit.PaletteBorderStyle.ContextMenuSeparator;
            this._CajaOpciones.HeaderStylePrimary = ComponentFactory.Krypton.Toolkit.HeaderStyle.Secondary;
            this._CajaOpciones.HeaderVisibleSecondary = false;
            this._CajaOpciones.Name = "_CajaOpciones";
            // 
            // _CajaOpciones.Panel
            // 
            this._CajaOpciones.Panel.Controls.Add(this._RBDescendente);
            this._CajaOpciones.Panel.Controls.Add(this._RBAscendente);
            this._CajaOpciones.Panel.Controls.Add(this._ELimiteResultados);
            this._CajaOpciones.Panel.Controls.Add(this._CBCampoOrden);
            this._CajaOpciones.Panel.Controls.Add(this.kryptonLabel2);
            this._CajaOpciones.Panel.Controls.Add(this.kryptonLabel1);
            resources.ApplyResources(this._CajaOpciones.Panel, "_CajaOpciones.Panel");
            this._CajaOpciones.StateCommon.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.All;
            this._CajaOpciones.StateCommon.Border.Rounding = 0;
            this._CajaOpciones.StateCommon.Border.Width = 1;
            this._CajaOpciones.StateCommon.HeaderPrimary.Content.ShortText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
            this._CajaOpciones.ValuesPrimary.Heading = resources.GetString("_CajaOpciones.ValuesPrimary.Heading");
            this._CajaOpciones.ValuesPrimary.Image = ((System.Drawing.Image)(resources.GetObject("_CajaOpciones.ValuesPrimary.Image")));
            // 
            // _BPlegarOpciones
            // 
            resources.ApplyResources(this._BPlegarOpciones, "_BPlegarOpciones");
            this._BPlegarOpciones.UniqueName = "7E5D96AFEA51435E7E5D96AFEA51435E";
            // 
            // _RBDescendente
            // 
            resources.ApplyResources(this._RBDescendente, "_RBDescendente");
            this._RBDescendente.Name = "_RBDescendente";
            this._RBDescendente.Values.Text = resources.GetString("_RBDescendente.Values.Text");
            // 
            // _RBAscendente
            // 
            this._RBAscendente.Checked = true;
            resources.ApplyResources(this._RBAscendente, "_RBAscendente");
            this._RBAscendente.Name = "_RBAscendente";
            this._RBAscendente.Values.Text = resources.GetString("_RBAscendente.Values.Text");
            // 
            // _ELimiteResultados
            // 
            resources.ApplyResources(this._ELimiteResultados, "_ELimiteResultados");
            this._ELimiteResultados.Name = "_ELimiteResultados";
            // 
            // _CBCampoOrden
            // 
            resources.ApplyResources(this._CBCampoOrden, "_CBCampoOrden");
            this._CBCampoOrden.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._CBCampoOrden.DropDownWidth = 177;
            this._CBCampoOrden.Items.AddRange(new object[] {
            resources.GetString("_CBCampoOrden.Items"),
            resources.GetString("_CBCampoOrden.Items1"),
            resources.GetString("_CBCampoOrden.Items2"),
            resources.GetString("_CBCampoOrden.Items3")});
            this._CBCampoOrden.Name = "_CBCampoOrden";
            // 
            // kryptonLabel2
            // 
            resources.ApplyResources(this.kryptonLabel2, "kryptonLabel2");
            this.kryptonLabel2.Name = "kryptonLabel2";
            this.kryptonLabel2.Values.Text = resources.GetString("kryptonLabel2.Values.Text");
            // 
            // kryptonLabel1
            // 
            resources.ApplyResources(this.kryptonLabel1, "kryptonLabel1");
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.Values.Text = resources.GetString("kryptonLabel1.Values.Text");
            // 
            // _CajaBusquedaPorCampos
            // 
            resources.ApplyResources(this._CajaBusquedaPorCampos, "_CajaBusquedaPorCampos");
            this._CajaBusquedaPorCampos.ButtonSpecs.AddRange(new ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup[] {
            this._BPlegarBusquedaPorCampos});
            this._CajaBusquedaPorCampos.GroupBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this._CajaBusquedaPorCampos.GroupBorderStyle = ComponentFactory.Krypton.Toolkit.PaletteBorderStyle.ContextMenuSeparator;
            this._CajaBusquedaPorCampos.HeaderStylePrimary = ComponentFactory.Krypton.Toolkit.HeaderStyle.Secondary;
            this._CajaBusquedaPorCampos.HeaderVisibleSecondary = false;
            this._CajaBusquedaPorCampos.Name = "_CajaBusquedaPorCampos";
            // 
            // _CajaBusquedaPorCampos.Panel
            // 
            this._CajaBusquedaPorCampos.Panel.Controls.Add(this._GCCamposBusqueda);
            this._CajaBusquedaPorCampos.StateCommon.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.All;
            this._CajaBusquedaPorCampos.StateCommon.Border.Rounding = 0;
            this._CajaBusquedaPorCampos.StateCommon.Border.Width = 1;
            this._CajaBusquedaPorCampos.StateCommon.HeaderPrimary.Content.ShortText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
            this._CajaBusquedaPorCampos.ValuesPrimary.Heading = resources.GetString("_CajaBusquedaPorCampos.ValuesPrimary.Heading");
            this._CajaBusquedaPorCampos.ValuesPrimary.Image = ((System.Drawing.Image)(resources.GetObject("_CajaBusquedaPorCampos.ValuesPrimary.Image")));
            // 
            // _BPlegarBusquedaPorCampos
            // 
            resources.ApplyResources(this._BPlegarBusquedaPorCampos, "_BPlegarBusquedaPorCampos");
            this._BPlegarBusquedaPorCampos.UniqueName = "7E5D96AFEA51435E7E5D96AFEA51435E";
            // 
            // _GCCamposBusqueda
            // 
            resources.ApplyResources(this._GCCamposBusqueda, "_GCCamposBusqueda");
            this._GCCamposBusqueda.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this._GCCamposBusqueda.BackColor = System.Drawing.Color.Transparent;
            this._GCCamposBusqueda.ImagenCabecera = null;
            this._GCCamposBusqueda.MostrarCabecera = false;
            this._GCCamposBusqueda.MostrarColumnaChecks = false;
            this._GCCamposBusqueda.MostrarErrorProvider = false;
            this._GCCamposBusqueda.Name = "_GCCamposBusqueda";
            this._GCCamposBusqueda.OrigenDatos = null;
            this._GCCamposBusqueda.SeparacionCabecera = 13;
            this._GCCamposBusqueda.SeparacionVertical = 3;
            this._GCCamposBusqueda.SoloLectura = false;
            this._GCCamposBusqueda.TextoCabecera = PelveBex.Properties.Resources.ParaValidarElPasswordContraActiveDirectoryDebeIntroducirCadenaLDAP;
            // 
            // _CajaBusquedaGlobal
            // 
            this._CajaBusquedaGlobal.ButtonSpecs.AddRange(new ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup[] {
            this._BPlegarBusquedaGlobal});
            resources.ApplyResources(this._CajaBusquedaGlobal, "_CajaBusquedaGlobal");
            this._CajaBusquedaGlobal.GroupBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this._CajaBusquedaGlobal.GroupBorderStyle = ComponentFactory.Krypton.Toolkit.PaletteBorderStyle.ContextMenuSeparator;
            this._CajaBusquedaGlobal.HeaderStylePrimary = ComponentFactory.Krypton.Toolkit.HeaderStyle.Secondary;
            this._CajaBusquedaGlobal.HeaderVisibleSecondary = false;
            this._CajaBusquedaGlobal.Name = "_CajaBusquedaGlobal";
            // 
            // _CajaBusquedaGlobal.Panel
            // 
            this._CajaBusquedaGlobal.Panel.Controls.Add(this.kryptonLabel3);
            this._CajaBusquedaGlobal.Panel.Controls.Add(this._EGlobal);
            this._CajaBusquedaGlobal.StateCommon.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.All;
            this._CajaBusquedaGlobal.StateCommon.Border.Rounding = 0;
            this._CajaBusquedaGlobal.StateCommon.Border.Width = 1;
            this._CajaBusquedaGlobal.StateCommon.HeaderPrimary.Content.ShortText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
            this._CajaBusquedaGlobal.ValuesPrimary.Heading = resources.GetString("_CajaBusquedaGlobal.ValuesPrimary.Heading");
            this._CajaBusquedaGlobal.ValuesPrimary.Image = ((System.Drawing.Image)(resources.GetObject("_CajaBusquedaGlobal.ValuesPrimary.Image")));
            // 
            // _BPlegarBusquedaGlobal
            // 
            resources.ApplyResources(this._BPlegarBusquedaGlobal, "_BPlegarBusquedaGlobal");
            this._BPlegarBusquedaGlobal.UniqueName = "7E5D96AFEA51435E7E5D96AFEA51435E";
            // 
            // kryptonLabel3
            // 
            resources.ApplyResources(this.kryptonLabel3, "kryptonLabel3");
            this.kryptonLabel3.Name = "kryptonLabel3";
            this.kryptonLabel3.Values.Text = resources.GetString("kryptonLabel3.Values.Text");
            // 
            // _EGlobal
            // 
            resources.ApplyResources(this._EGlobal, "_EGlobal");
            this._EGlobal.Name = "_EGlobal";
            // 
            // _CajaModosVisualizacion
            // 
            resources.ApplyResources(this._CajaModosVisualizacion, "_CajaModosVisualizacion");
            this._CajaModosVisualizacion.ButtonSpecs.AddRange(new ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup[] {
            this._BPlegarModosVisualizacion});
            this._CajaModosVisualizacion.GroupBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this._CajaModosVisualizacion.GroupBorderStyle = ComponentFactory.Krypton.Toolkit.PaletteBorderStyle.ContextMenuSeparator;
            this._CajaModosVisualizacion.HeaderStylePrimary = ComponentFactory.Krypton.Toolkit.HeaderStyle.Secondary;
            this._CajaModosVisualizacion.HeaderVisibleSecondary = false;
            this._CajaModosVisualizacion.Name = "_CajaModosVisualizacion";
            // 
            // _CajaModosVisualizacion.Panel
            // 
            this._CajaModosVisualizacion.Panel.Controls.Add(this._FLModos);
            this._CajaModosVisualizacion.StateCommon.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.All;
            this._CajaModosVisualizacion.StateCommon.Border.Rounding = 0;
            this._CajaModosVisualizacion.StateCommon.Border.Width = 1;
            this._CajaModosVisualizacion.StateCommon.HeaderPrimary.Content.ShortText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
            this._CajaModosVisualizacion.ValuesPrimary.Heading = resources.GetString("_CajaModosVisualizacion.ValuesPrimary.Heading");
            this._CajaModosVisualizacion.ValuesPrimary.Image = ((System.Drawing.Image)(resources.GetObject("_CajaModosVisualizacion.ValuesPrimary.Image")));
            // 
            // _BPlegarModosVisualizacion
            // 
            resources.ApplyResources(this._BPlegarModosVisualizacion, "_BPlegarModosVisualizacion");
            this._BPlegarModosVisualizacion.UniqueName = "7E5D96AFEA51435E7E5D96AFEA51435E";
            // 
            // _FLModos
            // 
            resources.ApplyResources(this._FLModos, "_FLModos");
            this._FLModos.BackColor = System.Drawing.Color.Transparent;
            this._FLModos.Controls.Add(this._EjemploBotonModo);
            this._FLModos.Name = "_FLModos";
            // 
            // _EjemploBotonModo
            // 
            resources.ApplyResources(this._EjemploBotonModo, "_EjemploBotonModo");
            this._EjemploBotonModo.Name = "_EjemploBotonModo";
            this._EjemploBotonModo.StateCommon.Content.LongText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this._EjemploBotonModo.StateCommon.Content.LongText.TextV = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this._EjemploBotonModo.StateCommon.Content.Padding = new System.Windows.Forms.Padding(-5);
            this._EjemploBotonModo.StateCommon.Content.ShortText.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._EjemploBotonModo.StateCommon.Content.ShortText.MultiLineH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
            this._EjemploBotonModo.StateCommon.Content.ShortText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
            this._EjemploBotonModo.StateCommon.Content.ShortText.TextV = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this._EjemploBotonModo.Values.Image = PelveBex.Properties.Resources.Bar_Chart;
            this._EjemploBotonModo.Values.Text = resources.GetString("_EjemploBotonModo.Values.Text");
            // 
            // _PanelBusqueda
            // 
            resources.ApplyResources(this._PanelBusqueda, "_PanelBusqueda");
            this._PanelBusqueda.Controls.Add(this._TLCajas);
            this._PanelBusqueda.Name = "_PanelBusqueda";
            // 
            // _TLCajas
            // 
            resources.ApplyResources(this._TLCajas, "_TLCajas");
            this._TLCajas.BackColor = System.Drawing.Color.Transparent;
            this._TLCajas.Controls.Add(this._CajaOpciones, 0, 5);
            this._TLCajas.Controls.Add(this._CajaBusquedaPorCampos, 0, 4);
            this._TLCajas.Controls.Add(this._CajaListaIntermedia, 0, 3);
            this._TLCajas.Controls.Add(this._CajaBusquedaGlobal, 0, 2);
            this._TLCajas.Controls.Add(this._CajaModosVisualizacion, 0, 1);
            this._TLCajas.Name = "_TLCajas";
            // 
            // _CajaListaIntermedia
            // 
            resources.ApplyResources(this._CajaListaIntermedia, "_CajaListaIntermedia");
            this._CajaListaIntermedia.ButtonSpecs.AddRange(new ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup[] {
            this.buttonSpecHeaderGroup1});
            this._CajaListaIntermedia.GroupBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this._CajaListaIntermedia.GroupBorderStyle = ComponentFactory.Krypton.Toolkit.PaletteBorderStyle.ContextMenuSeparator;
            this._CajaListaIntermedia.HeaderStylePrimary = ComponentFactory.Krypton.Toolkit.HeaderStyle.Secondary;
            this._CajaListaIntermedia.HeaderVisibleSecondary = false;
            this._CajaListaIntermedia.Name = "_CajaListaIntermedia";
            // 
            // _CajaListaIntermedia.Panel
            // 
            this._CajaListaIntermedia.Panel.Controls.Add(this._LListaIntermedia);
            this._CajaListaIntermedia.Panel.Controls.Add(this._BEditarListaIntermedia);
            this._CajaListaIntermedia.StateCommon.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.All;
            this._CajaListaIntermedia.StateCommon.Border.Rounding = 0;
            this._CajaListaIntermedia.StateCommon.Border.Width = 1;
            this._CajaListaIntermedia.StateCommon.HeaderPrimary.Content.ShortText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
            this._CajaListaIntermedia.ValuesPrimary.Heading = resources.GetString("_CajaListaIntermedia.ValuesPrimary.Heading");
            this._CajaListaIntermedia.ValuesPrimary.Image = ((System.Drawing.Image)(resources.GetObject("_CajaListaIntermedia.ValuesPrimary.Image")));
            // 
            // buttonSpecHeaderGroup1
            // 
            resources.ApplyResources(this.buttonSpecHeaderGroup1, "buttonSpecHeaderGroup1");
            this.buttonSpecHeaderGroup1.UniqueName = "B410FFAF5C304BEBFAB06887CD2CFB2D";
            // 
            // _LListaIntermedia
            // 
            resources.ApplyResources(this._LListaIntermedia, "_LListaIntermedia");
            this._LListaIntermedia.Name = "_LListaIntermedia";
            this._LListaIntermedia.StateCommon.ShortText.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._LListaIntermedia.StateCommon.ShortText.MultiLineH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
            this._LListaIntermedia.StateCommon.ShortText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
            this._LListaIntermedia.Values.Text = resources.GetString("_LListaIntermedia.Values.Text");
            // 
            // _BEditarListaIntermedia
            // 
            resources.ApplyResources(this._BEditarListaIntermedia, "_BEditarListaIntermedia");
            this._BEditarListaIntermedia.Name = "_BEditarListaIntermedia";
            this._BEditarListaIntermedia.StateCommon.Content.LongText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this._BEditarListaIntermedia.StateCommon.Content.LongText.TextV = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this._BEditarListaIntermedia.StateCommon.Content.Padding = new System.Windows.Forms.Padding(-5, -5, -5, -2);
            this._BEditarListaIntermedia.StateCommon.Content.ShortText.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._BEditarListaIntermedia.StateCommon.Content.ShortText.MultiLineH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
            this._BEditarListaIntermedia.StateCommon.Content.ShortText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
            this._BEditarListaIntermedia.StateCommon.Content.ShortText.TextV = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this._BEditarListaIntermedia.Values.Image = PelveBex.Properties.Resources.Buscar_mini;
            this._BEditarListaIntermedia.Values.Text = resources.GetString("_BEditarListaIntermedia.Values.Text");
            // 
            // _CheckSet
            // 
            this._CheckSet.CheckButtons.Add(this._EjemploBotonModo);
            this._CheckSet.CheckedButtonChanged += new System.EventHandler(this.RadioButton_ModoVisualizacion_Click);
            // 
            // PGControlBusqueda
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._PanelBusqueda);
            this.DoubleBuffered = true;
            this.Name = "PGControlBusqueda";
            ((System.ComponentModel.ISupportInitialize)(this._CajaOpciones.Panel)).EndInit();
            this._CajaOpciones.Panel.ResumeLayout(false);
            this._CajaOpciones.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._CajaOpciones)).EndInit();
            this._CajaOpciones.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._CBCampoOrden)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._CajaBusquedaPorCampos.Panel)).EndInit();
            this._CajaBusquedaPorCampos.Panel.ResumeLayout(false);
            this._CajaBusquedaPorCampos.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._CajaBusquedaPorCampos)).EndInit();
            this._CajaBusquedaPorCampos.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._GCCamposBusqueda)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._CajaBusquedaGlobal.Panel)).EndInit();
            this._CajaBusquedaGlobal.Panel.ResumeLayout(false);
            this._CajaBusquedaGlobal.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._CajaBusquedaGlobal)).EndInit();
            this._CajaBusquedaGlobal.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._CajaModosVisualizacion.Panel)).EndInit();
            this._CajaModosVisualizacion.Panel.ResumeLayout(false);
            this._CajaModosVisualizacion.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._CajaModosVisualizacion)).EndInit();
            this._CajaModosVisualizacion.ResumeLayout(false);
            this._FLModos.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._PanelBusqueda)).EndInit();
            this._PanelBusqueda.ResumeLayout(false);
            this._PanelBusqueda.PerformLayout();
            this._TLCajas.ResumeLayout(false);
            this._TLCajas.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._CajaListaIntermedia.Panel)).EndInit();
            this._CajaListaIntermedia.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._CajaListaIntermedia)).EndInit();
            this._CajaListaIntermedia.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._CheckSet)).EndInit();
            this.ResumeLayout(false);

        }

        private ComponentFactory.Krypton.Toolkit.KryptonPanel _PanelBusqueda;
        private System.Windows.Forms.TableLayoutPanel _TLCajas;
        private ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup _CajaOpciones;
        private ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup _BPlegarOpciones;
        private ComponentFactory.Krypton.Toolkit.KryptonRadioButton _RBDescendente;
        private ComponentFactory.Krypton.Toolkit.KryptonRadioButton _RBAscendente;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox _ELimiteResultados;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox _CBCampoOrden;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel2;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel1;
        private ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup _CajaBusquedaPorCampos;
        private ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup _BPlegarBusquedaPorCampos;
        private ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup _CajaBusquedaGlobal;
        private ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup _BPlegarBusquedaGlobal;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox _EGlobal;
        private ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup _CajaModosVisualizacion;
        private ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup _BPlegarModosVisualizacion;
        private GestorClase _GCCamposBusqueda;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckButton _EjemploBotonModo;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckSet _CheckSet;
        private System.Windows.Forms.FlowLayoutPanel _FLModos;
        private ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup _CajaListaIntermedia;
        private ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup buttonSpecHeaderGroup1;
        private ComponentFactory.Krypton.Toolkit.KryptonButton _BEditarListaIntermedia;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel _LListaIntermedia;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel3;
    }
}
