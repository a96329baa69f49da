using System.Drawing;
using System.Windows.Forms;

namespace PelveBex
{
    partial class PGFContenedorCliente
    {
        #region Controles

        private System.ComponentModel.IContainer components = null;
        private TabControl _Tabs;
        private ToolStrip _BarraHerramientas;
        private ToolStripButton _BInicio;
        private ToolStripButton _BNuevo;
        private ToolStripButton _BBuscar;
        private ToolStripButton _BGuardar;
        private ToolStripButton _BEliminar;
        private ToolStripButton _BActualizar;
        private ToolStripButton _BDeshacer;
        private ToolStripButton _BImprimir;
        private ToolStripButton _BCerrarVentana;
        private ToolStripButton _BBloquearSesion;
        private ToolStripButton _RibbonBotonMigraciones;
        private StatusStrip _BarraEstado;
        private ToolStripStatusLabel _TSAccion;
        private PGControlProgreso _BarraProgreso;
        private ToolStripControlHost _TSBarraProgreso;
        private ToolStripStatusLabel _TSConexionServidor;
        private Timer _Timer_Timer_ComprobacionServidor;

        #endregion

        #region Diseñador

        /// <summary>
        /// Crea un botón de la barra de herramientas con texto e imagen de 24x24.
        /// </summary>
        private static ToolStripButton CrearBoton(string texto, Image imagen)
        {
            ToolStripButton boton = new ToolStripButton(texto, PGUtilidades.GenerarBitmapDeImagen(imagen, new Size(24, 24)));
            boton.TextImageRelation = TextImageRelation.ImageAboveText;
            boton.ImageScaling = ToolStripItemImageScaling.None;
            boton.Enabled = false;
            return boton;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._Tabs = new TabControl();
            this._BarraHerramientas = new ToolStrip();
            this._BInicio = CrearBoton("Inicio", Properties.Resources.Inicio);
            this._BNuevo = CrearBoton("Nuevo", Properties.Resources.Nuevo);
            this._BBuscar = CrearBoton("Buscar", Properties.Resources.Buscar);
            this._BGuardar = CrearBoton("Guardar", Properties.Resources.Aceptar);
            this._BEliminar = CrearBoton("Eliminar", Properties.Resources.Delete);
            this._BActualizar = CrearBoton("Actualizar", Properties.Resources.FlechaDerecha);
            this._BDeshacer = CrearBoton("Deshacer", Properties.Resources.FlechaIzquierda);
            this._BImprimir = CrearBoton("Imprimir", Properties.Resources.MI_Informe);
            this._BCerrarVentana = CrearBoton("Cerrar", Properties.Resources.Cancelar);
            this._BBloquearSesion = CrearBoton("Bloquear", Properties.Resources.BloquearSesion);
            this._RibbonBotonMigraciones = CrearBoton("Migraciones", Properties.Resources.MI_Intercambiar);
            this._BarraEstado = new StatusStrip();
            this._TSAccion = new ToolStripStatusLabel();
            this._BarraProgreso = new PGControlProgreso();
            this._TSBarraProgreso = new ToolStripControlHost(this._BarraProgreso);
            this._TSConexionServidor = new ToolStripStatusLabel();
            this._Timer_Timer_ComprobacionServidor = new Timer(this.components);
            this._BarraHerramientas.SuspendLayout();
            this._BarraEstado.SuspendLayout();
            this.SuspendLayout();
            // 
            // _Tabs
            // 
            this._Tabs.Dock = DockStyle.Fill;
            this._Tabs.Name = "_Tabs";
            this._Tabs.SelectedIndexChanged += (s, e) => ActualizarBarraHerramientas();
            // 
            // _BarraHerramientas
            // 
            this._BarraHerramientas.Name = "_BarraHerramientas";
            this._BarraHerramientas.Items.AddRange(new ToolStripItem[] {
                this._BInicio, new ToolStripSeparator(), this._BNuevo, this._BBuscar, this._BGuardar, this._BEliminar,
                this._BActualizar, this._BDeshacer, this._BImprimir, new ToolStripSeparator(), this._BCerrarVentana,
                this._BBloquearSesion, this._RibbonBotonMigraciones });
            this._BInicio.Enabled = true;
            this._BBloquearSesion.Enabled = true;
            this._RibbonBotonMigraciones.Enabled = true;
            this._RibbonBotonMigraciones.Visible = false;
            this._RibbonBotonMigraciones.Click += new System.EventHandler(this._RibbonBotonMigraciones_Click);
            this._BarraHerramientas.ItemClicked += new ToolStripItemClickedEventHandler(this._BarraHerramientas_ItemClicked);
            // 
            // _BarraEstado
            // 
            this._BarraEstado.Name = "_BarraEstado";
            this._BarraEstado.Items.AddRange(new ToolStripItem[] { this._TSAccion, this._TSBarraProgreso, this._TSConexionServidor });
            this._TSAccion.Spring = true;
            this._TSAccion.TextAlign = ContentAlignment.MiddleLeft;
            this._BarraProgreso.Size = new Size(150, 16);
            this._TSBarraProgreso.AutoSize = false;
            this._TSBarraProgreso.Size = new Size(150, 16);
            this._TSBarraProgreso.Visible = false;
            this._TSConexionServidor.MouseDown += new MouseEventHandler(this._TSConexionServidor_MouseDown);
            // 
            // _Timer_Timer_ComprobacionServidor
            // 
            this._Timer_Timer_ComprobacionServidor.Interval = 10000;
            this._Timer_Timer_ComprobacionServidor.Tick += new System.EventHandler(this._Timer_ComprobacionServidor_Tick);
            // 
            // PGFContenedorCliente
            // 
            this.ClientSize = new Size(1024, 700);
            this.Controls.Add(this._Tabs);
            this.Controls.Add(this._BarraHerramientas);
            this.Controls.Add(this._BarraEstado);
            this.Name = "PGFContenedorCliente";
            this.Text = "PelveBex";
            this.WindowState = FormWindowState.Maximized;
            this._BarraHerramientas.ResumeLayout(false);
            this._BarraHerramientas.PerformLayout();
            this._BarraEstado.ResumeLayout(false);
            this._BarraEstado.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
