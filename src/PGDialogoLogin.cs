/*
 * Shows a modal sign-in dialog that either starts a session or unlocks a locked one. The Modo
 * property switches its title, headings, button text and picture. After a manual sign-in the
 * caller reads Login, Password and DialogResult. When one of the IdentificacionesUsuario sources
 * reports a user on its own, the caller reads IDUsuario instead. Those sources are subscribed when
 * the form is shown and unsubscribed when it closes, so the list should be filled before showing
 * and kept unchanged until closing.
 */
using ComponentFactory.Krypton.Toolkit;
using ComponentFactory.Krypton.Navigator;
using ComponentFactory.Krypton.Ribbon;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;

namespace PelveBex
{
    public class PGDialogoLogin : KryptonForm
    {
        public enum TipoModo { Inicio_Sesion, Sesion_Bloqueda }

        #region Campos Protegidos

        /// <summary>
        /// Backing value for Modo; the Load handler also reads it to decide where the form is
        /// placed.
        /// </summary>
        private TipoModo _Modo;

        #endregion

        #region Controles

        private System.ComponentModel.IContainer components = null;
        private KryptonHeaderGroup _GPPrincipal;
        private KryptonTextBox _ELogin;
        private KryptonTextBox _EPassword;
        private KryptonPanel kryptonPanel1;
        private KryptonButton _BIniciarSesion;
        private ButtonSpecHeaderGroup _BCerrarAplicacion;
        private KryptonLabel _LError;
        private PictureBox pictureBox1;
        private KryptonLabel kryptonLabel1;
        private KryptonLabel kryptonLabel2;

        #endregion

        #region Propiedades

        /// <summary>
        /// Setting the mode rewrites the visible texts and the image. In Sesion_Bloqueda the title
        /// embeds the current login text, so Login must be assigned before Modo, and the login box
        /// is disabled so only the password can be typed.
        /// </summary>
        public TipoModo Modo
        {
            get { return _Modo; }
            set
            {
                this._Modo = value;
                if (_Modo == TipoModo.Sesion_Bloqueda)
                {
                    this.Text = PelveBex.Properties.Resources.PGDialogoLogin_SesionBloquedaPor + " '" + _ELogin.Text + "'";
                    _ELogin.Enabled = false;
                    _BIniciarSesion.Text = PelveBex.Properties.Resources.PGDialogoLogin_ContinuarSesion;
                    _GPPrincipal.ValuesPrimary.Heading = PelveBex.Properties.Resources.PGDialogoLogin_SesionBloqueada;
                    _GPPrincipal.ValuesSecondary.Heading = PelveBex.Properties.Resources.PGDialogoLogin_IntroducirContraseñaContinuar;
                    pictureBox1.BackgroundImage = PelveBex.Properties.Resources.BloquearSesion;
                }
                else
                {
                    this.Text = PelveBex.Properties.Resources.PGDialogoLogin_InicioSesion;
                    _ELogin.Enabled = true;
                    _BIniciarSesion.Text = PelveBex.Properties.Resources.PGDialogoLogin_IniciarSesion;
                    _GPPrincipal.ValuesPrimary.Heading = PelveBex.Properties.Resources.PGDialogoLogin_InicioSesion;
                    _GPPrincipal.ValuesSecondary.Heading = PelveBex.Properties.Resources.PGDialogoLogin_IntroducirUsuario;
                    pictureBox1.BackgroundImage = PelveBex.Properties.Resources.Login;
                }
            }
        }

        /// <summary>
        /// Reset to false on each sign-in click and set to true only just before the process exits.
        /// </summary>
        public Boolean QuiereSalir { get; set; }

        public String Login
        {
            get { return _ELogin.Text; }
            set { _ELogin.Text = value; }
        }

        public String Password
        {
            get { return _EPassword.Text; }
            set { _EPassword.Text = value; }
        }

        public String TextoError
        {
            get { return _LError.Text; }
            set { _LError.Text = value; }
        }

        /// <summary>
        /// Assigned here only by iu_OnIdentificarUsuario; a manual sign-in leaves it as the caller
        /// set it.
        /// </summary>
        public int? IDUsuario { get; set; }
        private List<PGModulo.AutoIdentificacionUsuario> _IdentificacionesUsuario = new List<PGModulo.AutoIdentificacionUsuario>();
        public List<PGModulo.AutoIdentificacionUsuario> IdentificacionesUsuario
        {
            get { return _IdentificacionesUsuario; }
            set { _IdentificacionesUsuario = value; }
        }
        #endregion

        #region Constructor

        public PGDialogoLogin()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because the Modo setter writes to the controls
            // created there.
            Modo = TipoModo.Inicio_Sesion;
            TextoError = "";
            this.Icon = PelveBex.PGUtilidades.IconoDeBitmap(PelveBex.PGUtilidades.GenerarBitmapDeImagen(PelveBex.Properties.Resources.Login, new Size(16, 16)));
        }

        #endregion

        #region Eventos
        private void _BCerrarAplicacion_Click(object sender, EventArgs e)
        {
            QuiereSalir = true;
            // Environment.Exit ends the whole process with code 0, so no code after the caller's
            // ShowDialog runs on this path.
            Environment.Exit(0);
        }

        private void _BIniciarSesion_Click(object sender, EventArgs e)
        {
            TextoError = "";
            QuiereSalir = false;
            // Only exactly empty fields are rejected; whitespace passes. Otherwise the dialog
            // closes with OK and the caller checks the credentials.
            if (Login == "" || Password == "")
                TextoError = PelveBex.Properties.Resources.PGDialogoLogin_UsuarioVacio;
            else              
                this.DialogResult = DialogResult.OK;
        }

        private void PGDialogoLogin_Shown(object sender, EventArgs e)
        {
            // Each non-null source gets the handler; null entries are skipped here and in
            // FormClosed alike, so adds and removals stay paired.
            foreach (PGModulo.AutoIdentificacionUsuario iu in this.IdentificacionesUsuario)
                if (iu != null)
                    iu.OnIdentificarUsuario += new PGModulo.AutoIdentificacionUsuario.Delegate_OnIdentificarUsuario(iu_OnIdentificarUsuario);
        }
        void iu_OnIdentificarUsuario(int idUsuario)
        {
            // Sources may raise the event on another thread. BeginInvoke queues this same method
            // on the UI thread without blocking the raiser, and the early return keeps the form
            // from being touched off that thread.
            if (InvokeRequired) { BeginInvoke(new Action<int>(iu_OnIdentificarUsuario), idUsuario); return; }
            this.IDUsuario = idUsuario;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void PGDialogoLogin_FormClosed(object sender, FormClosedEventArgs e)
        {
            // A new delegate with the same target and method equals the one added in Shown, so
            // this removes it. Entries put into the list after Shown were never subscribed, and
            // removing from them has no effect.
            foreach (PGModulo.AutoIdentificacionUsuario iu in this.IdentificacionesUsuario)
                if (iu != null)
                    iu.OnIdentificarUsuario -= new PGModulo.AutoIdentificacionUsuario.Delegate_OnIdentificarUsuario(iu_OnIdentificarUsuario);
        }

        private void PGDialogoLogin_Load(object sender, EventArgs e)
        {
            // A locked-session dialog is pinned to the top edge of the screen; in the other mode
            // the form keeps its configured position.
            if (this.Modo == TipoModo.Sesion_Bloqueda)
                this.Top = 0;
        }

        #endregion

        #region Diseñador

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout in which most sizes and texts come from the form's resource file.
        /// AcceptButton makes Enter trigger the sign-in button.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PGDialogoLogin));
            this._GPPrincipal = new KryptonHeaderGroup();
            this._BCerrarAplicacion = new ButtonSpecHeaderGroup();
            this.kryptonPanel1 = new KryptonPanel();
            this._LError = new KryptonLabel();
            this.pictureBox1 = new PictureBox();
            this._BIniciarSesion = new KryptonButton();
            this._EPassword = new KryptonTextBox();
            this._ELogin = new KryptonTextBox();
            this.kryptonLabel1 = new KryptonLabel();
            this.kryptonLabel2 = new KryptonLabel();
            ((ISupportInitialize)(this._GPPrincipal)).BeginInit();
            ((ISupportInitialize)(this._GPPrincipal.Panel)).BeginInit();
            this._GPPrincipal.Panel.SuspendLayout();
            this._GPPrincipal.SuspendLayout();
            ((ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // _GPPrincipal
            // 
            this._GPPrincipal.ButtonSpecs.AddRange(new ButtonSpecHeaderGroup[] { this._BCerrarAplicacion });
            resources.ApplyResources(this._GPPrincipal, "_GPPrincipal");
            this._GPPrincipal.Name = "_GPPrincipal";
            this._GPPrincipal.Panel.Controls.Add(this.kryptonPanel1);
            this._GPPrincipal.ValuesPrimary.Heading = resources.GetString("_GPPrincipal.ValuesPrimary.Heading");
            this._GPPrincipal.ValuesPrimary.Image = null;
            this._GPPrincipal.ValuesSecondary.Heading = resources.GetString("_GPPrincipal.ValuesSecondary.Heading");
            // 
            // _BCerrarAplicacion
            // 
            resources.ApplyResources(this._BCerrarAplicacion, "_BCerrarAplicacion");
            this._BCerrarAplicacion.UniqueName = "81615FB7D014494881615FB7D0144948";
            this._BCerrarAplicacion.Click += new EventHandler(this._BCerrarAplicacion_Click);
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.kryptonLabel2);
            this.kryptonPanel1.Controls.Add(this.kryptonLabel1);
            this.kryptonPanel1.Controls.Add(this._LError);
            this.kryptonPanel1.Controls.Add(this.pictureBox1);
            this.kryptonPanel1.Controls.Add(this._BIniciarSesion);
            this.kryptonPanel1.Controls.Add(this._EPassword);
            this.kryptonPanel1.Controls.Add(this._ELogin);
            resources.ApplyResources(this.kryptonPanel1, "kryptonPanel1");
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.PanelBackStyle = (PaletteBackStyle)36;
            // 
            // _LError
            // 
            resources.ApplyResources(this._LError, "_LError");
            this._LError.Name = "_LError";
            this._LError.StateCommon.ShortText.Color1 = Color.FromArgb(192, 0, 0);
            this._LError.StateCommon.ShortText.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this._LError.StateCommon.ShortText.MultiLineH = PaletteRelativeAlign.Far;
            this._LError.StateCommon.ShortText.TextH = PaletteRelativeAlign.Center;
            this._LError.Values.Text = resources.GetString("_LError.Values.Text");
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = Color.Transparent;
            this.pictureBox1.BackgroundImage = PelveBex.Properties.Resources.Login;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // _BIniciarSesion
            // 
            resources.ApplyResources(this._BIniciarSesion, "_BIniciarSesion");
            this._BIniciarSesion.Name = "_BIniciarSesion";
            this._BIniciarSesion.Values.Text = resources.GetString("_BIniciarSesion.Values.Text");
            this._BIniciarSesion.Click += new EventHandler(this._BIniciarSesion_Click);
            // 
            // _EPassword
            // 
            resources.ApplyResources(this._EPassword, "_EPassword");
            this._EPassword.Name = "_EPassword";
            this._EPassword.UseSystemPasswordChar = true;
            // 
            // _ELogin
            // 
            resources.ApplyResources(this._ELogin, "_ELogin");
            this._ELogin.Name = "_ELogin";
            // 
            // kryptonLabel1
            // 
            resources.ApplyResources(this.kryptonLabel1, "kryptonLabel1");
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.StateCommon.ShortText.MultiLineH = PaletteRelativeAlign.Far;
            this.kryptonLabel1.StateCommon.ShortText.TextH = PaletteRelativeAlign.Far;
            this.kryptonLabel1.Values.Text = resources.GetString("kryptonLabel1.Values.Text");
            // 
            // kryptonLabel2
            // 
            resources.ApplyResources(this.kryptonLabel2, "kryptonLabel2");
            this.kryptonLabel2.Name = "kryptonLabel2";
            this.kryptonLabel2.StateCommon.ShortText.MultiLineH = PaletteRelativeAlign.Far;
            this.kryptonLabel2.StateCommon.ShortText.TextH = PaletteRelativeAlign.Far;
            this.kryptonLabel2.Values.Text = resources.GetString("kryptonLabel2.Values.Text");
            // 
            // PGDialogoLogin
            // 
            this.AcceptButton = this._BIniciarSesion;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this._GPPrincipal);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "PGDialogoLogin";
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.PGDialogoLogin_Load);
            this.Shown += new EventHandler(this.PGDialogoLogin_Shown);
            this.FormClosed += new FormClosedEventHandler(this.PGDialogoLogin_FormClosed);
            ((ISupportInitialize)(this._GPPrincipal.Panel)).EndInit();
            this._GPPrincipal.Panel.ResumeLayout(false);
            ((ISupportInitialize)(this._GPPrincipal)).EndInit();
            this._GPPrincipal.ResumeLayout(false);
            ((ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonPanel1.PerformLayout();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
