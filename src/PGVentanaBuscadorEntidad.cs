/*
 * Shows search results for one entity type and drives the client toolbar through the explicit
 * PGIFormulario members. New opens an empty entity window. Delete works through the current
 * selection one id at a time, writes audit rows and closes each id's open window. It then drops
 * the deleted ids from the results. Refresh and undo both rerun the search, and print may first
 * switch to the report display mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PelveBex.Clases.Areas.PGBuscador;
using PelveBex.Dialogos;
using PelveBex.Properties;

namespace PelveBex
{
	/// <summary>
	/// Ventana del buscador que busca entidades.
	/// </summary>
	internal class PGVentanaBuscadorEntidad : PGVentanaBuscador, PGIFormulario
	{
		/// <summary>
		/// Instantiated with Activator.CreateInstance and cast to PGEntidad when deleting, so it
		/// must be a PGEntidad subtype with a parameterless constructor.
		/// </summary>
		Type _ClaseEntidad;
		/// <summary>
		/// Tipo de las entidades que se muestran en la ventana.
		/// </summary>
		public Type ClaseEntidad
		{
			get { return _ClaseEntidad; }
			set { _ClaseEntidad = value; }
		}

		/// <summary>
		/// Crea la ventana.
		/// </summary>
		/// <param name="config">Configuración del buscador.</param>
		/// <param name="claseEntidad">Tipo de las entidades que se van a mostrar en el resultado.</param>
		public PGVentanaBuscadorEntidad(PGConfigBuscador config, Type claseEntidad)
			: base(config)
		{
			_ClaseEntidad = claseEntidad;
		}

		bool PGIFormulario.PermitirMultiplesInstancias
		{
			get { return false; }
		}
		bool PGIFormulario.BotonNuevoActivo
		{
			get { return true; }
		}
		bool PGIFormulario.BotonBuscarActivo
		{
			get { return false; }
		}
		bool PGIFormulario.BotonGuardarActivo
		{
			get { return false; }
		}
		bool PGIFormulario.BotonEliminarActivo
		{
			// Delete is enabled only while at least one result is selected.
			get { return Seleccion.Count > 0; }
		}
		bool PGIFormulario.BotonActualizarActivo
		{
			get { return true; }
		}
		bool PGIFormulario.BotonDeshacerActivo
		{
			get { return false; }
		}
		bool PGIFormulario.BotonImprimirActivo
		{
			get { return true; }
		}

		void PGIFormulario.OnBotonNuevo()
		{
			// A null id opens the entity window for a new, unsaved element.
			ContenedorCliente.AbrirVentanaEntidad(_ClaseEntidad, null);
		}
		void PGIFormulario.OnBotonBuscar()
		{
		}
		void PGIFormulario.OnBotonGuardar()
		{
		}
		void PGIFormulario.OnBotonEliminar()
		{
			// The selection is refreshed before counting, so the zero, one or many prompt matches
			// what is actually selected.
			ActualizarSeleccion();
			if (Seleccion.Count == 0)
			{
				PGMessageBox.Informar(Resources.PGVentana_EliminarSinElementosSeleccionados);
				return;
			}
			else if (Seleccion.Count == 1)
			{
				if (!PGMessageBox.Preguntar(Resources.PGVentana_PreguntaEliminarElemento))
					return;
			}
			else
			{
				if (!PGMessageBox.Preguntar(Resources.PGVentana_PreguntaEliminarElementos))
					return;
			}

			// One instance is reused for every selected id, and Cargar reloads it at the top of
			// each iteration.
			PGEntidad entidad = (PGEntidad)Activator.CreateInstance(_ClaseEntidad);
			List<int> eliminadas = new List<int>();
			for (int i = 0; i < Seleccion.Count; i++)
			{
				try
				{
					var id = Seleccion[i];
					entidad.Cargar(id);

					bool ok = entidad.Eliminar(ContenedorCliente);
					// An audit row is written only when deletion succeeded, auditing is on and the
					// window's section is auditable; a window without a section uses section 0.
					// Action code 3 matches the one PGVentanaEntidad.Eliminar writes.
					if (ok && ContenedorCliente.ConfiguracionNucleo.ActivarAuditoria)
					{
						int apartado = PGFContenedorCliente._VentanaPrincipal.ApartadoDeVentana(this)?.ID ?? 0;
						if (ContenedorCliente.Sesion._ApartadosAuditables.Contains(apartado))
						{
							using (BD.BDDataContext bd = new BD.BDDataContext())
							{
								BD.PGT_AccionAuditoriaEntidad accion = new BD.PGT_AccionAuditoriaEntidad()
								{
									IDApartado = apartado,
									IDEntidad = id,
									IDTipoAccionEntidad = 3,
									IDUsuario = ContenedorCliente.Sesion.IDUsuario,
									Fecha = DateTime.Now,
									Entidad = entidad.NombreElemento
								};
								bd.PGT_AccionAuditoriaEntidads.InsertOnSubmit(accion);
								bd.SubmitChanges();
							}
						}
					}
					// The id's window is closed even when Eliminar returned false, but only
					// successful ids are recorded.
					ContenedorCliente.CerrarVentanaEntidad(_ClaseEntidad, id);
					if (ok)
						eliminadas.Add(id);
				}
				catch (PGExcepcion_EliminarElemento ex)
				{
					PGMessageBox.ErrorFormulario(Resources.PGVentana_ErrorEliminar + "\n" + ex.Message, entidad.ToString());
					// Continuing is asked only if items remain: with 3 selected, a failure at i =
					// 1 asks, at i = 2 it does not.
					if (i < Seleccion.Count - 1)
					{
						if (!PGMessageBox.Preguntar(Resources.PGVentana_PreguntaContinuarEliminacion))
						{
							break;
						}
					}
				}
			}
			// Runs after a break too, so ids deleted before stopping still leave the results.
			EliminarResultados(eliminadas);
		}
		void PGIFormulario.OnBotonActualizar()
		{
			Buscar();
		}
		void PGIFormulario.OnBotonImprimir()
		{
			ContenedorCliente.FinalizarProgresoAccion();

			if (!ModoVisualizacionActual.PermiteImprimir)
			{
				// Falls back to the report mode for printing; if no such mode is configured nothing
				// is printed.
				var modoReport = Configuracion.ModosVisualizacion.FirstOrDefault(m => m.GetType() == typeof(PGModoVisualizacionBuscador_Report));
				if (modoReport == null)
					return;
				// The switch to report mode stays in effect after printing.
				ModoVisualizacionActual = modoReport;
			}
			ModoVisualizacionActual.Imprimir();
		}
		void PGIFormulario.OnBotonDeshacer()
		{
			Buscar();
		}

		/// <summary>
		/// Evento que abre los resultados seleccionados.
		/// </summary>
		/// <param name="seleccion">Resultados a abrir.</param>
		public override void OnAbrirElementos(List<int> seleccion)
		{
			base.OnAbrirElementos(seleccion);
			// Opens a separate entity window for each id in the selection.
			foreach (var item in seleccion)
			{
				ContenedorCliente.AbrirVentanaEntidad(ClaseEntidad, item);
			}
		}
	}
}
