using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using log4net;

namespace PelveBex
{
    partial class PGControlMenuModulo
    {

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && _FLApartados != null)
            {
                foreach (var c in new System.Collections.ArrayList(_FLApartados.Controls)) ((Control)c).Dispose();
                _FLApartados.Controls.Clear();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._GBPrincipal = new ComponentFactory.Krypton.Toolkit.KryptonGroup();
            this._FLApartados = new PelveBex.PGFlowLayoutPanel();
            this._BEjemplo = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this._HModulo = new ComponentFactory.Krypton.Toolkit.KryptonHeader();
            this._SuperToolTip = new PelveBex.ToolTip.PGToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this._GBPrincipal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._GBPrincipal.Panel)).BeginInit();
            this._GBPrincipal.Panel.SuspendLayout();
            this._GBPrincipal.SuspendLayout();
            this._FLApartados.SuspendLayout();
            this.SuspendLayout();
            // 
            // _GBPrincipal
            // 
            this._GBPrincipal.AutoSize = true;
            this._GBPrincipal.Dock = System.Windows.Forms.DockStyle.Fill;
            this._GBPrincipal.GroupBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.ControlPanel;
            this._GBPrincipal.Location = new System.Drawing.Point(0, 0);
            this._GBPrincipal.Margin = new System.Windows.Forms.Padding(0);
            this._GBPrincipal.MinimumSize = new System.Drawing.Size(175, 0);
            this._GBPrincipal.Name = "_GBPrincipal";
            // 
            // _GBPrincipal.Panel
            // 
            this._GBPrincipal.Panel.Controls.Add(this._FLApartados);
            this._GBPrincipal.Panel.Controls.Add(this._HModulo);
            this._GBPrincipal.Size = new System.Drawing.Size(178, 169);
            this._GBPrincipal.StateCommon.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.All;
            this._GBPrincipal.StateCommon.Border.Rounding = 3;
            this._GBPrincipal.TabIndex = 2;
            // 
            // _FLApartados
            // 
            this._FLApartados.AutoSize = true;
            this._FLApartados.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._FLApartados.BackColor = System.Drawing.Color.Transparent;
            this._FLApartados.Controls.Add(this._BEjemplo);
            this._FLApartados.Dock = System.Windows.Forms.DockStyle.Fill;
            this._FLApartados.Location = new System.Drawing.Point(0, 55);
            this._FLApartados.Name = "_FLApartados";
            this._FLApartados.Padding = new System.Windows.Forms.Padding(5);
            this._FLApartados.Size = new System.Drawing.Size(174, 110);
            this._FLApartados.TabIndex = 1;
            // 
            // _BEjemplo
            // 
            this._BEjemplo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._BEjemplo.Dock = System.Windows.Forms.DockStyle.Fill;
            this._BEjemplo.Location = new System.Drawing.Point(5, 5);
            this._BEjemplo.Margin = new System.Windows.Forms.Padding(0);
            this._BEjemplo.MinimumSize = new System.Drawing.Size(80, 100);
            this._BEjemplo.Name = "_BEjemplo";
            this._BEjemplo.Size = new System.Drawing.Size(81, 100);
            this._BEjemplo.StateCommon.Content.Image.ImageV = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this._BEjemplo.StateCommon.Content.ShortText.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this._BEjemplo.StateCommon.Content.ShortText.MultiLineH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
            this._BEjemplo.StateCommon.Content.ShortText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
            this._BEjemplo.StateCommon.Content.ShortText.TextV = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
            this._BEjemplo.TabIndex = 4;
            this._BEjemplo.Values.Image = global::PelveBex.Properties.Resources.Buscar;
            this._BEjemplo.Values.Text = "Grupos de\r\nTrabajadores";
            // 
            // _HModulo
            // 
            this._HModulo.Dock = System.Windows.Forms.DockStyle.Top;
            this._HModulo.HeaderStyle = ComponentFactory.Krypton.Toolkit.HeaderStyle.Custom2;
            this._HModulo.Location = new System.Drawing.Point(0, 0);
            this._HModulo.MinimumSize = new System.Drawing.Size(0, 55);
            this._HModulo.Name = "_HModulo";
            this._HModulo.Size = new System.Drawing.Size(174, 55);
            this._HModulo.StateCommon.Back.Color1 = System.Drawing.Color.Transparent;
            this._HModulo.StateCommon.Back.Color2 = System.Drawing.Color.Transparent;
            this._HModulo.StateCommon.Border.Color1 = System.Drawing.Color.Black;
            this._HModulo.StateCommon.Border.Color2 = System.Drawing.Color.Black;
            this._HModulo.StateCommon.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.None;
            this._HModulo.StateCommon.Content.LongText.Color1 = System.Drawing.Color.Black;
            this._HModulo.StateCommon.Content.LongText.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this._HModulo.StateCommon.Content.LongText.MultiLine = ComponentFactory.Krypton.Toolkit.InheritBool.True;
            this._HModulo.StateCommon.Content.LongText.MultiLineH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this._HModulo.StateCommon.Content.LongText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this._HModulo.StateCommon.Content.LongText.TextV = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
            this._HModulo.StateCommon.Content.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this._HModulo.StateCommon.Content.ShortText.Color1 = System.Drawing.Color.Black;
            this._HModulo.StateCommon.Content.ShortText.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            this._HModulo.StateCommon.Content.ShortText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this._HModulo.StateCommon.Content.ShortText.TextV = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this._HModulo.TabIndex = 2;
            this._HModulo.Values.Description = "Es el módulo de gestión de los muhcos que  \r\ntrabajadores bla lsd sdfds f";
            this._HModulo.Values.Heading = "Gestión de Trabajadores";
            this._HModulo.Values.Image = null;
            this._HModulo.SizeChanged += new System.EventHandler(this._HModulo_SizeChanged);
            // 
            // _SuperToolTip
            // 
            this._SuperToolTip.EliminarSaltosDeLinea = true;
            // 
            // PGControlMenuModulo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._GBPrincipal);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.MinimumSize = new System.Drawing.Size(178, 169);
            this.Name = "PGControlMenuModulo";
            this.Size = new System.Drawing.Size(178, 169);
            ((System.ComponentModel.ISupportInitialize)(this._GBPrincipal.Panel)).EndInit();
            this._GBPrincipal.Panel.ResumeLayout(false);
            this._GBPrincipal.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._GBPrincipal)).EndInit();
            this._GBPrincipal.ResumeLayout(false);
            this._FLApartados.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private PGModulo _Modulo;

        private PGFlowLayoutPanel _FLApartados;
        private KryptonButton _BEjemplo;
        public delegate void Delegate_ApartadoActivado(PGApartado apartado);
        public event Delegate_ApartadoActivado ApartadoActivado;
        
        private KryptonGroup _GBPrincipal;
        private KryptonHeader _HModulo;
        private ToolTip.PGToolTip _SuperToolTip;

    }
}
