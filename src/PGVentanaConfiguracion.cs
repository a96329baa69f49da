using System;
using System.Windows.Forms;
using System.ComponentModel;
using PelveBex.Utilidades;
using PelveBex.Dialogos;
using PelveBex.Properties;

namespace PelveBex
{
    /// <summary>
    /// Ventana para mostrar y modificar la configuración del módulo.
    /// </summary>
    public class PGVentanaConfiguracion : PGVentanaCliente, PGIFormulario
    {
        /// <summary>
        /// Indica si pueden abrirse varias instancias a la vez de este formulario. Vale falso.
        /// </summary>
        public bool PermitirMultiplesInstancias
        {
            get { return false; }
        }
        /// <summary>
        /// Si es false, inhabilita el botón nuevo. Por defecto vale falso.
        /// </summary>
        public bool BotonNuevoActivo
        {
            get { return false; }
        }
        /// <summary>
        /// Si es false, inhabilita el botón buscar. Por defecto vale falso.
        /// </summary>
        public bool BotonBuscarActivo
        {
            get { return false; }
        }
        /// <summary>
        /// Si es false, inhabilita el botón guardar. Por defecto vale true.
        /// </summary>
        public bool BotonGuardarActivo
        {
            get { return true; }
        }
        /// <summary>
        /// Si es false, inhabilita el botón eliminar. Por defecto vale false.
        /// </summary>
        public bool BotonEliminarActivo
        {
            get { return false; }
        }
        /// <summary>
        /// Si es false, inhabilita el botón actualizar. Por defecto vale true.
        /// </summary>
        public bool BotonActualizarActivo
        {
            get { return true; }
        }
        /// <summary>
        /// Si es false, inhabilita el botón imprimir. Por defecto vale false.
        /// </summary>
        public bool BotonImprimirActivo
        {
            get { return false; }
        }
        /// <summary>
        /// Si es false, inhabilita el botón deshacer. Por defecto vale true.
        /// </summary>
        public bool BotonDeshacerActivo
        {
            get { return true; }
        }

        /// <summary>
        /// Evento del botón nuevo.
        /// </summary>
        public void OnBotonNuevo()
        {
        }
        /// <summary>
        /// Evento del botón buscar.
        /// </summary>
        public void OnBotonBuscar()
        {
        }
        /// <summary>
        /// Evento del botón guardar. Llama al método Guardar.
        /// </summary>
        public void OnBotonGuardar()
        {
            Guardar();
            ContenedorCliente.ActualizarBarraHerramientas();
        }
        /// <summary>
        /// Evento del botón eliminar.
        /// </summary>
        public void OnBotonEliminar()
        {
        }
        /// <summary>
        /// Evento del botón actulizar. Vuelve a cargar la configuración.
        /// </summary>
        public void OnBotonActualizar()
        {
            if (HayDatosModificados())
            {
                if (!PGMessageBox.Preguntar(PelveBex.Properties.Resources.PGVentana_PreguntaCambiosNoGuardados))
                    return;
            }

            // The optional hook runs before reloading so the form can reset state after the user
            // discards changes.
            if (this is PGIFormularioConfiguracion)
            {
                ((PGIFormularioConfiguracion)this).CargarTrasDescartarCambiosOActualizar();
            }
            Cargar();

            ContenedorCliente.ActualizarBarraHerramientas();
        }
        /// <summary>
        /// Evento del botón imprimir.
        /// </summary>
        public void OnBotonImprimir()
        {
        }
        /// <summary>
        /// Evento del botón deshacer. Llama a OnBotonActualizar.
        /// </summary>
        public void OnBotonDeshacer()
        {
            OnBotonActualizar();
        }

        /// <summary>
        /// Carga los valores de la configuración en el formulario.
        /// </summary>
        public virtual void Cargar()
        {
            if (this is PGIFormularioConfiguracion)
            {
                ((PGIFormularioConfiguracion)this).Cargar();
                // Controls are refreshed only once the handle exists; before that, OnLoad calls
                // Cargar again.
                if (Created)
                    ((PGIFormularioConfiguracion)this).EscribirDatosEnControles();
            }
        }

        /// <summary>
        /// Guarda los valores de la configuración modificados en la base datos.
        /// </summary>
        /// <returns></returns>
        public virtual bool Guardar()
        {
            if (!ValidarVentana())
                return false;

            PGIFormularioConfiguracion FC = this as PGIFormularioConfiguracion;
            // A window that does not implement PGIFormularioConfiguracion has nothing to save and
            // counts as saved successfully.
            if (FC == null)
                return true;

            FC.LeerDatosDeControles();
            try
            {
                FC.Validar();

            }
            catch (Excepcion_ListaErrores ex)
            {
                MostrarErrorGeneral(ex.Lista);
                return false;
            }
            catch (Exception ex)
            {
                MostrarErrorGeneral(ex.Message);
                return false;
            }

            FC.Guardar();
            // Reloading after saving shows the stored values and resets the change tracking.
            Cargar();
            return true;
        }

        /// <summary>
        /// Valida la ventana (validate, validatechildren, validacion de controles).
        /// </summary>
        /// <returns></returns>
        public bool ValidarVentana()
        {
            OcultarErrores();
            bool ok = Validate();

            if (!ValidateChildren())
                ok = false;

            PGIFormularioConfiguracion FC = this as PGIFormularioConfiguracion;
            if (FC != null && !FC.ValidarControles())
                ok = false;

            ActualizarMensajesError();

            return ok;
        }

        /// <summary>
        /// Indica si hay datos modificados.
        /// </summary>
        /// <returns></returns>
        public virtual bool HayDatosModificados()
        {
            if (SoloLectura)
                return false;

            // Invalid input counts as modified so closing prompts instead of discarding it.
            if (!ValidarVentana())
                return true;

            PGIFormularioConfiguracion FC = this as PGIFormularioConfiguracion;
            if (FC == null)
                return false;

            FC.LeerDatosDeControles();
            return FC.HayDatosModificados();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            if (ForzarCierre)
                return;

            try
            {
                // Same close flow as the entity window: Cancel keeps it open, a failed save keeps
                // it open, and an exception closes it without prompting and rethrows.
                if (_PreguntarPorDatosModificados && HayDatosModificados())
                {
                    PGMessageBox.Resultado res = PGMessageBox.PreguntarConCancelar(Resources.PGVentana_PreguntaGuardarCambios);
                    if (res == PGMessageBox.Resultado.Cancelar)
                    {
                        e.Cancel = true;
                        return;
                    }

                    if (res == PGMessageBox.Resultado.Si)
                    {
                        if (!Guardar())
                        {
                            PGMessageBox.ErrorFormulario(Resources.PGVentana_ErrorAlGuardar);
                            e.Cancel = true;
                        }
                    }
                }
            }
            catch
            {
                _PreguntarPorDatosModificados = false;
                Close();
                Application.DoEvents();
                throw;
            }
        }

        bool _PreguntarPorDatosModificados = true;

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Configuration is loaded on every form load, so settings are always read fresh when
            // the window opens.
            Cargar();
        }
    }
}
