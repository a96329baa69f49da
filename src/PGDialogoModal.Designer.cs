namespace PelveBex
{
    partial class PGDialogoModal
    {
        /// <summary>
        /// Variable del diseñador necesaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
        /// el contenido del método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PGDialogoModal));
            this._PanelBotones = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this._BAtras = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this._BSiguiente = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kryptonBorderEdge1 = new ComponentFactory.Krypton.Toolkit.KryptonBorderEdge();
            this._BCancelar = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this._BAceptar = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this._Panel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this._HPrincipal = new ComponentFactory.Krypton.Toolkit.KryptonHeader();
            ((System.ComponentModel.ISupportInitialize)(this._PanelBotones)).BeginInit();
            this._PanelBotones.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._Panel)).BeginInit();
            this.SuspendLayout();
            // 
            // _PanelBotones
            // 
            resources.ApplyResources(this._PanelBotones, "_PanelBotones");
            this._PanelBotones.Controls.Add(this._BAtras);
            this._PanelBotones.Controls.Add(this._BSiguiente);
            this._PanelBotones.Controls.Add(this.kryptonBorderEdge1);
            this._PanelBotones.Controls.Add(this._BCancelar);
            this._PanelBotones.Controls.Add(this._BAceptar);
            this._PanelBotones.Name = "_PanelBotones";
            this._PanelBotones.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelCustom2;
            // 
            // _BAtras
            // 
            resources.ApplyResources(this._BAtras, "_BAtras");
            this._BAtras.Name = "_BAtras";
            this._BAtras.Values.Text = resources.GetString("_BAtras.Values.Text");
            this._BAtras.Click += new System.EventHandler(this._BAtras_Click);
            // 
            // _BSiguiente
            // 
            resources.ApplyResources(this._BSiguiente, "_BSiguiente");
            this._BSiguiente.Name = "_BSiguiente";
            this._BSiguiente.Values.Text = resources.GetString("_BSiguiente.Values.Text");
            this._BSiguiente.Click += new System.EventHandler(this._BSiguiente_Click);
            // 
            // kryptonBorderEdge1
            // 
            resources.ApplyResources(this.kryptonBorderEdge1, "kryptonBorderEdge1");
            this.kryptonBorderEdge1.Name = "kryptonBorderEdge1";
            // 
            // _BCancelar
            // 
            resources.ApplyResources(this._BCancelar, "_BCancelar");
            this._BCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._BCancelar.Name = "_BCancelar";
            this._BCancelar.Values.Text = resources.GetString("_BCancelar.Values.Text");
            this._BCancelar.Click += new System.EventHandler(this._BCancelar_Click);
            // 
            // _BAceptar
            // 
            resources.ApplyResources(this._BAceptar, "_BAceptar");
            this._BAceptar.Name = "_BAceptar";
            this._BAceptar.Values.Text = resources.GetString("_BAceptar.Values.Text");
            this._BAceptar.Click += new System.EventHandler(this._BAceptar_Click);
            // 
            // _Panel
            // 
            resources.ApplyResources(this._Panel, "_Panel");
            this._Panel.Name = "_Panel";
            this._Panel.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.ControlClient;
            // 
            // _HPrincipal
            // 
            resources.ApplyResources(this._HPrincipal, "_HPrincipal");
            this._HPrincipal.HeaderStyle = ComponentFactory.Krypton.Toolkit.HeaderStyle.Secondary;
            this._HPrincipal.Name = "_HPrincipal";
            this._HPrincipal.StateCommon.Content.Image.ImageH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this._HPrincipal.StateCommon.Content.Image.ImageV = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
            this._HPrincipal.StateCommon.Content.LongText.MultiLineH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this._HPrincipal.StateCommon.Content.LongText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this._HPrincipal.StateCommon.Content.LongText.TextV = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this._HPrincipal.StateCommon.Content.ShortText.TextV = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
            this._HPrincipal.Values.Description = global::PelveBex.Properties.Resources.FContenedorCliente_1212;
            this._HPrincipal.Values.Heading = resources.GetString("_HPrincipal.Values.Heading");
            this._HPrincipal.Values.Image = null;
            // 
            // PGDialogoModal
            // 
            this.AcceptButton = this._BAceptar;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._BCancelar;
            this.Controls.Add(this._Panel);
            this.Controls.Add(this._HPrincipal);
            this.Controls.Add(this._PanelBotones);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "PGDialogoModal";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.PGDialogoModal_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PGDialogoModal_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this._PanelBotones)).EndInit();
            this._PanelBotones.ResumeLayout(false);
            this._PanelBotones.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._Panel)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ComponentFactory.Krypton.Toolkit.KryptonPanel _PanelBotones;
        private ComponentFactory.Krypton.Toolkit.KryptonButton _BCancelar;
        private ComponentFactory.Krypton.Toolkit.KryptonButton _BAceptar;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel _Panel;
        private ComponentFactory.Krypton.Toolkit.KryptonHeader _HPrincipal;
        private ComponentFactory.Krypton.Toolkit.KryptonBorderEdge kryptonBorderEdge1;
        private ComponentFactory.Krypton.Toolkit.KryptonButton _BAtras;
        private ComponentFactory.Krypton.Toolkit.KryptonButton _BSiguiente;
    }
}
