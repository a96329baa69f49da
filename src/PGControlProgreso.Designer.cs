namespace PelveBex
{
    partial class PGControlProgreso
    {
        /// <summary> 
        /// Variable del diseñador necesaria.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Limpiar los recursos que se estén usando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben eliminar; false en caso contrario, false.</param>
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
            this._GPPrincipal = new ComponentFactory.Krypton.Toolkit.KryptonGroup();
            this._GPBarra = new ComponentFactory.Krypton.Toolkit.KryptonGroup();
            ((System.ComponentModel.ISupportInitialize)(this._GPPrincipal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._GPPrincipal.Panel)).BeginInit();
            this._GPPrincipal.Panel.SuspendLayout();
            this._GPPrincipal.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._GPBarra)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._GPBarra.Panel)).BeginInit();
            this._GPBarra.SuspendLayout();
            this.SuspendLayout();
            // 
            // _GPPrincipal
            // 
            this._GPPrincipal.Dock = System.Windows.Forms.DockStyle.Fill;
            this._GPPrincipal.Location = new System.Drawing.Point(0, 0);
            this._GPPrincipal.Name = "_GPPrincipal";
            // 
            // _GPPrincipal.Panel
            // 
            this._GPPrincipal.Panel.Controls.Add(this._GPBarra);
            this._GPPrincipal.Size = new System.Drawing.Size(318, 28);
            this._GPPrincipal.StateCommon.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom)
                        | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left)
                        | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this._GPPrincipal.StateCommon.Border.Rounding = 3;
            this._GPPrincipal.StateCommon.Border.Width = 1;
            this._GPPrincipal.TabIndex = 0;
            // 
            // _GPBarra
            // 
            this._GPBarra.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._GPBarra.Location = new System.Drawing.Point(1, 1);
            this._GPBarra.Name = "_GPBarra";
            this._GPBarra.Size = new System.Drawing.Size(312, 22);
            this._GPBarra.StateCommon.Back.Color1 = System.Drawing.Color.Gold;
            this._GPBarra.StateCommon.Back.Color2 = System.Drawing.Color.White;
            this._GPBarra.StateCommon.Back.ColorStyle = ComponentFactory.Krypton.Toolkit.PaletteColorStyle.LinearDiagonal;
            this._GPBarra.StateCommon.Border.Color1 = System.Drawing.Color.Gold;
            this._GPBarra.StateCommon.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this._GPBarra.StateCommon.Border.Rounding = 5;
            this._GPBarra.StateCommon.Border.Width = 1;
            this._GPBarra.TabIndex = 1;
            // 
            // PGControlProgreso
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._GPPrincipal);
            this.Name = "PGControlProgreso";
            this.Size = new System.Drawing.Size(318, 28);
            this.Resize += new System.EventHandler(this.GPControlProgreso_Resize);
            ((System.ComponentModel.ISupportInitialize)(this._GPPrincipal.Panel)).EndInit();
            this._GPPrincipal.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._GPPrincipal)).EndInit();
            this._GPPrincipal.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._GPBarra.Panel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._GPBarra)).EndInit();
            this._GPBarra.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private ComponentFactory.Krypton.Toolkit.KryptonGroup _GPPrincipal;
        private ComponentFactory.Krypton.Toolkit.KryptonGroup _GPBarra;
    }
}
