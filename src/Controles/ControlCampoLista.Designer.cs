namespace PelveBex.Controles
{
    using PelveBex.Properties;
    /// <summary>
    /// Partial clase control campo lista
    /// </summary>
    partial class ControlCampoLista
    {
        /// <summary> 
        /// Variable del diseñador necesaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Limpiar los recursos que se estén utilizando.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlCampoLista));
            this._GrupoFondo = new ComponentFactory.Krypton.Toolkit.KryptonGroup();
            this._PanelGestion = new PelveBex.Controles.PGControlPanelGestion();
            this._LBElementos = new ComponentFactory.Krypton.Toolkit.KryptonListBox();
            ((System.ComponentModel.ISupportInitialize)(this._GrupoFondo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._GrupoFondo.Panel)).BeginInit();
            this._GrupoFondo.Panel.SuspendLayout();
            this._GrupoFondo.SuspendLayout();
            this._PanelGestion.SuspendLayout();
            this.SuspendLayout();
            // 
            // _GrupoFondo
            // 
            resources.ApplyResources(this._GrupoFondo, "_GrupoFondo");
            this._GrupoFondo.Name = "_GrupoFondo";
            // 
            // _GrupoFondo.Panel
            // 
            this._GrupoFondo.Panel.Controls.Add(this._PanelGestion);
            this._GrupoFondo.StateCommon.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            // 
            // _PanelGestion
            // 
            this._PanelGestion.BackColor = System.Drawing.Color.Transparent;
            this._PanelGestion.BotonBajarEnabled = true;
            this._PanelGestion.BotonBajarTexto = Resources.FContenedorCliente_1212;
            resources.ApplyResources(this._PanelGestion, "_PanelGestion");
            this._PanelGestion.BotonBajarVisible = true;
            this._PanelGestion.BotonEditarEnabled = true;
            this._PanelGestion.BotonEditarTexto = Resources.FContenedorCliente_1212;
            this._PanelGestion.BotonEditarVisible = true;
            this._PanelGestion.BotonEliminarEnabled = true;
            this._PanelGestion.BotonEliminarTexto = Resources.FContenedorCliente_1212;
            this._PanelGestion.BotonEliminarVisible = true;
            this._PanelGestion.BotonExtra1Enabled = true;
            this._PanelGestion.BotonExtra1Imagen = ((System.Drawing.Image)(resources.GetObject("_PanelGestion.BotonExtra1Imagen")));
            this._PanelGestion.BotonExtra1Tooltip = Resources.FContenedorCliente_1212;
            this._PanelGestion.BotonExtra1Visible = false;
            this._PanelGestion.BotonExtra2Enabled = true;
            this._PanelGestion.BotonExtra2Imagen = ((System.Drawing.Image)(resources.GetObject("_PanelGestion.BotonExtra2Imagen")));
            this._PanelGestion.BotonExtra2Tooltip = Resources.FContenedorCliente_1212;
            this._PanelGestion.BotonExtra2Visible = false;
            this._PanelGestion.BotonNuevoEnabled = true;
            this._PanelGestion.BotonNuevoTexto = Resources.FContenedorCliente_1212;
            this._PanelGestion.BotonNuevoVisible = true;
            this._PanelGestion.BotonSubirEnabled = true;
            this._PanelGestion.BotonSubirTexto = Resources.FContenedorCliente_1212;
            this._PanelGestion.BotonSubirVisible = true;
            this._PanelGestion.Controls.Add(this._LBElementos);
            this._PanelGestion.Descripcion = Resources.FContenedorCliente_1212;
            this._PanelGestion.Imagen = null;
            this._PanelGestion.Name = "_PanelGestion";
            this._PanelGestion.SoloLectura = false;
            this._PanelGestion.Load += new System.EventHandler(this._PanelGestion_Load);
            this._PanelGestion.BotonBajarPulsado += new PelveBex.Controles.PGControlPanelGestion.Delegate_BotonPulsado(this._PanelGestion_BotonBajarPulsado);
            this._PanelGestion.BotonEliminarPulsado += new PelveBex.Controles.PGControlPanelGestion.Delegate_BotonPulsado(this._PanelGestion_BotonEliminarPulsado);
            this._PanelGestion.BotonEditarPulsado += new PelveBex.Controles.PGControlPanelGestion.Delegate_BotonPulsado(this._PanelGestion_BotonEditarPulsado);
            this._PanelGestion.BotonNuevoPulsado += new PelveBex.Controles.PGControlPanelGestion.Delegate_BotonPulsado(this._PanelGestion_BotonNuevoPulsado);
            this._PanelGestion.BotonSubirPulsado += new PelveBex.Controles.PGControlPanelGestion.Delegate_BotonPulsado(this._PanelGestion_BotonSubirPulsado);
            // 
            // _LBElementos
            // 
            this._LBElementos.Items.AddRange(new object[] {
            resources.GetString("_LBElementos.Items"),
            resources.GetString("_LBElementos.Items1"),
            resources.GetString("_LBElementos.Items2")});
            resources.ApplyResources(this._LBElementos, "_LBElementos");
            this._LBElementos.Name = "_LBElementos";
            this._LBElementos.StateCommon.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top;
            this._LBElementos.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this._LBElementos_MouseDoubleClick);
            this._LBElementos.DoubleClick += new System.EventHandler(this._LBElementos_DoubleClick);
            // 
            // ControlCampoLista
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._GrupoFondo);
            this.Name = "ControlCampoLista";
            ((System.ComponentModel.ISupportInitialize)(this._GrupoFondo.Panel)).EndInit();
            this._GrupoFondo.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._GrupoFondo)).EndInit();
            this._GrupoFondo.ResumeLayout(false);
            this._PanelGestion.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Grupo de fondo del panel
        /// </summary>
        private ComponentFactory.Krypton.Toolkit.KryptonGroup _GrupoFondo;
        /// <summary>
        /// Panel de gestión
        /// </summary>
        private PGControlPanelGestion _PanelGestion;
        private ComponentFactory.Krypton.Toolkit.KryptonListBox _LBElementos;
    }
}
