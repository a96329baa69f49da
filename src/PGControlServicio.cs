/*
 * Shows one service as a Krypton header whose heading, colours and enabled buttons follow the
 * state held in a PGInfoServicio, and turns button clicks into this control's own events for the
 * host to act on. The host sets or passes the info and calls Actualizar after each state change,
 * and the finalize click reads that same stored info to choose between finishing and aborting. The
 * configure button works on its own: it loads the service's stored XML configuration from the
 * database, edits it in a modal dialog, and writes it back and raises OnConfiguracionModificada
 * only when the serialized text changed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;

namespace PelveBex
{
    public class PGControlServicio : UserControl
    {
        /// <summary>
        /// Declaración de delegados.
        /// </summary>
        public delegate void Delegate_OnBotonPulsado(object sender);

        /// <summary>
        /// Declaración de eventos.
        /// </summary>
        public event Delegate_OnBotonPulsado OnBotonIniciar;
        /// <summary>
        /// Raised from the finalize button only while the stored state is Activo.
        /// </summary>
        public event Delegate_OnBotonPulsado OnBotonFinalizar;
        /// <summary>
        /// Raised from the finalize button while the stored state is Finalizando, when that button
        /// carries the abort caption.
        /// </summary>
        public event Delegate_OnBotonPulsado OnBotonAbortar;
        /// <summary>
        /// Raised only after an edited configuration has been saved with content that differs from
        /// what was loaded.
        /// </summary>
        public event Delegate_OnBotonPulsado OnConfiguracionModificada;


        /// <summary>
        /// Variables privadas.
        /// </summary>
        private PGInfoServicio _InfoServicio = null;

        /// <summary>
        /// Componentes y controles del diseñador.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The single visible element, holding the three button specs; its heading, description,
        /// image and background colours show the service state.
        /// </summary>
        private ComponentFactory.Krypton.Toolkit.KryptonHeader _HPrincipal;
        private ComponentFactory.Krypton.Toolkit.ButtonSpecAny _BIniciar;
        private ComponentFactory.Krypton.Toolkit.ButtonSpecAny _BFinalizar;
        private ComponentFactory.Krypton.Toolkit.ButtonSpecAny _BConfigurar;

        /// <summary>
        /// Propiedad del estado de servico.
        /// </summary>
        public PGInfoServicio InfoServicio
        {
            get { return _InfoServicio; }
            // Setting the value does not redraw anything, so Actualizar must be called afterwards.
            set { _InfoServicio = value; }
        }

        /// <summary>
        /// Actualizar el control (según el estado del objeto 'PGInfoServicio').
        /// </summary>
        public void Actualizar()
        {
            // Redraws from the stored info, so InfoServicio must have been set first.
            Actualizar(_InfoServicio);
        }

        /// <summary>
        /// Actualizar el control.
        /// </summary>
        /// <param name="info"></param>
        public void Actualizar(PGInfoServicio info)
        {
            // Stored first so that later clicks on finalize and configure act on this same info.
            _InfoServicio = info;

            // Configure is only ever disabled here and nothing re-enables it, so after a service
            // without a configuration class is shown the button stays off for the life of the
            // control.
            if (_InfoServicio.NombreClaseConfiguracion == null)
                _BConfigurar.Enabled = ComponentFactory.Krypton.Toolkit.ButtonEnabled.False;

            _HPrincipal.Values.Description = info.Descripcion;
            // The service image is rescaled to 32x32 before it goes into the header.
            _HPrincipal.Values.Image = (System.Drawing.Image) PGUtilidades.GenerarBitmapDeImagen((System.Drawing.Image) info.Imagen, new System.Drawing.Size(32, 32));
            // Reset to the normal caption on every call because the Finalizando branch below swaps
            // it for the abort caption.
            _BFinalizar.Text = Properties.Resources.PGDialogoModal_BotonFinalizar;

            // The four state checks are separate ifs; a state matching none of them leaves
            // heading, buttons and colours as the previous call set them, while description, image
            // and caption are still updated.
            if (Equals(info.Estado, PGServicio.TipoEstadoServicio.Activo))
            {
                _HPrincipal.Values.Heading = info.Nombre + " (" + Properties.Resources.PGControlServicio_Activo + ")";
                _BFinalizar.Enabled = ComponentFactory.Krypton.Toolkit.ButtonEnabled.True;
                _BIniciar.Enabled = ComponentFactory.Krypton.Toolkit.ButtonEnabled.False;
                _HPrincipal.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(240, 255, 240);
                _HPrincipal.StateCommon.Back.Color2 = System.Drawing.Color.FromArgb(200, 235, 200);
            }

            // A disabled service is shown as stopped, with only the start button enabled.
            if (info.Estado == PGServicio.TipoEstadoServicio.Deshabilitado)
            {
                _HPrincipal.Values.Heading = info.Nombre + " (" + Properties.Resources.PGControlServicio_Parado + ")";
                _BFinalizar.Enabled = ComponentFactory.Krypton.Toolkit.ButtonEnabled.False;
                _BIniciar.Enabled = ComponentFactory.Krypton.Toolkit.ButtonEnabled.True;
                _HPrincipal.StateCommon.Back.Color1 = System.Drawing.Color.WhiteSmoke;
                _HPrincipal.StateCommon.Back.Color2 = System.Drawing.Color.LightGray;
            }

            // While starting, both buttons are off, so no start, finish or abort event can be
            // raised until the next Actualizar.
            if (info.Estado == PGServicio.TipoEstadoServicio.Iniciando)
            {
                _HPrincipal.Values.Heading = info.Nombre + " (" + Properties.Resources.PGControlServicio_Iniciando + "..)";
                _BFinalizar.Enabled = ComponentFactory.Krypton.Toolkit.ButtonEnabled.False;
                _BIniciar.Enabled = ComponentFactory.Krypton.Toolkit.ButtonEnabled.False;
                _HPrincipal.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(255, 255, 240);
                _HPrincipal.StateCommon.Back.Color2 = System.Drawing.Color.FromArgb(235, 235, 200);
            }

            // While finishing, the finalize button stays enabled but relabelled, and its click
            // handler then raises OnBotonAbortar instead of OnBotonFinalizar.
            if (info.Estado == PGServicio.TipoEstadoServicio.Finalizando)
            {
                _HPrincipal.Values.Heading = info.Nombre + " (" + Properties.Resources.PGControlServicio_Finalizando + "..)";
                _BFinalizar.Enabled = ComponentFactory.Krypton.Toolkit.ButtonEnabled.True;
                _BFinalizar.Text = Properties.Resources.PGControlServicio_Abortar;
                _BIniciar.Enabled = ComponentFactory.Krypton.Toolkit.ButtonEnabled.False;
                _HPrincipal.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(255, 255, 240);
                _HPrincipal.StateCommon.Back.Color2 = System.Drawing.Color.FromArgb(235, 235, 200);
            }


            // Forces the header to repaint with the new values and colours.
            _HPrincipal.Refresh();
        }

        /// <summary>
        /// Constructor de la clase.
        /// </summary>
        public PGControlServicio()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Evento que se ejecuta al cargar el control.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ControlServicio_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Evento que se ejecuta al pulsar el botón para abortar el servicio.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _BAbortar_Click(object sender, EventArgs e)
        {
            if (OnBotonAbortar != null)
                OnBotonAbortar.Invoke(this);
        }

        /// <summary>
        /// Evento que se ejecuta al pulsar el botón para iniciar el servicio.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _BIniciar_Click_1(object sender, EventArgs e)
        {
            if (OnBotonIniciar != null)
                OnBotonIniciar.Invoke(this);
        }

        /// <summary>
        /// Evento que se ejecuta al pulsar el botón para finalizar el servicio.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _BFinalizar_Click(object sender, EventArgs e)
        {
            // Decides by the stored state, not by the button caption: Activo raises finish,
            // Finalizando raises abort, and any other state does nothing.
            if (_InfoServicio.Estado == PGServicio.TipoEstadoServicio.Activo)
            {
                if (OnBotonFinalizar != null)
                    OnBotonFinalizar.Invoke(this);
            }
            else
            {
                if (_InfoServicio.Estado == PGServicio.TipoEstadoServicio.Finalizando)
                {
                    if (OnBotonAbortar != null)
                        OnBotonAbortar.Invoke(this);
                }
            }



        }


        
        /// <summary>
        /// Evento que se ejecuta al pulsar el botón de configurar.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _BConfigurar_Click(object sender, EventArgs e)
        {

            // A new data context per click; the record read from it is the one changed and
            // submitted at the end.
            BD.BDDataContext bd = new BD.BDDataContext();
            BD.PGT_Servicio info = bd.PGT_Servicios.FirstOrDefault(s => s.ID == InfoServicio.IDServicio);

            if (info == null)
            {
                PGMessageBox.Error(Properties.Resources.PGControlServicio_NoSeHaEncontradoElRegistroAsociadoAlServicioEn_Etc, Properties.Resources.PGControlServicio_ErrorGrave);
                return;
            }

            if (info.Configuracion == null)
            {
                PGMessageBox.Error(Properties.Resources.PGControlServicio_NoSeHaEncontradoElRegistroAsociadoALaConfigura_Etc,"Error Grave");
                return;
            }


            // The stored XML is turned back into the configuration object, and its serialized text
            // is kept as the baseline for the change check after editing.
            PGConfiguracion configuracionServicio = (PGConfiguracion)PGObjetoSerializableXML.Deserializar(info.Configuracion.ToString());

            string serializeSinModificar = configuracionServicio.Serializar();

            GestorClase g = new GestorClase();
            // The editor works directly on the deserialized configuration object.
            g.OrigenDatos = new GestorClase.OrigenDatos_Objeto(configuracionServicio);
            g.RegenerarConfiguracionDefecto();
            g.Width = 500;

            PGDialogoModal dialogo = new PGDialogoModal();
            dialogo.OnAceptar += new PGDialogoModal.Delegate_General(DialogoModalConfiguracion_OnAceptar);

            // Looks for an open PGFContenedorServidor window; the result goes to
            // InicializarConfiguracion, and a false return from it ends the edit before the dialog
            // is shown.
            bool ServidorAbierto = false;
            foreach (Form F in Application.OpenForms)
            {
                if (F.GetType() == typeof(PGFContenedorServidor))
                {
                    ServidorAbierto = true;
                    break;
                }
            }

            // Inicializar la configuración y actualizar los controles.
            if (!configuracionServicio.InicializarConfiguracion(g, ServidorAbierto))
                return;

            // Editar la configuración.
            if (!dialogo.Mostrar(Properties.Resources.PGControlServicio_ConfiguracionDelServicio + ": " + _InfoServicio.Nombre, _InfoServicio.Descripcion, g))
            {
                // Cancelled: editor and dialog are released and nothing is saved.
                g.Dispose();
                dialogo.Dispose();
                GC.Collect();
                return;
            }

            // Leer la configuración.
            g.LeerDatosDeControles();
            // Controls are read once more after the dialog closes, and the edited object is taken
            // from the editor before it is disposed.
            configuracionServicio = g.Objeto as PGConfiguracion;
            

            g.Dispose();
            dialogo.Dispose();
            GC.Collect();

            string serializeModificado = configuracionServicio.Serializar();

            // Comparing serialized text means an edit that produces the same XML saves nothing and
            // raises no event.
            if (serializeModificado == serializeSinModificar)
                return;


            // The new text is parsed back into XML and SubmitChanges writes it to the record
            // loaded at the start.
            info.Configuracion = System.Xml.Linq.XElement.Parse(serializeModificado);
            bd.SubmitChanges();

            if (OnConfiguracionModificada != null)
                OnConfiguracionModificada.Invoke(this);

        }


        /// <summary>
        /// Accept handler for the dialog: any exception from reading the editor's controls or from
        /// Validar is shown with its message and turns into false; otherwise true.
        /// </summary>
        private bool DialogoModalConfiguracion_OnAceptar(object sender)
        {
            try
            {
                (((PGDialogoModal)sender).Control as GestorClase).LeerDatosDeControles();
                ((((PGDialogoModal)sender).Control as GestorClase).Objeto as PGConfiguracion).Validar();
            }
            catch (Exception e)
            {
                PGMessageBox.Error(e.Message, Properties.Resources.PGControlServicio_ConfiguracionIncorrecta);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Releases the designer components before the base control disposes itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Inicialización de los componentes del control.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PGControlServicio));
            _HPrincipal = new ComponentFactory.Krypton.Toolkit.KryptonHeader();
            _BConfigurar = new ComponentFactory.Krypton.Toolkit.ButtonSpecAny();
            _BIniciar = new ComponentFactory.Krypton.Toolkit.ButtonSpecAny();
            _BFinalizar = new ComponentFactory.Krypton.Toolkit.ButtonSpecAny();
            SuspendLayout();

            // _HPrincipal
            _HPrincipal.AllowButtonSpecToolTips = true;
            _HPrincipal.ButtonSpecs.AddRange(new ComponentFactory.Krypton.Toolkit.ButtonSpecAny[] { _BConfigurar, _BIniciar, _BFinalizar });
            resources.ApplyResources(_HPrincipal, "_HPrincipal");
            _HPrincipal.HeaderStyle = ComponentFactory.Krypton.Toolkit.HeaderStyle.Custom1;
            _HPrincipal.Name = "_HPrincipal";
            _HPrincipal.StateCommon.Content.Image.ImageH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            _HPrincipal.StateCommon.Content.Image.ImageV = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
            _HPrincipal.StateCommon.Content.LongText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            _HPrincipal.StateCommon.Content.LongText.TextV = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
            _HPrincipal.StateCommon.Content.ShortText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            _HPrincipal.StateCommon.Content.ShortText.TextV = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
            _HPrincipal.Values.Description = resources.GetString("_HPrincipal.Values.Description");
            _HPrincipal.Values.Heading = resources.GetString("_HPrincipal.Values.Heading");
            _HPrincipal.Values.Image = Properties.Resources.Bar_Chart;

            // _BConfigurar
            resources.ApplyResources(_BConfigurar, "_BConfigurar");
            _BConfigurar.UniqueName = "93BCC007F127467993BCC007F1274679";
            _BConfigurar.Click += new EventHandler(_BConfigurar_Click);

            // _BIniciar
            resources.ApplyResources(_BIniciar, "_BIniciar");
            _BIniciar.UniqueName = "2DBFB651983D458F2DBFB651983D458F";
            _BIniciar.Click += new EventHandler(_BIniciar_Click_1);

            // _BFinalizar
            resources.ApplyResources(_BFinalizar, "_BFinalizar");
            _BFinalizar.UniqueName = "4282B63606B74F554282B63606B74F55";
            _BFinalizar.Click += new EventHandler(_BFinalizar_Click);

            // PGControlServicio
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.Color.Transparent;
            Controls.Add(_HPrincipal);
            Name = "PGControlServicio";
            Load += new EventHandler(ControlServicio_Load);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
