namespace PelveBex
{
    internal partial class PGControlArbolModulo
    {
        private System.ComponentModel.IContainer components;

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
            this._HGPrincipal = new ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup();
            this._BColapsar = new ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup();
            this._TLApartados = new PGTableLayoutPanel();
            this.kryptonButton4 = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kryptonButton3 = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kryptonButton2 = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kryptonButton1 = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            ((System.ComponentModel.ISupportInitialize)(this._HGPrincipal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._HGPrincipal.Panel)).BeginInit();
            this._HGPrincipal.Panel.SuspendLayout();
            this._HGPrincipal.SuspendLayout();
            this._TLApartados.SuspendLayout();
            this.SuspendLayout();
            // 
            // _HGPrincipal
            // 
            this._HGPrincipal.AutoSize = true;
            this._HGPrincipal.ButtonSpecs.AddRange(new ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup[] {
            this._BColapsar});
            this._HGPrincipal.Collapsed = true;
            this._HGPrincipal.CollapseTarget = ComponentFactory.Krypton.Toolkit.HeaderGroupCollapsedTarget.CollapsedToPrimary;
            this._HGPrincipal.Dock = System.Windows.Forms.DockStyle.Fill;
            this._HGPrincipal.GroupBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.TabCustom1;
            this._HGPrincipal.GroupBorderStyle = ComponentFactory.Krypton.Toolkit.PaletteBorderStyle.GridHeaderColumnCustom1;
            this._HGPrincipal.HeaderStylePrimary = ComponentFactory.Krypton.Toolkit.HeaderStyle.Custom2;
            this._HGPrincipal.HeaderStyleSecondary = ComponentFactory.Krypton.Toolkit.HeaderStyle.Secondary;
            this._HGPrincipal.HeaderVisibleSecondary = false;
            this._HGPrincipal.Location = new System.Drawing.Point(0, 0);
            this._HGPrincipal.Name = "_HGPrincipal";
            this._HGPrincipal.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            // 
            // _HGPrincipal.Panel
            // 
            this._HGPrincipal.Panel.Controls.Add(this._TLApartados);
            this._HGPrincipal.Size = new System.Drawing.Size(224, 36);
            this._HGPrincipal.TabIndex = 0;
            this._HGPrincipal.Text = "Gestión de Clientes";
            this._HGPrincipal.ValuesPrimary.Description = "";
            this._HGPrincipal.ValuesPrimary.Heading = "Gestión de Clientes";
            this._HGPrincipal.ValuesPrimary.Image = global::PelveBex.Properties.Resources.comment;
            this._HGPrincipal.ValuesSecondary.Description = "";
            this._HGPrincipal.ValuesSecondary.Heading = "Description";
            this._HGPrincipal.ValuesSecondary.Image = null;
            // 
            // _BColapsar
            // 
            this._BColapsar.Edge = ComponentFactory.Krypton.Toolkit.PaletteRelativeEdgeAlign.Inherit;
            this._BColapsar.ExtraText = "";
            this._BColapsar.Image = null;
            this._BColapsar.Orientation = ComponentFactory.Krypton.Toolkit.PaletteButtonOrientation.Auto;
            this._BColapsar.Text = "";
            this._BColapsar.Type = ComponentFactory.Krypton.Toolkit.PaletteButtonSpecStyle.ArrowDown;
            this._BColapsar.UniqueName = "D2C861459E604157D2C861459E604157";
            // 
            // _TLApartados
            // 
            this._TLApartados.AutoSize = true;
            this._TLApartados.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._TLApartados.BackColor = System.Drawing.Color.Transparent;
            this._TLApartados.ColumnCount = 1;
            this._TLApartados.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._TLApartados.Controls.Add(this.kryptonButton4, 0, 3);
            this._TLApartados.Controls.Add(this.kryptonButton3, 0, 2);
            this._TLApartados.Controls.Add(this.kryptonButton2, 0, 1);
            this._TLApartados.Controls.Add(this.kryptonButton1, 0, 0);
            this._TLApartados.Dock = System.Windows.Forms.DockStyle.Fill;
            this._TLApartados.Location = new System.Drawing.Point(0, 0);
            this._TLApartados.Name = "_TLApartados";
            this._TLApartados.RowCount = 4;
            this._TLApartados.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TLApartados.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TLApartados.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TLApartados.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TLApartados.Size = new System.Drawing.Size(220, 152);
            this._TLApartados.TabIndex = 0;
            // 
            // kryptonButton4
            // 
            this.kryptonButton4.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.kryptonButton4.Dock = System.Windows.Forms.DockStyle.Top;
            this.kryptonButton4.Location = new System.Drawing.Point(0, 114);
            this.kryptonButton4.Margin = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this.kryptonButton4.Name = "kryptonButton4";
            this.kryptonButton4.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonButton4.Size = new System.Drawing.Size(220, 38);
            this.kryptonButton4.StateCommon.Content.Image.ImageH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this.kryptonButton4.StateCommon.Content.Padding = new System.Windows.Forms.Padding(0);
            this.kryptonButton4.StateCommon.Content.ShortText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this.kryptonButton4.TabIndex = 3;
            this.kryptonButton4.Text = "Clientes";
            this.kryptonButton4.Values.ExtraText = "";
            this.kryptonButton4.Values.Image = global::PelveBex.Properties.Resources.Email;
            this.kryptonButton4.Values.ImageStates.ImageCheckedNormal = null;
            this.kryptonButton4.Values.ImageStates.ImageCheckedPressed = null;
            this.kryptonButton4.Values.ImageStates.ImageCheckedTracking = null;
            this.kryptonButton4.Values.Text = "Clientes";
            // 
            // kryptonButton3
            // 
            this.kryptonButton3.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.kryptonButton3.Dock = System.Windows.Forms.DockStyle.Top;
            this.kryptonButton3.Location = new System.Drawing.Point(0, 76);
            this.kryptonButton3.Margin = new System.Windows.Forms.Padding(0);
            this.kryptonButton3.Name = "kryptonButton3";
            this.kryptonButton3.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonButton3.Size = new System.Drawing.Size(220, 38);
            this.kryptonButton3.StateCommon.Content.Image.ImageH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this.kryptonButton3.StateCommon.Content.Padding = new System.Windows.Forms.Padding(0);
            this.kryptonButton3.StateCommon.Content.ShortText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this.kryptonButton3.TabIndex = 2;
            this.kryptonButton3.Text = "Clientes";
            this.kryptonButton3.Values.ExtraText = "";
            this.kryptonButton3.Values.Image = global::PelveBex.Properties.Resources.Email;
            this.kryptonButton3.Values.ImageStates.ImageCheckedNormal = null;
            this.kryptonButton3.Values.ImageStates.ImageCheckedPressed = null;
            this.kryptonButton3.Values.ImageStates.ImageCheckedTracking = null;
            this.kryptonButton3.Values.Text = "Clientes";
            // 
            // kryptonButton2
            // 
            this.kryptonButton2.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.kryptonButton2.Dock = System.Windows.Forms.DockStyle.Top;
            this.kryptonButton2.Location = new System.Drawing.Point(0, 38);
            this.kryptonButton2.Margin = new System.Windows.Forms.Padding(0);
            this.kryptonButton2.Name = "kryptonButton2";
            this.kryptonButton2.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonButton2.Size = new System.Drawing.Size(220, 38);
            this.kryptonButton2.StateCommon.Content.Image.ImageH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this.kryptonButton2.StateCommon.Content.Padding = new System.Windows.Forms.Padding(0);
            this.kryptonButton2.StateCommon.Content.ShortText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this.kryptonButton2.TabIndex = 1;
            this.kryptonButton2.Text = "Clientes";
            this.kryptonButton2.Values.ExtraText = "";
            this.kryptonButton2.Values.Image = global::PelveBex.Properties.Resources.Email;
            this.kryptonButton2.Values.ImageStates.ImageCheckedNormal = null;
            this.kryptonButton2.Values.ImageStates.ImageCheckedPressed = null;
            this.kryptonButton2.Values.ImageStates.ImageCheckedTracking = null;
            this.kryptonButton2.Values.Text = "Clientes";
            // 
            // kryptonButton1
            // 
            this.kryptonButton1.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.kryptonButton1.Dock = System.Windows.Forms.DockStyle.Top;
            this.kryptonButton1.Location = new System.Drawing.Point(0, 0);
            this.kryptonButton1.Margin = new System.Windows.Forms.Padding(0);
            this.kryptonButton1.Name = "kryptonButton1";
            this.kryptonButton1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonButton1.Size = new System.Drawing.Size(220, 38);
            this.kryptonButton1.StateCommon.Content.Image.ImageH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this.kryptonButton1.StateCommon.Content.ShortText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this.kryptonButton1.TabIndex = 0;
            this.kryptonButton1.Text = "Clientes";
            this.kryptonButton1.Values.ExtraText = "";
            this.kryptonButton1.Values.Image = global::PelveBex.Properties.Resources.Email;
            this.kryptonButton1.Values.ImageStates.ImageCheckedNormal = null;
            this.kryptonButton1.Values.ImageStates.ImageCheckedPressed = null;
            this.kryptonButton1.Values.ImageStates.ImageCheckedTracking = null;
            this.kryptonButton1.Values.Text = "Clientes";
            // 
            // PGControlArbolModulo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._HGPrincipal);
            this.DoubleBuffered = true;
            this.Name = "PGControlArbolModulo";
            this.Size = new System.Drawing.Size(224, 36);
            ((System.ComponentModel.ISupportInitialize)(this._HGPrincipal.Panel)).EndInit();
            this._HGPrincipal.Panel.ResumeLayout(false);
            this._HGPrincipal.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._HGPrincipal)).EndInit();
            this._HGPrincipal.ResumeLayout(false);
            this._TLApartados.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup _HGPrincipal;
        private ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup _BColapsar;
        private PGTableLayoutPanel _TLApartados;
        private ComponentFactory.Krypton.Toolkit.KryptonButton kryptonButton1;
        private ComponentFactory.Krypton.Toolkit.KryptonButton kryptonButton4;
        private ComponentFactory.Krypton.Toolkit.KryptonButton kryptonButton3;
        private ComponentFactory.Krypton.Toolkit.KryptonButton kryptonButton2;
    }
}
