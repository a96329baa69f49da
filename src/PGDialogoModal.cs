/*
 * Hosts one control in a modal Krypton dialog, with a header (title, description, image) above it
 * and a button strip below it, and offers static helpers that each ask the user for a single
 * value. Each helper builds a GestorClase with one field and passes it to Mostrar, which makes it
 * the Control, applies an optional TModo and blocks in ShowDialog; on acceptance the helper calls
 * LeerDatosDeControles and converts the field's Valor. At Load the TModo decides which buttons
 * show and where they sit. Each button first raises its event, whose handler can veto by returning
 * false, then records BotonPulsado, sets DialogResult and closes, while FormClosing asks for
 * confirmation when PreguntarAlSalir is set. Modo has to be set before the form is shown, since
 * only Load reads it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace PelveBex
{
    public partial class PGDialogoModal : KryptonForm
    {
        #region auxiliar

        /// <summary>
        /// Agrupa los delegados de ésta clase
        /// </summary>
        public delegate bool Delegate_General(object sender);

        /// <summary>
        /// Boton pulsado
        /// </summary>
        private TBoton _BotonPulsado = TBoton.Aceptar;

        /// <summary>
        /// Indica si la ventana debe preguntar al salir, para determinar si ha habido cambios en los datos
        /// o simplemente cerrarse.
        /// </summary>
        private bool _PreguntarAlSalir = false;

        /// <summary>
        /// En el caso de que el recuadro modal tenga en el panel de botones dos botones,
        /// especifica que comportamiento debe de tener
        /// </summary>
        public enum TModo
        {
            /// <summary>
            /// Picks the buttons Load shows: Aceptar alone and centred, Aceptar with Cancelar, or
            /// wizard-style layouts with Atras and Siguiente (or Finalizar) next to Cancelar.
            /// </summary>
            Aceptar = 0,
            AceptarCancelar = 1,
            /// <summary>
            /// Atras is shown but disabled in this mode, as for a first wizard page.
            /// </summary>
            Siguiente = 2,
            Atras_Siguiente = 3,
            /// <summary>
            /// Reuses the Siguiente button with the finish text and the accept image, so clicking
            /// it still reports TBoton.Siguiente and DialogResult.Yes.
            /// </summary>
            Atras_Finalizar = 4
        }

        /// <summary>
        /// Indica el botón pulsado
        /// </summary>
        public enum TBoton
        {
            /// <summary>
            /// BotonPulsado stays Aceptar, its field default, when the form is closed without any
            /// of the buttons, for example from the title bar.
            /// </summary>
            Aceptar = 0,
            Cancelar = 1,
            Atras = 2,
            Siguiente = 3
        }

        /// <summary>
        /// Devuelve el botón pulsado
        /// </summary>
        public TBoton BotonPulsado
        {
            get
            {
                // Callers of Mostrar need this to tell Atras from Siguiente, since both make
                // Mostrar return true.
                return _BotonPulsado;
            }
        }

        /// <summary>
        /// Modifica o obtiene el modo de los botones del recuadro inferior.
        /// </summary>
        public TModo Modo
        {
            // Only PGDialogoModal_Load reads this, so it must be set before the form is shown to
            // change the buttons.
            get
            {
                return _Modo;
            }
            set
            {
                _Modo = value;
            }
        }

        #endregion

        /// <summary>
        /// Pinta un control en un recuadro modal
        /// </summary>
        public static bool GestionarObjeto(string titulo, string descripcion, Object objeto)
        {
            // The data source is assigned before RegenerarConfiguracionDefecto, matching the order
            // the other helpers keep between filling Configuracion and regenerating.
            GestorClase Gestor = new GestorClase();
            Gestor.OrigenDatos = new GestorClase.OrigenDatos_Objeto(objeto);
            Gestor.RegenerarConfiguracionDefecto();
            Gestor.Width = 500;

            PGDialogoModal PD = new PGDialogoModal();
            // Any result other than DialogResult.Cancel counts as acceptance here.
            if (PD.Mostrar(titulo, descripcion, Gestor) == false)
            {
                PD.Dispose();
                return false;
            }
            else
            {
                // Reading the controls back happens only on acceptance; a cancelled dialog skips
                // this read.
                Gestor.LeerDatosDeControles();

                PD.Dispose();
                GC.Collect();

                return true;
            }
        }

        #region Funciones redefinidas
        /// <summary>
        /// Permite realizar peticiones de datos
        /// </summary>
        public static string PedirCadena(string titulo, string descripcion, string etiqueta, string valor)
        {
            GestorClase Gestor = new GestorClase();
            GestorClase.CampoTexto Texto = new GestorClase.CampoTexto(etiqueta, etiqueta, descripcion, false);
            Texto.Obligatorio = true;
            Gestor.Configuracion.Add(Texto);
            // Gestor[0] is the field just added to Configuracion; a null valor leaves the field's
            // own initial value.
            if (valor != null)
                Gestor[0].Valor = valor;
            // Regenerating comes after the field and its value are in place, as in every helper
            // here.
            Gestor.RegenerarConfiguracionDefecto();

            PGDialogoModal PD = new PGDialogoModal();
            if (PD.Mostrar(titulo, descripcion, Gestor) == false)
            {
                PD.Dispose();
                GC.Collect();
                // Here null marks a dialog that was not accepted.
                return null;
            }
            

            Gestor.LeerDatosDeControles();
            // ToString is called on Valor directly, which throws if the field holds null after
            // reading.
            string Result = Gestor[0].Valor.ToString();

            PD.Dispose();
            GC.Collect();

            return Result;
        }

        /// <summary>
        /// Permite realizar peticiones de textos largos
        /// </summary>
        public static string PedirTexto(string titulo, string descripcion, string etiqueta, string valor)
        {
            GestorClase Gestor = new GestorClase();
            GestorClase.CampoTexto Texto = new GestorClase.CampoTexto(etiqueta, etiqueta, descripcion, false);
            Texto.Obligatorio = true;
            // Multi-line with a height of 200 and a manager width of 500, giving more room than
            // PedirCadena.
            Texto.MultiLinea = true;
            Texto.Altura = 200;
            Gestor.Configuracion.Add(Texto);
            Gestor.Width = 500;
            if (valor != null)
                Gestor[0].Valor = valor;
            Gestor.RegenerarConfiguracionDefecto();

            PGDialogoModal PD = new PGDialogoModal();
            if (PD.Mostrar(titulo, descripcion, Gestor) == false)
            {
                PD.Dispose();
                GC.Collect();
                return null;
            }
            Gestor.LeerDatosDeControles();
            string Result = Gestor[0].Valor.ToString();

            PD.Dispose();
            GC.Collect();

            return Result;
        }

        /// <summary>
        /// Permite realizar peticiones de números en formato entero
        /// </summary>
        public static int? PedirEntero(string titulo, string descripcion, string etiqueta, int? valor)
        {
            GestorClase Gestor = new GestorClase();
            GestorClase.CampoNumero Texto = new GestorClase.CampoNumero(etiqueta, etiqueta, descripcion, false);
            Texto.Obligatorio = true;
            Texto.PermitirDecimales = false;
            Gestor.Configuracion.Add(Texto);
            if (valor != null)
                Gestor[0].Valor = valor;
            Gestor.RegenerarConfiguracionDefecto();

            PGDialogoModal PD = new PGDialogoModal();
            if (PD.Mostrar(titulo, descripcion, Gestor) == false)
            {
                PD.Dispose();
                GC.Collect();
                return null;
            }
            Gestor.LeerDatosDeControles();
            // int.Parse throws FormatException on text such as "3,5" and OverflowException on
            // values outside the Int32 range.
            int Result = int.Parse(Gestor[0].Valor.ToString());

            PD.Dispose();
            GC.Collect();

            return Result;
        }

        /// <summary>
        /// Permite realizar peticiones de números en formato decimal
        /// </summary>
        public static double? PedirDecimal(string titulo, string descripcion, string etiqueta, double? valor)
        {
            GestorClase Gestor = new GestorClase();
            GestorClase.CampoNumero Texto = new GestorClase.CampoNumero(etiqueta, etiqueta, descripcion, false);
            Texto.Obligatorio = true;
            Texto.PermitirDecimales = true;
            Gestor.Configuracion.Add(Texto);
            if (valor != null)
                Gestor[0].Valor = valor;
            Gestor.RegenerarConfiguracionDefecto();

            PGDialogoModal PD = new PGDialogoModal();
            if (PD.Mostrar(titulo, descripcion, Gestor) == false)
            {
                PD.Dispose();
                GC.Collect();
                return null;
            }
            Gestor.LeerDatosDeControles();
            // double.Parse reads the text with the current culture, so under a comma-decimal
            // culture "2,5" becomes 2.5.
            double Result = double.Parse(Gestor[0].Valor.ToString());

            PD.Dispose();
            GC.Collect();

            return Result;
        }

        /// <summary>
        /// Permite realizar peticiones de fechas
        /// </summary>
        public static DateTime? PedirFecha(string titulo, string descripcion, string etiqueta, DateTime? valor, PGFormatoFecha formato)
        {
            GestorClase Gestor = new GestorClase();
            GestorClase.CampoFecha fecha = new GestorClase.CampoFecha(etiqueta, etiqueta, descripcion, false);
            // The caller's PGFormatoFecha is passed straight to the field.
            fecha.FormatoDateTime = formato;
            fecha.Obligatorio = true;
            Gestor.Configuracion.Add(fecha);
            if (valor != null)
                Gestor[0].Valor = valor;
            Gestor.RegenerarConfiguracionDefecto();
            PGDialogoModal PD = new PGDialogoModal();

            // On cancel the manager is disposed and null is returned.
            if (PD.Mostrar(titulo, descripcion, Gestor) == false)
            {
                Gestor.Dispose();
                GC.Collect();
                return null;
            }

            Gestor.LeerDatosDeControles();
            // The value is unboxed with a cast, so the field must hold a DateTime here; anything
            // else, null included, throws.
            DateTime Result = (DateTime)Gestor[0].Valor;

            PD.Dispose();
            GC.Collect();

            return Result;
        }

        /// <summary>
        /// Permite escoger un objeto en un ComboBox
        /// </summary>
        public static Object PedirObjetoComboBox(string titulo, string descripcion, string etiqueta, object valor, object datasource, string valueMember, string displayMember)
        {
            GestorClase Gestor = new GestorClase();
            // displayMember and valueMember are passed in the reverse order of this method's own
            // parameters.
            GestorClase.CampoCombo opcion = new GestorClase.CampoCombo(etiqueta, etiqueta, descripcion, datasource, displayMember, valueMember, false);
            opcion.Valor = valor;
            // Obligatorio is false here, unlike in the text, number and date helpers.
            opcion.Obligatorio = false;
            Gestor.Configuracion.Add(opcion);
            Gestor.RegenerarConfiguracionDefecto();

            PGDialogoModal PD = new PGDialogoModal();
            if (PD.Mostrar(titulo, descripcion, Gestor) == false)
            {
                Gestor.Dispose();
                GC.Collect();
                // Cancelling hands back the caller's original value rather than null, so the
                // caller cannot tell a cancel from accepting the same value.
                return valor;
            }

            Gestor.LeerDatosDeControles();
            // The field object is read directly; it is the same field that Gestor[0] would return.
            object Result = opcion.Valor;

            PD.Dispose();
            GC.Collect();

            return Result;
        }

        /// <summary>
        /// Permite elegir entre diferentes opciones
        /// </summary>
        public static int? PedirOpcion(string titulo, string descripcion, string etiqueta, List<string> opciones, int opcionPorDefecto)
        {
            // With no options the method returns null at once, without showing a dialog, which is
            // the same value a cancel gives.
            if (opciones.Count == 0)
                return null;

            // An out-of-range default falls back to the first option; with three options and
            // opcionPorDefecto 5, index 0 is preselected.
            if (opciones.Count <= opcionPorDefecto)
                opcionPorDefecto = 0;

            GestorClase Gestor = new GestorClase();
            GestorClase.CampoRadioButtons opcion = new GestorClase.CampoRadioButtons(etiqueta, etiqueta, descripcion, opciones, null, null, false);
            // Radio values are the option strings themselves, so Valor holds the chosen text, not
            // its index.
            opcion.Valor = opciones[opcionPorDefecto];
            opcion.Obligatorio = false;
            Gestor.Configuracion.Add(opcion);
            Gestor.RegenerarConfiguracionDefecto();

            PGDialogoModal PD = new PGDialogoModal();
            if (PD.Mostrar(titulo, descripcion, Gestor) == false)
            {
                Gestor.Dispose();
                GC.Collect();
                return null;
            }

            Gestor.LeerDatosDeControles();
            object Result = opcion.Valor;

            PD.Dispose();
            GC.Collect();

            // The text is mapped back to a position with IndexOf, which returns the first match;
            // with options {"Sí","No","Sí"}, choosing the third still returns 0.
            return opciones.IndexOf(Result.ToString());
        }
        #endregion

        #region Delegados

        /// <summary>
        /// Handlers return false to veto the action; with several handlers attached, only the last
        /// one's return value counts, as for any multicast delegate with a result. Raised by the
        /// accept button, SalirDesdeControl and a confirmed close.
        /// </summary>
        [Category("Botones de la Ventana Modal")]
        public event Delegate_General OnAceptar;

        /// <summary>
        /// Raised by the cancel button and by FormClosing whenever the form closes without OK,
        /// except after the cancel button.
        /// </summary>
        [Category("Botones de la Ventana Modal")]
        public event Delegate_General OnCancelar;

        /// <summary>
        /// Raised only by the Atras button, before the form closes with DialogResult.No.
        /// </summary>
        [Category("Botones de la Ventana Modal")]
        public event Delegate_General OnAtras;

        /// <summary>
        /// Raised only by the Siguiente button, before the form closes with DialogResult.Yes.
        /// </summary>
        [Category("Botones de la Ventana Modal")]
        public event Delegate_General OnSiguiente;
        #endregion

        #region Propiedades

        /// <summary>
        /// Texto del botón aceptar
        /// </summary>
        [Category("Configuración de los botones")]
        public string TextoBotonAceptar
        {
            // Load does not overwrite this text, so a value set before showing stays; the
            // Siguiente text, by contrast, is replaced at Load.
            get
            {
                return _BAceptar.Text;
            }
            set
            {
                _BAceptar.Text = value;
            }
        }

        [Category("Configuración de los botones")]
        public string TextoBotonCancelar
        {
            // Like the accept text, this survives Load unchanged.
            get
            {
                return _BCancelar.Text;
            }
            set
            {
                _BCancelar.Text = value;
            }
        }

       
        /// <summary>
        /// Default mode, Aceptar plus Cancelar, kept when Mostrar is called without a mode.
        /// </summary>
        private TModo _Modo = TModo.AceptarCancelar;
        /// <summary>
        /// Título de la ventana
        /// </summary>
        public string Titulo
        {
            get
            {
                // Load may overwrite this heading with the form's caption; see the end of
                // PGDialogoModal_Load.
                return _HPrincipal.Values.Heading;
            }
            set
            {
                _HPrincipal.Values.Heading = value;
            }
        }

        /// <summary>
        /// Descripción del título
        /// </summary>
        public string Descripcion
        {
            get
            {
                return _HPrincipal.Values.Description;
            }
            set
            {
                _HPrincipal.Values.Description = value;
            }
        }

        /// <summary>
        /// Imagen de la ventana
        /// </summary>
        public Image Imagen
        {
            get
            {
                return _HPrincipal.Values.Image;
            }
            set
            {
                // A null image is stored as is; any other image is redrawn at 20x20 pixels through
                // PGUtilidades.GenerarBitmapDeImagen before going into the header.
                if (value == null)
                    _HPrincipal.Values.Image = value;
                else
                    _HPrincipal.Values.Image = PGUtilidades.GenerarBitmapDeImagen(value, new Size(20, 20));
            }
        }

        /// <summary>
        /// Especifica si ésta ventana debe preguntar antes de salir
        /// </summary>
        public bool PreguntarAlSalir
        {
            get
            {
                // Checked in FormClosing; each button clears it before calling Close, so the
                // question only appears when the dialog closes some other way, such as from the
                // title bar.
                return _PreguntarAlSalir;
            }
            set
            {
                _PreguntarAlSalir = value;
            }
        }

        /// <summary>
        /// Fixed caption text; Load compares Text against it to decide whether the caption still
        /// needs moving into the header.
        /// </summary>
        string _TextoVentana = PelveBex.Properties.Resources.PGDialogoModal_IntroducirInformacion;

        /// <summary>
        /// Control de ésta ventana
        /// </summary>
        public Control Control
        {
            get
            {
                // The hosted control is taken to be the panel's first child; an empty panel yields
                // null.
                if (_Panel.Controls.Count == 0)
                    return null;
                return _Panel.Controls[0];
            }
            set
            {
                // Reassigning the current control does nothing, and assigning null while the panel
                // is empty also returns here, since the getter returns null too.
                if (value == Control)
                    return;

                // A form can only be added as a child once it is not top-level; its border and,
                // for Krypton forms, its custom chrome are removed so it sits flush inside the
                // panel.
                if (value is Form)
                {
                    (value as Form).TopLevel = false;
                    (value as Form).FormBorderStyle = FormBorderStyle.None;
                    if (value is KryptonForm)
                        (value as KryptonForm).AllowFormChrome = false;
                }

                // Only these container types get the padding 10, 5, 5, 15 (left, top, right,
                // bottom); other controls keep their own.
                if (value is GestorClase || value is FlowLayoutPanel || value is TableLayoutPanel)
                    value.Padding = new Padding(10, 5, 5, 15);

                // Controls are only added here, never removed, and the getter keeps returning
                // index 0, the first control ever assigned.
                _Panel.Controls.Add(value);
                // AutoSize is set through the getter, so it applies to the panel's first child,
                // which is value on a first assignment.
                Control.AutoSize = true;
                // Show is needed for hosted forms, which stay hidden after being added.
                value.Show();
            }
        }
        #endregion

        /// <summary>
        /// Constructor por defecto
        /// </summary>
        public PGDialogoModal()
        {
            InitializeComponent();
            
            // The Imagen setter scales this to 20x20.
            this.Imagen = Properties.Resources.PeticionDatos;

            // Caps the dialog at the primary screen size minus 50 pixels wide and 100 high; on a
            // 1920x1080 screen that is 1870x980.
            Size sizeMaximo = Screen.PrimaryScreen.Bounds.Size;
            sizeMaximo.Width -= 50;
            sizeMaximo.Height -= 100;

            this.MaximumSize = sizeMaximo;
            // Form.ActiveForm is null when no form of the application is active, which leaves the
            // dialog without an owner.
            this.Owner = Form.ActiveForm;
        }

        /// <summary>
        /// Gestiona el evento cerrar de la ventana
        /// </summary>
        private void PGDialogoModal_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Confirmation path: Cancelar keeps the form open, No behaves like cancelling and Yes
            // like accepting, each subject to its handler's veto.
            if (_PreguntarAlSalir == true)
            {
                PGMessageBox.Resultado Resultado = PGMessageBox.PreguntarConCancelar(Properties.Resources.PGVentana_PreguntaCambiosNoGuardados);

                if (Resultado == PGMessageBox.Resultado.Cancelar)
                    e.Cancel = true;
                else if (Resultado == PGMessageBox.Resultado.No)
                {
                    // With no OnCancelar handler, answering No lets the close go ahead without
                    // changing DialogResult.
                    if (OnCancelar != null)
                    {
                        if (OnCancelar(this) == false)
                            e.Cancel = true;
                        else
                            this.DialogResult = DialogResult.Cancel;
                    }
                }
                else 
                {
                    // A missing OnAceptar handler counts as approval.
                    if (OnAceptar == null || OnAceptar(this))
                        this.DialogResult = DialogResult.OK;
                    else
                        e.Cancel = true;
                }
            }
            else
            {
                // Without the prompt, any close other than OK or the cancel button gives
                // OnCancelar a chance to veto; this includes the title bar and closes by Atras and
                // Siguiente, whose DialogResult is No or Yes. The cancel button is left out
                // because its click already raised OnCancelar.
                if (this.DialogResult != DialogResult.OK && _BotonPulsado != TBoton.Cancelar)
                    if (OnCancelar != null)
                    {
                        if (OnCancelar(this) == false)
                            e.Cancel = true;
                    }
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
        }

        private void _BAceptar_Click(object sender, EventArgs e)
        {
            // A GestorClase host validates its own fields; any other control goes through
            // Form.Validate, which validates the control losing focus.
            if (Control is GestorClase)
            {
                if (!(Control as GestorClase).ValidarCampos())
                    return;
            }
            else
            {
                if (!this.Validate())
                    return;
            }

            // OnAceptar runs only after validation passes and can still keep the dialog open.
            if (OnAceptar != null)
                if (OnAceptar(this) == false)
                    return;

            // DialogResult OK and the cleared prompt flag make FormClosing skip both the question
            // and OnCancelar.
            this.DialogResult = DialogResult.OK;
            _PreguntarAlSalir = false;

            _BotonPulsado = TBoton.Aceptar;
            this.Close();
        }

        private void _BCancelar_Click(object sender, EventArgs e)
        {
            // The handler runs before anything is set, so a veto leaves the form open in its
            // previous state.
            if (OnCancelar != null)
                if (OnCancelar(this) == false)
                    return;

            // Recording Cancelar before Close keeps FormClosing from raising OnCancelar a second
            // time.
            _BotonPulsado = TBoton.Cancelar;
            this.DialogResult = DialogResult.Cancel;
            PreguntarAlSalir = false;
            this.Close();
        }

        private void PGDialogoModal_Load(object sender, EventArgs e)
        {
            // Builds a 16x16 icon from the Editar image; the Icon is cloned before DestroyIcon
            // frees the handle, so the form keeps its own copy.
            IntPtr hIcono = PGUtilidades.GenerarBitmapDeImagen(Properties.Resources.Editar, new Size(16, 16)).GetHicon();
            Icon = Icon.FromHandle(hIcono).Clone() as Icon;
            PGUtilidades.User32.DestroyIcon(hIcono);
            _BCancelar.Values.Image = PGUtilidades.GenerarBitmapDeImagen(Properties.Resources.Cancelar, new Size(22, 22));

            // Every optional button starts hidden and Atras enabled, so each mode below only turns
            // on what it uses.
            _BAceptar.Visible = false;
            _BSiguiente.Visible = false;
            _BAtras.Visible = false;
            _BAtras.Enabled = true;

            if (Modo == TModo.Aceptar)
            {
                _BAceptar.Values.Image = PGUtilidades.GenerarBitmapDeImagen(Properties.Resources.Aceptar, new Size(22, 22));
                _BAceptar.Visible = true;
                // Centres the button: with a 400-wide panel and a 90-wide button, Left is 200 - 45
                // = 155.
                _BAceptar.Left = _PanelBotones.Width / 2 - _BAceptar.Width / 2;

                _BCancelar.Visible = false;
            }
            else if (Modo == TModo.AceptarCancelar)
            {
                _BAceptar.Values.Image = PGUtilidades.GenerarBitmapDeImagen(Properties.Resources.Aceptar, new Size(22, 22));
                _BAceptar.Visible = true;
                _BCancelar.Visible = true;
                // Cancelar sits 5 pixels right of Aceptar and takes its width; Aceptar at Left 200
                // with width 90 puts Cancelar at 295.
                _BCancelar.Left = _BAceptar.Right + 5;
                _BCancelar.Width = _BAceptar.Width;
            }
            else if (Modo == TModo.Siguiente)
            {
                _BSiguiente.Values.Image = PGUtilidades.GenerarBitmapDeImagen(Properties.Resources.FlechaDerecha, new Size(22, 22));
                _BSiguiente.Text = Properties.Resources.PGDialogoModal_BotonSiguiente;
                _BSiguiente.Visible = true;
                // Cancelar is placed beside Siguiente, while Atras keeps its designer position.
                _BCancelar.Left = _BSiguiente.Right + 5;
                _BCancelar.Width = _BSiguiente.Width;
                _BCancelar.Visible = true;
                _BAtras.Values.Image = PGUtilidades.GenerarBitmapDeImagen(Properties.Resources.FlechaIzquierda, new Size(22, 22));
                _BAtras.Visible = true;
                // Atras stays visible but disabled in this mode.
                _BAtras.Enabled = false;
            }
            else if (Modo == TModo.Atras_Siguiente)
            {
                _BAtras.Values.Image = PGUtilidades.GenerarBitmapDeImagen(Properties.Resources.FlechaIzquierda, new Size(22, 22));
                _BAtras.Visible = true;
                _BSiguiente.Values.Image = PGUtilidades.GenerarBitmapDeImagen(Properties.Resources.FlechaDerecha, new Size(22, 22));
                _BSiguiente.Text = Properties.Resources.PGDialogoModal_BotonSiguiente;
                _BSiguiente.Visible = true;
                _BCancelar.Left = _BSiguiente.Right + 5;
                _BCancelar.Width = _BSiguiente.Width;
                _BCancelar.Visible = true;
            }
            else if (Modo == TModo.Atras_Finalizar)
            {
                _BAtras.Values.Image = PGUtilidades.GenerarBitmapDeImagen(Properties.Resources.FlechaIzquierda, new Size(22, 22));
                _BAtras.Visible = true;
                _BSiguiente.Values.Image = PGUtilidades.GenerarBitmapDeImagen(Properties.Resources.Aceptar, new Size(22, 22));
                // Same layout as Atras_Siguiente, but the forward button shows the accept image
                // and the finish text.
                _BSiguiente.Text = Properties.Resources.PGDialogoModal_BotonFinalizar;
                _BSiguiente.Visible = true;
                _BCancelar.Left = _BSiguiente.Right + 5;
                _BCancelar.Width = _BSiguiente.Width;
                _BCancelar.Visible = true;
            }
            

            // The caption is moved into the header heading and replaced by the fixed text. Because
            // Load runs inside ShowDialog, this replaces a heading set earlier by Mostrar whenever
            // the caption still differs from _TextoVentana.
            if (this.Text != _TextoVentana)
            {
                Titulo = this.Text;
                this.Text = _TextoVentana;
            }
        }

        private void _BAtras_Click(object sender, EventArgs e)
        {
            if (OnAtras != null)
                if (!OnAtras(this))
                    return;

            _BotonPulsado = TBoton.Atras;
            // DialogResult.No is not Cancel, so Mostrar returns true; callers read BotonPulsado to
            // see that Atras was pressed.
            this.DialogResult = DialogResult.No;
            PreguntarAlSalir = false;
            this.Close();
        }

        private void _BSiguiente_Click(object sender, EventArgs e)
        {
            if (OnSiguiente != null)
                if (!OnSiguiente(this))
                    return;

            _BotonPulsado = TBoton.Siguiente;
            // Yes likewise makes Mostrar return true, with BotonPulsado set to Siguiente.
            this.DialogResult = DialogResult.Yes;
            PreguntarAlSalir = false;
            this.Close();
        }

        /// <summary>
        /// Simula un botón de aceptar
        /// </summary>
        public void SalirDesdeControl()
        {
            // Same checks in the same order as the accept button, for hosted controls that want to
            // close the dialog as accepted.
            if (Control is GestorClase)
            {
                if (!(Control as GestorClase).ValidarCampos())
                    return;
            }
            else
            {
                if (!this.Validate())
                    return;
            }

            if (OnAceptar != null)
                if (OnAceptar(this) == false)
                    return;

            this.DialogResult = DialogResult.OK;
            _PreguntarAlSalir = false;

            _BotonPulsado = TBoton.Aceptar;
            this.Close();
        }

        /// <summary>
        /// Muestra la ventana modal que contiene el control que se indica.
        /// </summary>
        public bool Mostrar(string titulo, string descripcion, Control control)
        {
            // Passing null keeps the current Modo.
            return Mostrar(titulo, descripcion, control, null);
        }

        /// <summary>
        /// Muestra la ventana modal que contiene el control que se indica.
        /// </summary>
        public bool Mostrar(string titulo, string descripcion, Control control, TModo? modo)
        {
            // Header, hosted control and mode are all set before ShowDialog, so Load sees the
            // final Modo.
            Titulo = titulo;
            Descripcion = descripcion;
            Control = control;
            if (modo != null)
                Modo = (TModo)modo;

            // Blocks until the form closes.
            this.ShowDialog();
            // Only DialogResult.Cancel counts as failure; OK, Yes from Siguiente and No from Atras
            // all return true.
            return this.DialogResult != DialogResult.Cancel;
        }
    }
}
