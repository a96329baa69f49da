namespace PelveBex.Controles
{
    partial class PGImportarImagen
    {
        /// <summary>
        /// Variable del diseñador requerida.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Limpiar los recursos que se estén utilizando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben eliminar; false en caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de componentes

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PGImportarImagen));
            this._PBImagen = new ComponentFactory.Krypton.Toolkit.KryptonDropButton();
            this._MOpciones = new ComponentFactory.Krypton.Toolkit.KryptonContextMenu();
            this._MenuItems = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems();
            this._BAbrir = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this._BPegar = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this._BCapturar = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this._Separador = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuSeparator();
            this._BCopiar = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this._Separador2 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuSeparator();
            this._BBorrar = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.SuspendLayout();
            // 
            // _PBImagen
            // 
            resources.ApplyResources(this._PBImagen, "_PBImagen");
            this._PBImagen.DropDownPosition = ComponentFactory.Krypton.Toolkit.VisualOrientation.Bottom;
            this._PBImagen.KryptonContextMenu = this._MOpciones;
            this._PBImagen.Name = "_PBImagen";
            this._PBImagen.OverrideDefault.Back.Color1 = System.Drawing.Color.White;
            this._PBImagen.OverrideDefault.Back.Color2 = System.Drawing.Color.White;
            this._PBImagen.Splitter = false;
            this._PBImagen.StateCommon.Back.ImageStyle = ComponentFactory.Krypton.Toolkit.PaletteImageStyle.TopMiddle;
            this._PBImagen.StateCommon.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.All;
            this._PBImagen.StateNormal.Back.Color1 = System.Drawing.Color.White;
            this._PBImagen.StateNormal.Back.Color2 = System.Drawing.Color.White;
            this._PBImagen.Values.Text = resources.GetString("_PBImagen.Values.Text");
            // 
            // _MOpciones
            // 
            this._MOpciones.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this._MenuItems});
            // 
            // _MenuItems
            // 
            this._MenuItems.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this._BAbrir,
            this._BPegar,
            this._BCapturar,
            this._Separador,
            this._BCopiar,
            this._Separador2,
            this._BBorrar});
            // 
            // _BAbrir
            // 
            resources.ApplyResources(this._BAbrir, "_BAbrir");
            this._BAbrir.Click += new System.EventHandler(this._BAbrir_Click);
            // 
            // _BPegar
            // 
            resources.ApplyResources(this._BPegar, "_BPegar");
            this._BPegar.Click += new System.EventHandler(this._BPegar_Click);
            // 
            // _BCapturar
            // 
            resources.ApplyResources(this._BCapturar, "_BCapturar");
            this._BCapturar.Click += new System.EventHandler(this._BCapturar_Click);
            // 
            // _BCopiar
            // 
            resources.ApplyResources(this._BCopiar, "_BCopiar");
            this._BCopiar.Click += new System.EventHandler(this._BCopiar_Click);
            // 
            // _BBorrar
            // 
            resources.ApplyResources(this._BBorrar, "_BBorrar");
            this._BBorrar.Click += new System.EventHandler(this._BBorrar_Click);
            // 
            // PGImportarImagen
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._PBImagen);
            this.Name = "PGImportarImagen";
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.PGImportarImagen_KeyPress);
            this.ResumeLayout(false);

        }

        #endregion

        private ComponentFactory.Krypton.Toolkit.KryptonDropButton _PBImagen;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenu _MOpciones;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems _MenuItems;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem _BAbrir;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem _BPegar;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem _BCapturar;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuSeparator _Separador;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem _BBorrar;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem _BCopiar;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuSeparator _Separador2;
    }
}
