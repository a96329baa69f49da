namespace PelveBex.Controles
{
    partial class PGCustomRadioButton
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

        #region Área de código generado por el Diseñador de componentes

        /// <summary> 
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            this._RBBoton = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            this._LTexto = new ComponentFactory.Krypton.Toolkit.KryptonWrapLabel();
            this.SuspendLayout();
            // 
            // _RBBoton
            // 
            this._RBBoton.Location = new System.Drawing.Point(0, 3);
            this._RBBoton.Name = "_RBBoton";
            this._RBBoton.Size = new System.Drawing.Size(18, 12);
            this._RBBoton.TabIndex = 0;
            this._RBBoton.Values.Text = "";
            this._RBBoton.CheckedChanged += new System.EventHandler(this._RBBoton_CheckedChanged);
            // 
            // _LTexto
            // 
            this._LTexto.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this._LTexto.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(57)))), ((int)(((byte)(91)))));
            this._LTexto.Location = new System.Drawing.Point(16, 2);
            this._LTexto.Name = "_LTexto";
            this._LTexto.Size = new System.Drawing.Size(0, 13);
            this._LTexto.Click += new System.EventHandler(this._LTexto_Click);
            // 
            // PGCustomRadioButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._LTexto);
            this.Controls.Add(this._RBBoton);
            this.DoubleBuffered = true;
            this.Name = "PGCustomRadioButton";
            this.Size = new System.Drawing.Size(235, 19);
            this.Load += new System.EventHandler(this.PGCustomRadioButton_Load);
            this.Resize += new System.EventHandler(this.PGCustomRadioButton_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ComponentFactory.Krypton.Toolkit.KryptonRadioButton _RBBoton;
        private ComponentFactory.Krypton.Toolkit.KryptonWrapLabel _LTexto;
    }
}
