/*
 * Shows a modal error dialog listing the messages of an exception and its inner exceptions. It
 * lets the user add a note and ask for a report to be sent through the EnviarInforme event.
 * Mostrar stores the exception and opens the dialog, and the Load handler reads that stored
 * exception to build the text. Continuar closes the dialog with OK and Salir closes it with
 * Cancel.
 */
using System;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using System.Text;
using PelveBex.Properties;

namespace PelveBex {
	internal class PGVentanaError : KryptonForm {
		#region Declaraciones
		/// <summary>
		/// Subscribers get the form, the exception passed to Mostrar and the user's note. The note
		/// is empty when the box still holds its initial text.
		/// </summary>
		public delegate void Delegate_EnviarInforme(object sender, Exception excepcion, string textoDeUsuario);
		public event Delegate_EnviarInforme EnviarInforme;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private Exception _Excepcion = null;
		#endregion

		#region Propiedades
		/// <summary>
		/// Setting the value also swaps the caption: true shows the send caption, and false shows
		/// the sending caption plus two dots and disables the button.
		/// </summary>
		public bool BotonEnviarActivo {
			get { return (ButtonEnabled.True == _BEnviarInforme.Enabled); }
			set {
				if (value) {
					_BEnviarInforme.Text = Resources.PGVentanaError_EnviarInformeDeErroresAFenbenia;
					_BEnviarInforme.Enabled = ButtonEnabled.True;
				} else {
					_BEnviarInforme.Text = Resources.PGVentanaError_Enviando + "..";
					_BEnviarInforme.Enabled = ButtonEnabled.False;
				}
			}
		}
		#endregion

		#region Metodos Publicos
		/// <summary>
		/// The exception must be stored before ShowDialog, because the Load handler reads it.
		/// Returns true only for DialogResult.OK, which only Continuar sets; Salir or Escape (the
		/// CancelButton) give false.
		/// </summary>
		public bool Mostrar(Exception excepcion) {
			_Excepcion = excepcion;
			if (this.ShowDialog() == DialogResult.OK) return true;
			else return false;
		}
		#endregion

		public PGVentanaError() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Keeps the designer's initial text so a click can tell whether the user actually
			// typed a note.
			_TextoUsuarioOriginal = _EUsuario.Text;

			_HGMensaje.ValuesPrimary.Image = PGUtilidades.GenerarBitmapDeImagen(Resources.PGMessageBox_Error, new System.Drawing.Size(24, 24));
			_BEnviarInforme.Image = PGUtilidades.GenerarBitmapDeImagen(Resources.Email, new System.Drawing.Size(16, 16));
			BotonEnviarActivo = true;
		}

		private string _TextoUsuarioOriginal = "";
		/// <summary>
		/// With no subscriber the click does nothing. Otherwise the button is disabled and this
		/// form never re-enables it; only setting BotonEnviarActivo to true does.
		/// </summary>
		private void _BEnviarInforme_Click(object sender, EventArgs e) {
			if (EnviarInforme != null) {
				BotonEnviarActivo = false;
				var textoDeUsuario = "";
				if (_EUsuario.Text != _TextoUsuarioOriginal) textoDeUsuario = _EUsuario.Text;
				EnviarInforme(this, _Excepcion, textoDeUsuario);
			}
		}

		private void PGVentanaError_Load(object sender, EventArgs e) {
			var mensaje = "";
			Exception excepcion = _Excepcion;
			mensaje = Resources.PGFContenedorServidor_LaOperacionNoSeHaPodidoRealizarDebidoAlSiguien_Etc + ":\r\n";
			// For an exception "A" wrapping "B", this adds "   - A" and then "   - B" under the
			// header line. If Mostrar was given null, only the header is shown.
			while (null != excepcion) {
				mensaje += "   - " + excepcion.Message + "\r\n";
				excepcion = excepcion.InnerException;
			}
			_EMensaje.Text = mensaje;
		}

		private void _BContinuar_Click(object sender, EventArgs e) {
			DialogResult = DialogResult.OK;
			this.Close();
		}

		private void _BSalir_Click(object sender, EventArgs e) {
			DialogResult = DialogResult.Cancel;
			this.Close();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private KryptonPanel kryptonPanel;
		public KryptonPalette _Paleta;
		private KryptonHeaderGroup _HGMensaje;
		private KryptonTextBox _EMensaje;
		private KryptonPanel kryptonPanel1;
		private KryptonHeaderGroup _HGNotificacion;
		private ButtonSpecHeaderGroup _BEnviarInforme;
		private KryptonPanel kryptonPanel3;
		private KryptonTextBox _EUsuario;
		private KryptonPanel kryptonPanel2;
		private KryptonTextBox kryptonTextBox1;
		private KryptonPanel kryptonPanel4;
		private KryptonTextBox kryptonTextBox3;
		private KryptonButton _BContinuar;
		private KryptonButton _BSalir;
		private KryptonPanel kryptonPanel5;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PGVentanaError));
			this._Paleta = new ComponentFactory.Krypton.Toolkit.KryptonPalette(this.components);
			this.kryptonPanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
			this.kryptonPanel5 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
			this._BContinuar = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this._BSalir = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this._HGNotificacion = new ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup();
			this._BEnviarInforme = new ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup();
			this.kryptonPanel3 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
			this._EUsuario = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			this._HGMensaje = new ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup();
			this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
			this._EMensaje = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			this.kryptonPanel2 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
			this.kryptonTextBox1 = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			this.kryptonPanel4 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
			this.kryptonTextBox3 = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).BeginInit();
			this.kryptonPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel5)).BeginInit();
			this.kryptonPanel5.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._HGNotificacion)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._HGNotificacion.Panel)).BeginInit();
			this._HGNotificacion.Panel.SuspendLayout();
			this._HGNotificacion.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel3)).BeginInit();
			this.kryptonPanel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._HGMensaje)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._HGMensaje.Panel)).BeginInit();
			this._HGMensaje.Panel.SuspendLayout();
			this._HGMensaje.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
			this.kryptonPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel2)).BeginInit();
			this.kryptonPanel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel4)).BeginInit();
			this.kryptonPanel4.SuspendLayout();
			this.SuspendLayout();
			// 
			// _Paleta
			// 
			this._Paleta.GridStyles.GridCommon.StateCommon.BackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.GridBackgroundList;
			this._Paleta.GridStyles.GridCommon.StateCommon.DataCell.Content.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._Paleta.GridStyles.GridCommon.StateCommon.HeaderColumn.Content.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._Paleta.GridStyles.GridCustom1.StateCommon.BackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.GridBackgroundList;
			this._Paleta.GridStyles.GridCustom1.StateCommon.DataCell.Content.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._Paleta.GridStyles.GridCustom1.StateCommon.HeaderColumn.Back.Color1 = System.Drawing.Color.White;
			this._Paleta.GridStyles.GridCustom1.StateCommon.HeaderColumn.Back.Color2 = System.Drawing.Color.White;
			this._Paleta.GridStyles.GridCustom1.StateCommon.HeaderColumn.Back.ColorStyle = ComponentFactory.Krypton.Toolkit.PaletteColorStyle.Solid;
			this._Paleta.GridStyles.GridCustom1.StateCommon.HeaderColumn.Content.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._Paleta.GridStyles.GridCustom1.StateCommon.HeaderRow.Back.Color1 = System.Drawing.Color.White;
			this._Paleta.GridStyles.GridCustom1.StateCommon.HeaderRow.Back.Color2 = System.Drawing.Color.White;
			this._Paleta.GridStyles.GridCustom1.StateCommon.HeaderRow.Back.ColorStyle = ComponentFactory.Krypton.Toolkit.PaletteColorStyle.Solid;
			this._Paleta.GridStyles.GridCustom1.StateCommon.HeaderRow.Content.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._Paleta.GridStyles.GridCustom1.StateNormal.Background.Color1 = System.Drawing.Color.White;
			this._Paleta.GridStyles.GridCustom1.StateNormal.Background.Color2 = System.Drawing.Color.White;
			this._Paleta.GridStyles.GridCustom1.StateNormal.Background.ColorStyle = ComponentFactory.Krypton.Toolkit.PaletteColorStyle.Solid;
			this._Paleta.GridStyles.GridCustom1.StateNormal.DataCell.Back.Color1 = System.Drawing.Color.White;
			this._Paleta.GridStyles.GridCustom1.StateNormal.DataCell.Back.Color2 = System.Drawing.Color.White;
			this._Paleta.GridStyles.GridCustom1.StateNormal.DataCell.Back.ColorStyle = ComponentFactory.Krypton.Toolkit.PaletteColorStyle.Solid;
			this._Paleta.GridStyles.GridCustom1.StateNormal.DataCell.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.TopBottom;
			this._Paleta.GridStyles.GridCustom1.StateNormal.HeaderColumn.Back.Color1 = System.Drawing.Color.White;
			this._Paleta.GridStyles.GridCustom1.StateNormal.HeaderColumn.Back.Color2 = System.Drawing.Color.White;
			this._Paleta.GridStyles.GridCustom1.StateNormal.HeaderColumn.Back.ColorStyle = ComponentFactory.Krypton.Toolkit.PaletteColorStyle.Solid;
			this._Paleta.GridStyles.GridCustom1.StateNormal.HeaderColumn.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom;
			this._Paleta.GridStyles.GridCustom1.StateNormal.HeaderRow.Back.Color1 = System.Drawing.Color.White;
			this._Paleta.GridStyles.GridCustom1.StateNormal.HeaderRow.Back.Color2 = System.Drawing.Color.White;
			this._Paleta.GridStyles.GridCustom1.StateNormal.HeaderRow.Back.ColorStyle = ComponentFactory.Krypton.Toolkit.PaletteColorStyle.Solid;
			this._Paleta.GridStyles.GridCustom1.StatePressed.HeaderColumn.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom;
			this._Paleta.GridStyles.GridCustom1.StateSelected.DataCell.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.TopBottom;
			this._Paleta.GridStyles.GridCustom1.StateTracking.HeaderColumn.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom;
			this._Paleta.HeaderStyles.HeaderCustom1.StateCommon.Content.LongText.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this._Paleta.HeaderStyles.HeaderCustom1.StateCommon.Content.LongText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
			this._Paleta.HeaderStyles.HeaderCustom1.StateCommon.Content.LongText.TextV = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
			this._Paleta.HeaderStyles.HeaderCustom1.StateCommon.Content.ShortText.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._Paleta.HeaderStyles.HeaderCustom1.StateCommon.Content.ShortText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
			this._Paleta.HeaderStyles.HeaderCustom1.StateCommon.Content.ShortText.TextV = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
			this._Paleta.HeaderStyles.HeaderCustom2.StateCommon.Back.Color1 = System.Drawing.Color.Transparent;
			this._Paleta.HeaderStyles.HeaderCustom2.StateCommon.Back.ColorStyle = ComponentFactory.Krypton.Toolkit.PaletteColorStyle.Solid;
			this._Paleta.HeaderStyles.HeaderCustom2.StateCommon.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom;
			this._Paleta.HeaderStyles.HeaderCustom2.StateCommon.Content.LongText.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._Paleta.HeaderStyles.HeaderCustom2.StateCommon.Content.LongText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
			this._Paleta.HeaderStyles.HeaderCustom2.StateCommon.Content.ShortText.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			// 
			// kryptonPanel
			// 
			this.kryptonPanel.Controls.Add(this.kryptonPanel5);
			this.kryptonPanel.Controls.Add(this._HGNotificacion);
			this.kryptonPanel.Controls.Add(this._HGMensaje);
			resources.ApplyResources(this.kryptonPanel, "kryptonPanel");
			this.kryptonPanel.Name = "kryptonPanel";
			// 
			// kryptonPanel5
			// 
			this.kryptonPanel5.Controls.Add(this._BContinuar);
			this.kryptonPanel5.Controls.Add(this._BSalir);
			resources.ApplyResources(this.kryptonPanel5, "kryptonPanel5");
			this.kryptonPanel5.Name = "kryptonPanel5";
			this.kryptonPanel5.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelAlternate;
			// 
			// _BContinuar
			// 
			resources.ApplyResources(this._BContinuar, "_BContinuar");
			this._BContinuar.Name = "_BContinuar";
			this._BContinuar.Values.Text = resources.GetString("_BContinuar.Values.Text");
			this._BContinuar.Click += new System.EventHandler(this._BContinuar_Click);
			// 
			// _BSalir
			// 
			resources.ApplyResources(this._BSalir, "_BSalir");
			this._BSalir.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._BSalir.Name = "_BSalir";
			this._BSalir.Values.Text = resources.GetString("_BSalir.Values.Text");
			this._BSalir.Click += new System.EventHandler(this._BSalir_Click);
			// 
			// _HGNotificacion
			// 
			this._HGNotificacion.ButtonSpecs.AddRange(new ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup[] {
			this._BEnviarInforme});
			resources.ApplyResources(this._HGNotificacion, "_HGNotificacion");
			this._HGNotificacion.HeaderStylePrimary = ComponentFactory.Krypton.Toolkit.HeaderStyle.Custom1;
			this._HGNotificacion.HeaderVisibleSecondary = false;
			this._HGNotificacion.Name = "_HGNotificacion";
			// 
			// _HGNotificacion.Panel
			// 
			this._HGNotificacion.Panel.Controls.Add(this.kryptonPanel3);
			this._HGNotificacion.ValuesPrimary.Heading = resources.GetString("_HGNotificacion.ValuesPrimary.Heading");
			this._HGNotificacion.ValuesPrimary.Image = null;
			// 
			// _BEnviarInforme
			// 
			resources.ApplyResources(this._BEnviarInforme, "_BEnviarInforme");
			this._BEnviarInforme.UniqueName = "ACE2614D03A246F2ACE2614D03A246F2";
			this._BEnviarInforme.Click += new System.EventHandler(this._BEnviarInforme_Click);
			// 
			// kryptonPanel3
			// 
			this.kryptonPanel3.Controls.Add(this._EUsuario);
			resources.ApplyResources(this.kryptonPanel3, "kryptonPanel3");
			this.kryptonPanel3.Name = "kryptonPanel3";
			// 
			// _EUsuario
			// 
			this._EUsuario.AcceptsReturn = true;
			resources.ApplyResources(this._EUsuario, "_EUsuario");
			this._EUsuario.Name = "_EUsuario";
			// 
			// _HGMensaje
			// 
			resources.ApplyResources(this._HGMensaje, "_HGMensaje");
			this._HGMensaje.HeaderStylePrimary = ComponentFactory.Krypton.Toolkit.HeaderStyle.Custom1;
			this._HGMensaje.HeaderVisibleSecondary = false;
			this._HGMensaje.Name = "_HGMensaje";
			// 
			// _HGMensaje.Panel
			// 
			this._HGMensaje.Panel.Controls.Add(this.kryptonPanel1);
			this._HGMensaje.StateCommon.HeaderPrimary.Content.LongText.TextV = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Far;
			this._HGMensaje.StateCommon.HeaderPrimary.Content.Padding = new System.Windows.Forms.Padding(5);
			this._HGMensaje.ValuesPrimary.Heading = resources.GetString("_HGMensaje.ValuesPrimary.Heading");
			this._HGMensaje.ValuesPrimary.Image = null;
			// 
			// kryptonPanel1
			// 
			this.kryptonPanel1.Controls.Add(this._EMensaje);
			resources.ApplyResources(this.kryptonPanel1, "kryptonPanel1");
			this.kryptonPanel1.Name = "kryptonPanel1";
			// 
			// _EMensaje
			// 
			resources.ApplyResources(this._EMensaje, "_EMensaje");
			this._EMensaje.Name = "_EMensaje";
			this._EMensaje.ReadOnly = true;
			this._EMensaje.StateCommon.Back.Color1 = System.Drawing.Color.WhiteSmoke;
			// 
			// kryptonPanel2
			// 
			this.kryptonPanel2.Controls.Add(this.kryptonTextBox1);
			resources.ApplyResources(this.kryptonPanel2, "kryptonPanel2");
			this.kryptonPanel2.Name = "kryptonPanel2";
			// 
			// kryptonTextBox1
			// 
			resources.ApplyResources(this.kryptonTextBox1, "kryptonTextBox1");
			this.kryptonTextBox1.Name = "kryptonTextBox1";
			this.kryptonTextBox1.ReadOnly = true;
			// 
			// kryptonPanel4
			// 
			this.kryptonPanel4.Controls.Add(this.kryptonTextBox3);
			resources.ApplyResources(this.kryptonPanel4, "kryptonPanel4");
			this.kryptonPanel4.Name = "kryptonPanel4";
			// 
			// kryptonTextBox3
			// 
			resources.ApplyResources(this.kryptonTextBox3, "kryptonTextBox3");
			this.kryptonTextBox3.Name = "kryptonTextBox3";
			this.kryptonTextBox3.ReadOnly = true;
			// 
			// PGVentanaError
			// 
			this.AcceptButton = this._BContinuar;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this._BSalir;
			this.ControlBox = false;
			this.Controls.Add(this.kryptonPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "PGVentanaError";
			this.Load += new System.EventHandler(this.PGVentanaError_Load);
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).EndInit();
			this.kryptonPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel5)).EndInit();
			this.kryptonPanel5.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._HGNotificacion.Panel)).EndInit();
			this._HGNotificacion.Panel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._HGNotificacion)).EndInit();
			this._HGNotificacion.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel3)).EndInit();
			this.kryptonPanel3.ResumeLayout(false);
			this.kryptonPanel3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._HGMensaje.Panel)).EndInit();
			this._HGMensaje.Panel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._HGMensaje)).EndInit();
			this._HGMensaje.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
			this.kryptonPanel1.ResumeLayout(false);
			this.kryptonPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel2)).EndInit();
			this.kryptonPanel2.ResumeLayout(false);
			this.kryptonPanel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel4)).EndInit();
			this.kryptonPanel4.ResumeLayout(false);
			this.kryptonPanel4.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
