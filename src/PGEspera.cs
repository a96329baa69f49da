/*
 * A waiting window that shows a message, a progress control and an optional button on top of an
 * owner form. Mostrar disables the owner before a non-blocking Show, so the window acts like a
 * modal one while the caller keeps running. Ocultar and the button's click handler both re-enable
 * the owner and close the window. The click handler then raises BotonPulsado so the caller can
 * react. The designer code starts the progress control in animation mode with a range of 0 to 100.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;


using ComponentFactory.Krypton.Toolkit;

namespace PelveBex
{
    /// <summary>
    /// Descripción breve de PGEspera.
    /// </summary>
    public class PGEspera : KryptonForm
    {
        public delegate void Delgate_BotonPulsado(object sender);

        /// <summary>
        /// Raised only after the owner is re-enabled and the window is closed, so handlers run with
        /// the window already gone.
        /// </summary>
        public event Delgate_BotonPulsado BotonPulsado;

        /// <summary>
        /// May be null, so every step that toggles the owner's Enabled checks it first.
        /// </summary>
        private Form _VentanaPadre = null;
        private KryptonPanel _Panel;
        private PGControlProgreso _Progreso;
        private KryptonButton _BCancelar;
        private System.ComponentModel.IContainer components;
        private KryptonLabel _LTexto;

        public string Texto
        {
            get
            {
                return _LTexto.Text;
            }

            set
            {
                _LTexto.Text = value;
            }
        }

        public string Titulo
        {
            get
            {
                return Text;
            }

            set
            {
                Text = value;
            }

        }

        public string TextoBoton
        {
            get
            {
                return _BCancelar.Text;
            }

            set
            {
                _BCancelar.Text = value;
            }
        }

        public bool MostrarBoton
        {
            get
            {
                return _BCancelar.Visible;
            }

            set
            {
                _BCancelar.Visible = value;
            }
        }

        /// <summary>
        /// Read-only, but callers can still change the mode and values of the returned control
        /// directly.
        /// </summary>
        public PGControlProgreso Progreso
        {
            get
            {
                return _Progreso;
            }
                
        }

        public PGEspera(System.Windows.Forms.Form ventanaPadre) : base()
        {         
            this._VentanaPadre = ventanaPadre;

            // Owner is set before InitializeComponent, which keeps this window above its parent.
            this.Owner = _VentanaPadre;

            //
            // Requerido para admitir el Diseñador de Windows Forms
            //
            InitializeComponent();
        }

        public void Mostrar()
        {
            if (_VentanaPadre != null)
            {
                _VentanaPadre.Enabled = false;
            }

            base.Show();
        }

        public void Ocultar()
        {
            if (_VentanaPadre != null)
            {
                // Mirrors Mostrar; without it the parent would stay disabled after the window
                // closes.
                _VentanaPadre.Enabled = true;
            }
            base.Close();
        }
        
        public void ThreadEjecucion(object param)
        {
        }

        private void _BCancelar_Click(object sender, System.EventArgs e)
        {
            if (_VentanaPadre != null)
            {
                _VentanaPadre.Enabled = true;
            }

            Close();

            // With no subscribers the delegate is null, and invoking it would throw
            // NullReferenceException.
            if (BotonPulsado != null)
            {
                BotonPulsado(this);
            }
        }
        
        /// <summary>
        /// Limpiar los recursos que se estén utilizando.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Child components are released only on an explicit Dispose call, not when disposing
            // is false.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Código generado por el Diseñador de Windows Forms
        /// <summary>
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PGEspera));
            this._Panel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this._LTexto = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this._BCancelar = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this._Progreso = new PelveBex.PGControlProgreso();
            ((System.ComponentModel.ISupportInitialize)(this._Panel)).BeginInit();
            this._Panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _Panel
            // 
            this._Panel.Controls.Add(this._LTexto);
            this._Panel.Controls.Add(this._BCancelar);
            this._Panel.Controls.Add(this._Progreso);
            resources.ApplyResources(this._Panel, "_Panel");
            this._Panel.Name = "_Panel";
            this._Panel.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.GroupBorder;
            // 
            // _LTexto
            // 
            resources.ApplyResources(this._LTexto, "_LTexto");
            this._LTexto.Name = "_LTexto";
            this._LTexto.StateCommon.ShortText.MultiLine = ComponentFactory.Krypton.Toolkit.InheritBool.True;
            this._LTexto.StateCommon.ShortText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
            this._LTexto.StateCommon.ShortText.TextV = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
            this._LTexto.Values.Text = resources.GetString("_LTexto.Values.Text");
            // 
            // _BCancelar
            // 
            resources.ApplyResources(this._BCancelar, "_BCancelar");
            this._BCancelar.Name = "_BCancelar";
            this._BCancelar.Values.Text = resources.GetString("_BCancelar.Values.Text");
            this._BCancelar.Click += new System.EventHandler(this._BCancelar_Click);
            // 
            // _Progreso
            // 
            this._Progreso.AnchoBarraAnimacion = 100;
            resources.ApplyResources(this._Progreso, "_Progreso");
            this._Progreso.BackColor = System.Drawing.Color.Transparent;
            this._Progreso.Modo = PelveBex.PGControlProgreso.ModoProgreso.Animacion;
            this._Progreso.Name = "_Progreso";
            this._Progreso.ValorActual = 0;
            this._Progreso.ValorMaximo = 100;
            this._Progreso.ValorMinimo = 0;
            // 
            // PGEspera
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this._Panel);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "PGEspera";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this._Panel)).EndInit();
            this._Panel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
