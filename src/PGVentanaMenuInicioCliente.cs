/*
 * Builds a start-menu window that lists, in a flow panel, one module menu control per module of
 * the current client session. Actualizar fills the panel and runs when the window is shown.
 * Activating an apartado inside any module control is passed on through this window's
 * ApartadoActivado event. As a PGIFormulario, it reports every toolbar button as inactive and
 * leaves each button handler empty.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BaseDatos.Tablas;
using ComponentFactory.Krypton.Toolkit;

namespace PelveBex
{
	public class PGVentanaMenuInicioCliente : PGVentanaCliente, PGIFormulario
	{
		/// <summary>
		/// Signature shared by this window's event and the forwarding handler for the module
		/// controls.
		/// </summary>
		public delegate void Delegate_ApartadoActivado(PGApartado apartado);

		public event Delegate_ApartadoActivado ApartadoActivado;

		private System.ComponentModel.IContainer components;
		private PGFlowLayoutPanel _FLModulos;
		private KryptonLabel _LRotulo;

		public string Titulo
		{
			get
			{
				return _LRotulo.Text;
			}
			set
			{
				_LRotulo.Text = value;
			}
		}

		public PGVentanaMenuInicioCliente()
		{
			InitializeComponent();

			Imagen = PelveBex.Properties.Resources.Inicio;

			TieneApartado = false;
		}

		public bool PermitirMultiplesInstancias
		{
			get
			{
				return false;
			}
		}
		public bool BotonNuevoActivo
		{
			get
			{
				return false;
			}
		}
		public bool BotonBuscarActivo
		{
			get
			{
				return false;
			}
		}
		public bool BotonGuardarActivo
		{
			get
			{
				return false;
			}
		}
		public bool BotonEliminarActivo
		{
			get
			{
				return false;
			}
		}
		public bool BotonActualizarActivo
		{
			get
			{
				return false;
			}
		}
		public bool BotonDeshacerActivo
		{
			get
			{
				return false;
			}
		}
		public bool BotonImprimirActivo
		{
			get
			{
				return false;
			}
		}

		public void OnBotonNuevo()
		{
		}

		public void OnBotonBuscar()
		{
		}

		public void OnBotonGuardar()
		{
		}

		public void OnBotonEliminar()
		{
		}

		public void OnBotonActualizar()
		{
		}

		public void OnBotonDeshacer()
		{
		}

		public void OnBotonImprimir()
		{
		}

		public void Actualizar()
		{
			// Layout is suspended so the panel is not re-laid out once for every module control
			// that gets added.
			_FLModulos.SuspendLayout();

			_FLModulos.Controls.Clear();

			// With no session the panel is left empty and layout is resumed before the early
			// return.
			if (ContenedorCliente.Sesion == null)
			{
				_FLModulos.ResumeLayout();
				return;
			}

			// Modules are sorted by their section's position times 1,000,000 plus their own
			// position, so section order comes first; for example, section 2 module 3 gives
			// 2,000,003, which sorts before section 3 module 0 at 3,000,000 while module positions
			// stay below 1,000,000.
			foreach (PGModulo m in ContenedorCliente.Sesion.ModulosConApartados.OrderBy(
				m => ContenedorCliente.Sesion.SeccionesConApartados.FirstOrDefault(s => s.ID == m.IDSeccion).Posicion * 1000000 + m.Posicion))
			{
				var controlModulo = new PGControlMenuModulo();
				controlModulo.Actualizar(ContenedorCliente.Sesion, m.ID);
				controlModulo.ApartadoActivado += new PGControlMenuModulo.Delegate_ApartadoActivado(controlModulo_ApartadoActivado);
				controlModulo.Margin = new Padding(5, 5, 5, 5);

				_FLModulos.Controls.Add(controlModulo);
			}

			_FLModulos.ResumeLayout();
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);

			GC.Collect();
		}

		/// <summary>
		/// Passes the apartado up only when something has subscribed to this window's event.
		/// </summary>
		void controlModulo_ApartadoActivado(PGApartado apartado)
		{
			if (ApartadoActivado != null)
			{
				ApartadoActivado(apartado);
			}
		}

		/// <summary>
		/// Filling the module list on Shown means it is read from the session each time the window
		/// first appears.
		/// </summary>
		private void PGVentanaMenuInicioCliente_Shown(object sender, EventArgs e)
		{
			Actualizar();

			Application.DoEvents();
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(PGVentanaMenuInicioCliente));
			this._FLModulos = new PGFlowLayoutPanel();
			this._LRotulo = new KryptonLabel();
			((ISupportInitialize)(this.PanelCategoria1)).BeginInit();
			((ISupportInitialize)(this.PanelCategoria2)).BeginInit();
			((ISupportInitialize)(this.PanelCategoria3)).BeginInit();
			((ISupportInitialize)(this.PanelCategoria4)).BeginInit();
			((ISupportInitialize)(this.PanelCategoria5)).BeginInit();
			((ISupportInitialize)(this.PanelCategoria6)).BeginInit();
			((ISupportInitialize)(this.PanelCategoria7)).BeginInit();
			((ISupportInitialize)(this.PanelCategoria8)).BeginInit();
			((ISupportInitialize)(this.PanelCategoria9)).BeginInit();
			((ISupportInitialize)(this.PanelCategoria10)).BeginInit();
			((ISupportInitialize)(this.PanelCategoria11)).BeginInit();
			((ISupportInitialize)(this.PanelCategoria12)).BeginInit();
			((ISupportInitialize)(this.PanelCategoria13)).BeginInit();
			((ISupportInitialize)(this.PanelCategoria14)).BeginInit();
			((ISupportInitialize)(this.PanelCategoria15)).BeginInit();
			((ISupportInitialize)(this.PanelCategoria16)).BeginInit();
			((ISupportInitialize)(this.PanelCategoria17)).BeginInit();
			((ISupportInitialize)(this.PanelCategoria18)).BeginInit();
			((ISupportInitialize)(this.PanelCategoria19)).BeginInit();
			((ISupportInitialize)(this.PanelCategoria20)).BeginInit();
			((ISupportInitialize)(this._PanelFondo)).BeginInit();
			this._PanelFondo.SuspendLayout();
			this.SuspendLayout();
			// 
			// _PanelFondo
			// 
			this._PanelFondo.Controls.Add(this._LRotulo);
			this._PanelFondo.Controls.Add(this._FLModulos);
			resources.ApplyResources(this._PanelFondo, "_PanelFondo");
			this._PanelFondo.StateCommon.Color1 = Color.White;
			this._PanelFondo.StateCommon.Color2 = Color.White;
			this._PanelFondo.StateCommon.ColorStyle = PaletteColorStyle.Switch25;
			this._PanelFondo.Controls.SetChildIndex(this._FLModulos, 0);
			this._PanelFondo.Controls.SetChildIndex(this._LRotulo, 0);
			// 
			// _FLModulos
			// 
			resources.ApplyResources(this._FLModulos, "_FLModulos");
			this._FLModulos.BackColor = Color.White;
			this._FLModulos.Name = "_FLModulos";
			// 
			// _LRotulo
			// 
			resources.ApplyResources(this._LRotulo, "_LRotulo");
			this._LRotulo.Name = "_LRotulo";
			this._LRotulo.StateCommon.Padding = new Padding(20);
			this._LRotulo.StateCommon.ShortText.Color1 = Color.LightSteelBlue;
			this._LRotulo.StateCommon.ShortText.Font = new Font("Segoe UI", 26.25F, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
			this._LRotulo.Values.Text = resources.GetString("_LRotulo.Values.Text");
			// 
			// PGVentanaMenuInicioCliente
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.HabilitarCategorias = false;
			this.MostrarCabecera = false;
			this.Name = "PGVentanaMenuInicioCliente";
			this.Titulo = "Inicio";
			this.Shown += new EventHandler(this.PGVentanaMenuInicioCliente_Shown);
			((ISupportInitialize)(this.PanelCategoria1)).EndInit();
			((ISupportInitialize)(this.PanelCategoria2)).EndInit();
			((ISupportInitialize)(this.PanelCategoria3)).EndInit();
			((ISupportInitialize)(this.PanelCategoria4)).EndInit();
			((ISupportInitialize)(this.PanelCategoria5)).EndInit();
			((ISupportInitialize)(this.PanelCategoria6)).EndInit();
			((ISupportInitialize)(this.PanelCategoria7)).EndInit();
			((ISupportInitialize)(this.PanelCategoria8)).EndInit();
			((ISupportInitialize)(this.PanelCategoria9)).EndInit();
			((ISupportInitialize)(this.PanelCategoria10)).EndInit();
			((ISupportInitialize)(this.PanelCategoria11)).EndInit();
			((ISupportInitialize)(this.PanelCategoria12)).EndInit();
			((ISupportInitialize)(this.PanelCategoria13)).EndInit();
			((ISupportInitialize)(this.PanelCategoria14)).EndInit();
			((ISupportInitialize)(this.PanelCategoria15)).EndInit();
			((ISupportInitialize)(this.PanelCategoria16)).EndInit();
			((ISupportInitialize)(this.PanelCategoria17)).EndInit();
			((ISupportInitialize)(this.PanelCategoria18)).EndInit();
			((ISupportInitialize)(this.PanelCategoria19)).EndInit();
			((ISupportInitialize)(this.PanelCategoria20)).EndInit();
			((ISupportInitialize)(this._PanelFondo)).EndInit();
			this._PanelFondo.ResumeLayout(false);
			this._PanelFondo.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
