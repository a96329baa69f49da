using System;
using System.Linq;
using System.Windows.Forms;
using PelveBex.Dialogos;
using System.ComponentModel;
using PelveBex.Clases.Areas.PGBuscador;
using BD;
using PelveBex.Impresion.Clases;

namespace PelveBex
{
    /// <summary>
    /// Ventana que contiene una entidad
    /// </summary>
    public class PGVentanaEntidad : PGVentanaCliente, PGIFormulario
    {
        /// <summary>
        /// Marked NonSerialized so the loaded entity is left out if the window is ever serialized.
        /// </summary>
        [NonSerialized]
        PGEntidad _Entidad;

        public object param { get; set; }
        /// <summary>
        /// Entidad cargada en el formulario.
        /// </summary>
        public PGEntidad Entidad
        {
            get
            {
                try
                {
                    if (_Entidad == null)
                    {
                        // Built lazily from the form's ClaseEntidad. Any failure, including a form
                        // that does not implement PGIFormularioEntidad, yields null instead of
                        // throwing.
                        _Entidad = (PGEntidad)Activator.CreateInstance(((PGIFormularioEntidad)this).ClaseEntidad);
                    }
                    return _Entidad;
                }
                catch
                {
                    return null;
                }
            }
            set
            {
                _Entidad = value;
            }
        }

        /// <summary>
        /// ID de la entidad cargada en el formulario.
        /// </summary>
        public int? ID { get { return Entidad.ID; } }

        /// <summary>
        /// Si la ventana es estática, los datos se escriben en los controles al cargar aunque la ventana no esté creada.
        /// </summary>
        public bool EsVentanaEstatica { get; set; }

        /// <summary>
        /// Deja la entidad en estado para crear un elemento nuevo.
        /// </summary>
        public virtual void Nuevo()
        {
            Cargar(null);
        }

        /// <summary>
        /// Carga una entidad en el formulario.
        /// </summary>
        /// <param name="id">ID de la entidad a cargar en el formulario.
        /// Si la id es null, se cargará un elemento nuevo.</param>
        public virtual void Cargar(int? id)
        {
            try
            {
                OcultarErrores();
                // An id of 0 is treated as "no record", so Cargar(0) and Cargar(null) both open a
                // blank new element.
                if (id != null && id == 0)
                    id = null;

                Entidad.Cargar(id);

                // Controls are written only once the handle exists or the window is static;
                // otherwise OnShown writes them later. Errors while writing are swallowed so a bad
                // control cannot block loading.
                if (Created || EsVentanaEstatica)
                {
                    try
                    {
                        ((PGIFormularioEntidad)this).EscribirDatosEnControles();
                    }
                    catch
                    {
                    }
                }

                if (id == null)
                {
                    Text = "(" + Properties.Resources.PGVentana_Nuevo + ")";
                }
                else
                    Text = Entidad.ToString();
            }
            catch (PGExcepcion_ElementoNoEncontrado ex)
            {
                // A record that has been deleted elsewhere is rethrown as a general exception with
                // a readable message and the original attached as inner exception.
                throw new Exception(Properties.Resources.PGVentana_ElElementoSeleccionadoYaNoExisteEnLaBaseDeDato_Etc, ex);
            }
        }

        /// <summary>
        /// Guarda la entidad en la base de datos.
        /// </summary>
        /// <returns></returns>
        public virtual bool Guardar()
        {
            // Order matters: control-level validation first, then read controls into the entity,
            // then entity rules. Reading before validating could copy invalid control values into
            // the entity.
            if (!ValidarVentana())
                return false;


            ((PGIFormularioEntidad)this).LeerDatosDeControles();

            try
            {
                Entidad.Validar();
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

            // Reloading after saving picks up the ID assigned to a new record and any values set
            // by the database, so later audit and title use the stored state.
            Entidad.Guardar();
            PostGuardar();
            Cargar(ID);

            Text = Entidad.ToString();


            // The audit row is written only when auditing is on, the record has an ID and the
            // window's section is in the session's auditable list. Action type 2 marks a save.
            if (ContenedorCliente.ConfiguracionNucleo.ActivarAuditoria)
            {
                if (ID != null)
                {
                    int apartado = PGFContenedorCliente._VentanaPrincipal.ApartadoDeVentana(this)?.ID ?? 0;
                    if (ContenedorCliente.Sesion._ApartadosAuditables.Contains(apartado))
                    {
                        using (BDDataContext BD = new BDDataContext())
                        {
                            PGT_AccionAuditoriaEntidad accion = new PGT_AccionAuditoriaEntidad()
                            {
                                IDApartado = apartado,
                                IDEntidad = ID.Value,
                                IDTipoAccionEntidad = 2,
                                IDUsuario = ContenedorCliente.Sesion.IDUsuario,
                                Fecha = DateTime.Now,
                                Entidad = Entidad.NombreElemento
                            };
                            BD.PGT_AccionAuditoriaEntidads.InsertOnSubmit(accion);
                            BD.SubmitChanges();
                        }
                    }
                }
            }

            return true;
        }
        public virtual void PostGuardar()
        {
        }

        /// <summary>
        /// Elimina la entidad de la base de datos.
        /// </summary>
        public virtual void Eliminar()
        {
            if (ID != null)
            {
                // The ID is copied before deleting because the entity may no longer report it
                // afterwards, and the audit row and the notification below need it.
                int id = ID.Value;

                bool ok;

                try
                {
                    ok = Entidad.Eliminar(ContenedorCliente);

                    // Audit type 3 marks a deletion and is written only when Eliminar returned
                    // true.
                    if (ok && ContenedorCliente.ConfiguracionNucleo.ActivarAuditoria)
                    {
                        int apartado = PGFContenedorCliente._VentanaPrincipal.ApartadoDeVentana(this)?.ID ?? 0;
                        if (ContenedorCliente.Sesion._ApartadosAuditables.Contains(apartado))
                        {
                            using (BDDataContext BD = new BDDataContext())
                            {
                                PGT_AccionAuditoriaEntidad accion = new PGT_AccionAuditoriaEntidad()
                                {
                                    IDApartado = apartado,
                                    IDEntidad = id,
                                    IDTipoAccionEntidad = 3,
                                    IDUsuario = ContenedorCliente.Sesion.IDUsuario,
                                    Fecha = DateTime.Now,
                                    Entidad = Entidad.NombreElemento
                                };
                                BD.PGT_AccionAuditoriaEntidads.InsertOnSubmit(accion);
                                BD.SubmitChanges();
                            }
                        }
                    }
                }
                catch (PGExcepcion_EliminarElemento ex)
                {
                    // Deletion errors raised by the entity are shown to the user and stop the
                    // method; the window stays open.
                    PGMessageBox.ErrorFormulario(Properties.Resources.PGVentana_ErrorEliminar + "\n" + ex.Message, Entidad.ToString());
                    return;
                }

                if (ok)
                {
                    ContenedorCliente.OnEntidadEliminada(Entidad.GetType(), id);

                    // Turning off the unsaved-changes prompt stops OnClosing from asking about a
                    // record that no longer exists.
                    _PreguntarPorDatosModificados = false;
                    Close();
                }
            }
        }

        /// <summary>
        /// Abre las ventana del buscador para aceptar un resultado y cerrar esta ventana.
        /// </summary>
        public virtual void Buscar()
        {
            ContenedorCliente.AbrirBuscadorEntidad(Entidad.GetType());
        }

        /// <summary>
        /// Vuelve a cargar los datos de la entidad en el formulario.
        /// </summary>
        public virtual void Actualizar()
        {
            Cargar(ID);
        }

        /// <summary>
        /// Indica si hay datos modificados.
        /// </summary>
        /// <returns></returns>
        public virtual bool HayDatosModificados()
        {
            // Read-only windows never report changes, and an unsaved new record (no ID) always
            // does, so closing a new form always prompts.
            if (SoloLectura)
                return false;

            if (ID == null)
                return true;

            // Controls that fail validation count as modified, so the user is prompted instead of
            // losing the invalid input silently.
            if (!ValidarVentana())
                return true;

            ((PGIFormularioEntidad)this).LeerDatosDeControles();
            return Entidad.HayDatosModificados();
        }

        /// <summary>
        /// Abre un dialogo modal para modificar una entidad.
        /// </summary>
        /// <returns></returns>
        internal int? AbrirEntidadModal(int? id)
        {
            PGDialogoModal dm = new PGDialogoModal();
            dm.OnAceptar += DialogoModalEntidad_OnAceptar;
            dm.OnCancelar += DialogoModalEntidad_OnCancelar;

            PGVentanaEntidad ventana = null;
            // If this window is already shown, a fresh instance of the same type is used for the
            // dialog; otherwise this instance is embedded directly.
            if (Created)
                ventana = (PGVentanaEntidad)Activator.CreateInstance(GetType());
            else
                ventana = this;

            // Loaded before it is embedded: Mono raises the window's Shown inside the Control
            // setter (Show), and OnShown writes the loaded entity into the controls.
            ventana.Cargar(id);

            dm.Control = ventana;
            // Mono's ShowDialog disables every other open form, the embedded window too (Windows
            // disables only top-level windows): it is enabled again once the dialog is shown.
            dm.Shown += (s, e) => ventana.Enabled = true;

            dm.Text = ventana.Text;

            if (ventana.Imagen == null)
                ventana.Imagen = PGFContenedorCliente._VentanaPrincipal.ImagenPorDefectoDeVentanaCliente(ventana);

            if (ventana.Imagen != null)
            {
                // The icon handle from GetHicon is cloned into a managed Icon and then destroyed,
                // so the native handle does not leak.
                IntPtr hicon = PGUtilidades.GenerarBitmapDeImagen(ventana.Imagen, new System.Drawing.Size(16, 16)).GetHicon();
                dm.Icon = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hicon).Clone();
                PGUtilidades.User32.DestroyIcon(hicon);
            }

            try
            {
                // Showing with the main window as owner can fail, for example when it is not
                // available; a second attempt without an owner follows before giving up with null.
                dm.ShowDialog(PGFContenedorCliente._VentanaPrincipal);
            }
            catch (Exception)
            {
                try
                {
                    dm.ShowDialog();
                }
                catch (Exception ex)
                {
                    PGMessageBox.Avisar("Error al abrir la ventana: " + ex.Message);
                    PGLog.LogError("Error al abrir ventana", ex);
                    return null;
                }

            }

            // Both dialog and window are disposed on either outcome; the ID is read first because
            // it is needed after Dispose. Returns null on cancel.
            if (dm.DialogResult != DialogResult.OK)
            {
                dm.Dispose();
                ventana.Dispose();
                GC.Collect();
                return null;
            }
            else
            {
                int? id_nuevo = ventana.ID;
                dm.Dispose();
                ventana.Dispose();
                GC.Collect();
                return id_nuevo;
            }
        }

        /// <summary>
        /// Same setup as AbrirEntidadModal, but the dialog is returned unshown and the caller owns
        /// showing and disposing it.
        /// </summary>
        internal PGDialogoModal AbrirVentanaModal(int? id)
        {
            PGDialogoModal dm = new PGDialogoModal();
            dm.OnAceptar += DialogoModalEntidad_OnAceptar;
            dm.OnCancelar += DialogoModalEntidad_OnCancelar;

            PGVentanaEntidad ventana = null;
            if (Created)
                ventana = (PGVentanaEntidad)Activator.CreateInstance(GetType());
            else
                ventana = this;

            // Loaded before it is embedded: Mono raises the window's Shown inside the Control
            // setter (Show), and OnShown writes the loaded entity into the controls.
            ventana.Cargar(id);

            dm.Control = ventana;
            // Mono's ShowDialog disables every other open form, the embedded window too (Windows
            // disables only top-level windows): it is enabled again once the dialog is shown.
            dm.Shown += (s, e) => ventana.Enabled = true;

            dm.Text = ventana.Text;

            if (ventana.Imagen == null)
                ventana.Imagen = PGFContenedorCliente._VentanaPrincipal.ImagenPorDefectoDeVentanaCliente(ventana);

            if (ventana.Imagen != null)
            {
                IntPtr hicon = PGUtilidades.GenerarBitmapDeImagen(ventana.Imagen, new System.Drawing.Size(16, 16)).GetHicon();
                dm.Icon = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hicon).Clone();
                PGUtilidades.User32.DestroyIcon(hicon);
            }

            return dm;
        }

        /// <summary>
        /// Abre un dialogo modal para crear una entidad.
        /// </summary>
        /// <returns></returns>
        internal int? CrearEntidadModal()
        {
            return AbrirEntidadModal(null);
        }

        /// <summary>
        /// Evento del botón cancelar de la ventana modal.
        /// </summary>
        /// <param name="sender"></param>
        /// <returns></returns>
        bool DialogoModalEntidad_OnCancelar(object sender)
        {
            return true;
        }

        /// <summary>
        /// Evento del botón guardar de la ventana modal.
        /// </summary>
        /// <param name="sender"></param>
        /// <returns></returns>
        bool DialogoModalEntidad_OnAceptar(object sender)
        {
            // Accepting the dialog closes it only if the embedded window saves successfully; a
            // failed save keeps the dialog open.
            PGVentanaEntidad ventana = (sender as PGDialogoModal).Control as PGVentanaEntidad;
            if (ventana.Guardar())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Valida la ventana (validate, validatechildren, validacion de controles).
        /// </summary>
        /// <returns></returns>
        public bool ValidarVentana()
        {
            OcultarErrores();
            // All three validations always run, without short-circuiting, so every error message
            // is collected before ActualizarMensajesError shows them.
            bool ok = Validate();

            if (!ValidateChildren())
                ok = false;

            if (!((PGIFormularioEntidad)this).ValidarControles())
                ok = false;

            ActualizarMensajesError();

            return ok;
        }

        /// <summary>
        /// Indica si pueden abrirse varias instancias a la vez de este formulario. Por defecto es verdadero.
        /// </summary>
        public virtual bool PermitirMultiplesInstancias
        {
            get { return true; }
        }


        /// <summary>
        /// Si es false, inhabilita el botón nuevo. Por defecto vale true si la entidad esta cargada, false si la entidad vale null.
        /// </summary>
        public virtual bool BotonNuevoActivo
        {
            get { return ID != null; }
        }

        /// <summary>
        /// Si es false, inhabilita el botón buscar. Por defecto vale true.
        /// </summary>
        public virtual bool BotonBuscarActivo
        {
            get { return true; }
        }
        /// <summary>
        /// Si es false, inhabilita el botón guardar. Por defecto vale true.
        /// </summary>
        public virtual bool BotonGuardarActivo
        {
            get { return true; }
        }
        /// <summary>
        /// Si es false, inhabilita el botón eliminar. Por defecto vale true si la entidad esta cargada, false si la entidad vale null.
        /// </summary>
        public virtual bool BotonEliminarActivo
        {
            get { return ID != null; }
        }
        /// <summary>
        /// Si es false, inhabilita el botón actualizar. Por defecto vale true si la entidad esta cargada, false si la entidad vale null.
        /// </summary>
        public virtual bool BotonActualizarActivo
        {
            get { return ID != null; }
        }
        /// <summary>
        /// Si es false, inhabilita el botón imprimir. Por defecto vale false.
        /// </summary>
        public virtual bool BotonImprimirActivo
        {
            get { return false; }
        }
        /// <summary>
        /// Si es false, inhabilita el botón deshacer. Por defecto vale true si la entidad esta cargada, false si la entidad vale null.
        /// </summary>
        public virtual bool BotonDeshacerActivo
        {
            get { return ID != null; }
        }

        /// <summary>
        /// Evento del botón nuevo. Llama al método Nuevo.
        /// </summary>
        public virtual void OnBotonNuevo()
        {
            // Yes saves first and aborts if the save fails; Cancel aborts; No discards the changes
            // and continues.
            if (HayDatosModificados())
            {
                PGMessageBox.Resultado res = PGMessageBox.PreguntarConCancelar(Properties.Resources.PGVentana_PreguntaGuardarCambios);
                if (res == PGMessageBox.Resultado.Si)
                {
                    if (!Guardar())
                        return;
                }
                else if (res == PGMessageBox.Resultado.Cancelar)
                    return;
            }
            Nuevo();
            ContenedorCliente.ActualizarBarraHerramientas();
        }
        /// <summary>
        /// Evento del botón buscar. Llama al método Buscar.
        /// </summary>
        public virtual void OnBotonBuscar()
        {
            Buscar();
        }
        /// <summary>
        /// Evento del botón guardar. Llama al método Guardar.
        /// </summary>
        public virtual void OnBotonGuardar()
        {
            Guardar();
            ContenedorCliente.ActualizarBarraHerramientas();
        }

        /// <summary>
        /// Evento del botón eliminar. Llama al método Eliminar.
        /// </summary>
        public virtual void OnBotonEliminar()
        {
            if (PGMessageBox.Preguntar(PelveBex.Properties.Resources.PGVentana_ConfirmacionEliminar))
            {
                Eliminar();
            }
        }

        /// <summary>
        /// Evento del botón actulizar. Llama al método Actualizar.
        /// </summary>
        public virtual void OnBotonActualizar()
        {
            if (HayDatosModificados())
            {
                // Reloading discards edits, so the user must confirm; declining leaves the toolbar
                // untouched.
                if (PGMessageBox.Preguntar(PelveBex.Properties.Resources.PGVentana_PreguntaCambiosNoGuardados))
                    Actualizar();
                else
                    return;
            }
            else
                Actualizar();


            ContenedorCliente.ActualizarBarraHerramientas();
        }

        /// <summary>
        /// Evento del botón imprimir.
        /// </summary>
        public virtual void OnBotonImprimir()
        {
        }
        /// <summary>
        /// Evento del botón deshacer. Llama a OnBotonActualizar.
        /// </summary>
        public virtual void OnBotonDeshacer()
        {
            OnBotonActualizar();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // The base handler runs first, and a forced close skips all prompting.
            base.OnClosing(e);

            if (ForzarCierre)
                return;

            try
            {
                if (_PreguntarPorDatosModificados && HayDatosModificados())
                {
                    PGMessageBox.Resultado res = PGMessageBox.PreguntarConCancelar(PelveBex.Properties.Resources.PGVentana_PreguntaGuardarCambios);
                    if (res == PGMessageBox.Resultado.Cancelar)
                    {
                        e.Cancel = true;
                        return;
                    }

                    if (res == PGMessageBox.Resultado.Si)
                    {
                        // A failed save cancels the close so the user's edits are not lost.
                        if (!Guardar())
                        {
                            PGMessageBox.ErrorFormulario(PelveBex.Properties.Resources.PGVentana_ErrorAlGuardar);
                            e.Cancel = true;
                        }
                    }
                }
            }
            catch
            {
                // If anything throws while prompting, the window is closed without prompting
                // again, pending messages are pumped so the close completes, and the exception is
                // rethrown.
                _PreguntarPorDatosModificados = false;
                Close();
                Application.DoEvents();
                throw;
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Controls are written here because Cargar skips writing while the handle does not
            // exist yet.
            if (this is PGIFormularioEntidad)
                ((PGIFormularioEntidad)this).EscribirDatosEnControles();

            // Opening an existing record writes an audit row with action type 1 (view) under the
            // same auditing conditions as saving.
            if (ContenedorCliente != null && ContenedorCliente.ConfiguracionNucleo != null && Entidad != null)
            {
                if (ContenedorCliente.ConfiguracionNucleo.ActivarAuditoria)
                {
                    if (Entidad.ID != null)
                    {
                        int apartado = PGFContenedorCliente._VentanaPrincipal.ApartadoDeVentana(this)?.ID ?? 0;
                        if (ContenedorCliente.Sesion._ApartadosAuditables.Contains(apartado))
                        {
                            using (BDDataContext BD = new BDDataContext())
                            {
                                PGT_AccionAuditoriaEntidad accion = new PGT_AccionAuditoriaEntidad()
                                {
                                    IDApartado = apartado,
                                    IDEntidad = Entidad.ID.Value,
                                    IDTipoAccionEntidad = 1,
                                    IDUsuario = ContenedorCliente.Sesion.IDUsuario,
                                    Fecha = DateTime.Now,
                                    Entidad = Entidad.NombreElemento
                                };
                                BD.PGT_AccionAuditoriaEntidads.InsertOnSubmit(accion);
                                BD.SubmitChanges();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cleared only by deletion or a failing close, to suppress the unsaved-changes prompt.
        /// </summary>
        bool _PreguntarPorDatosModificados = true;
    }
}
