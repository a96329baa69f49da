/*
 * Turns a PGConfigBuscador into a search panel and reads what the user entered back into it.
 * EscribirConfiguracion builds one check button per display mode and fills _GCCamposBusqueda with
 * one editor per configurable field, naming each editor by its position ("0", "1", ...). It also
 * sets the initial values, the order options and which boxes are expanded, and it remembers the
 * config so that a second call with the same instance does nothing. LeerConfiguracion and
 * EscribirValoresBusqueda rely on those position names, so EscribirConfiguracion must run first
 * with the same field list. Mode changes come from _CheckSet and are passed on through
 * ModoVisualizacionCambiado. The intermediate list is kept in _ListaIntermedia and edited in a
 * modal grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BD;
using ComponentFactory.Krypton.Toolkit;
using PelveBex.Clases.Areas.PGBuscador;
using PelveBex.Clases.Areas.PGConfigInforme;
using PelveBex.ToolTip;

namespace PelveBex.Controles {
    public partial class PGControlBusqueda : System.Windows.Forms.UserControl {

        /// <summary>
        /// Representa el modo de visualización que se ha marcado
        /// </summary>
        public PGModoVisualizacionBuscador ModoVisualizacionActual {
            // Returns the mode stored in the Tag of the checked button. It is null when no button
            // is checked or when the Tag is not a PGModoVisualizacionBuscador.
            get {
                if (_CheckSet.CheckedButton == null) {
                    return null;
                } else {
                    return _CheckSet.CheckedButton.Tag as PGModoVisualizacionBuscador;
                }
            }
            // Setting null unchecks every button and raises no event. Setting a mode selects the
            // button that carries it and then raises ModoVisualizacionCambiado.
            set {
                //Desactivar todos los modos
                if (value == null) {
                    _CheckSet.CheckedButton = null;
                } else {
                    //Buscar control asociado
                    foreach (System.Windows.Forms.Control ctl in _FLModos.Controls) {
                        // Tag is typed object, so this compares references. Only the exact mode
                        // instance that EscribirConfiguracion attached will match.
                        if (ctl.Tag == value) {
                            _CheckSet.CheckedButton = ctl as KryptonCheckButton;
                            break;
                        }
                    }
                    //Lanzar evento de cambio
                    if (ModoVisualizacionCambiado != null) {
                        // The event fires with the requested value even if no button in _FLModos
                        // carries it, and even if that mode was already checked.
                        ModoVisualizacionCambiado(this, value);
                    }
                }
            }
        }

        /// <summary>
        /// Define evento que salta al cambiar el modo de visualización
        /// </summary>
        /// <param name="sender">Objeto que provoca el evento</param>
        /// <param name="modo">Modo de visualización</param>
        public delegate void Delegate_ModoVisualizacionCambiado(Object sender, PGModoVisualizacionBuscador modo);

        /// <summary>
        /// Gives callers the same field editor that EscribirConfiguracion fills and that
        /// LeerConfiguracion reads.
        /// </summary>
        public GestorClase GestorClase {
            get {
                return _GCCamposBusqueda;
            }
        }

        /// <summary>
        /// Active means expanded, so this is the inverse of Collapsed. LeerConfiguracion copies
        /// this flag into the config.
        /// </summary>
        private Boolean BusquedaPorCamposActiva {
            get {
                return !_CajaBusquedaPorCampos.Collapsed;
            }
            set {
                _CajaBusquedaPorCampos.Collapsed = !value;
            }
        }

        private Boolean BusquedaGlobalActiva {
            get {
                return !_CajaBusquedaGlobal.Collapsed;
            }
            set {
                _CajaBusquedaGlobal.Collapsed = !value;
            }
        }

        private Boolean BusquedaListaIntermediaActiva {
            get {
                return !_CajaListaIntermedia.Collapsed;
            }
            set {
                _CajaListaIntermedia.Collapsed = !value;
            }
        }

        /// <summary>
        /// Visibility is separate from being active. A hidden box can still be expanded, and then
        /// it is still reported as active.
        /// </summary>
        private Boolean BusquedaPorCamposVisible {
            get {
                return _CajaBusquedaPorCampos.Visible;
            }
            set {
                _CajaBusquedaPorCampos.Visible = value;
            }
        }

        private Boolean BusquedaGlobalVisible {
            get {
                return _CajaBusquedaGlobal.Visible;
            }
            set {
                _CajaBusquedaGlobal.Visible = value;
            }
        }

        private Boolean BusquedaListaIntermediaVisible {
            get {
                return _CajaListaIntermedia.Visible;
            }
            set {
                _CajaListaIntermedia.Visible = value;
            }
        }
        /// <summary>
        /// The last config written by EscribirConfiguracion. It is set only after every step there
        /// has finished.
        /// </summary>
        private PGConfigBuscador _ConfiguracionActual;

        public PGControlBusqueda() {
            InitializeComponent();

            //Ocultar las cajas que no se muestran
            _CajaBusquedaGlobal.Collapsed = false;
            // The field and option boxes start collapsed, while the global and mode boxes start
            // expanded. EscribirConfiguracion later changes the field and global boxes from the
            // config, but it never changes the mode or option boxes.
            _CajaBusquedaPorCampos.Collapsed = true;
            _CajaModosVisualizacion.Collapsed = false;
            _CajaOpciones.Collapsed = true;
        }

        /// <summary>
        /// Escribe la configuración al control
        /// </summary>
        /// <param name="config">Configuración</param>
        public void EscribirConfiguracion(PGConfigBuscador config) {
            //Comparar que la configuración entregada sea diferente a la actual para evitar
            //cambios innecesarios
            if (config == _ConfiguracionActual) {
                // The check is by reference, so passing the same instance again skips the rebuild
                // even if its contents have changed. A null config also returns here while nothing
                // has been written yet.
                return;
            }

            //Limpiar modos de visualización
            Int32 totalModos = config.ModosVisualizacion.Count;
            if (totalModos == 0) {
                // The method throws before anything is cleared, so the controls keep their
                // previous modes and fields.
                throw new Exception("No se han definido modos de visualización para el buscador.");
            }

            // With a single mode there is nothing to choose, so the box is hidden. Its button is
            // still created and checked.
            if (totalModos == 1) {
                _CajaModosVisualizacion.Visible = false;
            } else {
                _CajaModosVisualizacion.Visible = true;
            }

            // The buttons from the previous config, including the designer's _EjemploBotonModo on
            // the first call, are removed from both the panel and the check set before the
            // rebuild.
            _FLModos.Controls.Clear();
            _CheckSet.CheckButtons.Clear();
            _CheckSet.CheckedButton = null;
            // n counts the modes so that only the first one (n == 0) starts checked.
            Int32 n = 0;
            foreach (PGModoVisualizacionBuscador modo in config.ModosVisualizacion) {
                //Añadir botón de modo visualización
                KryptonCheckButton boton = new KryptonCheckButton();
                boton.Name = "Boton_" + modo.Nombre;
                boton.TabStop = false;
                boton.Size = new System.Drawing.Size(65, 78);
                boton.StateCommon.Content.LongText.TextH =
                    ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Far;
                boton.StateCommon.Content.LongText.TextV =
                    ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Far;
                boton.StateCommon.Content.ShortText.Font =
                    new System.Drawing.Font("Segoe UI", 8.25F,
                        System.Drawing.FontStyle.Regular,
                        System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                boton.StateCommon.Content.ShortText.MultiLineH =
                    ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
                boton.StateCommon.Content.ShortText.TextH =
                    ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
                boton.StateCommon.Content.ShortText.TextV =
                    ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Far;
                boton.StateCommon.Content.Padding = new System.Windows.Forms.Padding(-2);
                String linea1, linea2;
                // The mode name is split into two lines so the label fits under the 40x40 image.
                PGUtilidades.DividirCadena(modo.Nombre, out linea1, out linea2);
                boton.Text = linea1 + "\r\n" + linea2;
                boton.Checked = n == 0;

                //Asociar el tag del control al modo para poder recuperarlo más adelante
                boton.Tag = modo;

                //Asignar manejador para cambio de modo
                boton.Click += RadioButton_ModoVisualizacion_Click;

                // The button gets a 40x40 image, and the tooltip gets a larger 64x64 copy of the
                // same image.
                boton.Values.Image = PGUtilidades.GenerarBitmapDeImagen(modo.Imagen, new System.Drawing.Size(40, 40));
                using (PGToolTip tt = new PGToolTip()) {
                    tt.SetToolTip(boton, modo.Descripcion, modo.Nombre,
                        PGUtilidades.GenerarBitmapDeImagen(modo.Imagen, new System.Drawing.Size(64, 64)));

                    _CheckSet.CheckButtons.Add(boton);
                    _FLModos.Controls.Add(boton);

                    if (n == 0) {
                        // Setting CheckedButton here can raise CheckedButtonChanged. The designer
                        // wires that event to RadioButton_ModoVisualizacion_Click, which in turn
                        // raises ModoVisualizacionCambiado for the first mode.
                        _CheckSet.CheckedButton = boton;
                    }

                    n++;
                }


            }


            //Mostrar u ocultar el control de la lista intermedia
            BusquedaListaIntermediaVisible = config.BusquedaListaIntermedia != null;

            if (BusquedaListaIntermediaVisible) {
                //Facilitar un botón para indicar la búsqueda intermedia si el buscador asociado
                //está configurada
                if (config.BusquedaListaIntermedia == PGConfigBuscador.TipoBusquedaListaIntermedia.Trabajador) {
                    // Only the Trabajador type assigns a searcher. Any other type leaves
                    // _BuscadorListaIntermedia as it was, which is what panel_BotonNuevoPulsado
                    // will later use.
                    _BuscadorListaIntermedia = PGConfigBuscador.BuscadorListaIntermediaTrabajadores;
                }

                // The designer's label text is saved once as the format string. Later calls then
                // format the original text rather than a label that was already formatted.
                if (String.IsNullOrEmpty(_TextoOriginalListaIntermedia)) {
                    _TextoOriginalListaIntermedia = _LListaIntermedia.Text;
                }
                // _ListaIntermedia is not cleared when a new config is written, so the count shown
                // carries over. For example, three items kept from a previous config still show 3.
                _LListaIntermedia.Text = String.Format(_TextoOriginalListaIntermedia, _ListaIntermedia.Count);

                _BEditarListaIntermedia.Values.Image = PGUtilidades.GenerarBitmapDeImagen(PelveBex.Properties.Resources.Buscar, new System.Drawing.Size(40, 40));
                // Removing the handler before adding it keeps exactly one subscription. Without
                // the removal, each call would add another handler and one click would open the
                // dialog several times.
                _BEditarListaIntermedia.Click -= _BEditarListaIntermedia_Click;
                _BEditarListaIntermedia.Click += _BEditarListaIntermedia_Click;
            }

            //Crear campos de búsqueda
            n = 0;
            _GCCamposBusqueda.Configuracion.Clear();
            _GCCamposBusqueda.SuspenderRepintado = true;
            _GCCamposBusqueda.Configuracion.Clear();
            _GCCamposBusqueda.MostrarErrorProvider = false;

            //Indicar nombres de control para poder asocistarlos
            foreach (PGCampoBusqueda campo in
                    config.CamposBusqueda.Where(x => x.Configurable)) {
                //Crear campo dependiendo del tipo 
                if (campo is PGCampoBusqueda_Cadena) {
                    GestorClase.CampoTexto campoTexto =
                        new GestorClase.CampoTexto(campo.Titulo, n.ToString(),
                        campo.TextoAyuda, false);
                    campoTexto.TipoBase = campo.TipoValor;
                    campoTexto.Obligatorio = campo.Obligatorio;
                    _GCCamposBusqueda.Configuracion.Add(campoTexto);
                } else if (campo is PGCampoBusqueda_Numero) {
                    //Almacenar campo convertido da campo número
                    PGCampoBusqueda_Numero campoConvertido =
                        campo as PGCampoBusqueda_Numero;

                    GestorClase.CampoNumero campoTexto =
                        new GestorClase.CampoNumero(campo.Titulo, n.ToString(),
                        campo.TextoAyuda, false);
                    campoTexto.TipoBase = campo.TipoValor;
                    campoTexto.Obligatorio = campo.Obligatorio;
                    // Decimal allows decimals and negatives, Entero allows only negatives, and
                    // Natural allows neither. Any other value leaves the CampoNumero defaults in
                    // place.
                    switch (campoConvertido.Tipo) {
                        case PGCampoBusqueda_Numero.TipoNumero.Decimal:
                            campoTexto.PermitirDecimales = true;
                            campoTexto.PermitirNegativos = true;
                            break;
                        case PGCampoBusqueda_Numero.TipoNumero.Entero:
                            campoTexto.PermitirDecimales = false;
                            campoTexto.PermitirNegativos = true;
                            break;
                        case PGCampoBusqueda_Numero.TipoNumero.Natural:
                            campoTexto.PermitirDecimales = false;
                            campoTexto.PermitirNegativos = false;
                            break;
                    }

                    //Facilitar valor inicial si lo hubiera
                    if (campo.Valores.Count > 0) {
                        try {
                            campoTexto.Valor = (Int32)campo.Valores[0];
                        } catch {
                            //No hacemos nada
                        }
                    }

                    _GCCamposBusqueda.Configuracion.Add(campoTexto);
                } else if (campo is PGCampoBusqueda_SiNo) {
                    GestorClase.CampoSiNo campoSiNo =
                        new GestorClase.CampoSiNo(campo.Titulo, n.ToString(),
                        campo.TextoAyuda, false);
                    campoSiNo.TipoBase = campo.TipoValor;
                    campoSiNo.Obligatorio = campo.Obligatorio;

                    _GCCamposBusqueda.Configuracion.Add(campoSiNo);
                } else if (campo is PGCampoBusqueda_Fecha) {
                    PGCampoBusqueda_Fecha grupoFechaCampo =
                        campo as PGCampoBusqueda_Fecha;

                    GestorClase.CampoFecha campoFecha =
                        new GestorClase.CampoFecha(campo.Titulo, n.ToString(),
                        campo.TextoAyuda, false);
                    campoFecha.FormatoDateTime = grupoFechaCampo.Formato;
                    // The check lets a date be left empty. Mandatory dates hide the check, so a
                    // value must always be given.
                    campoFecha.MostrarCheck = true;
                    campoFecha.TipoBase = campo.TipoValor;
                    campoFecha.Obligatorio = campo.Obligatorio;
                    if (campo.Obligatorio) {
                        campoFecha.MostrarCheck = false;
                    }
                    _GCCamposBusqueda.Configuracion.Add(campoFecha);
                } else if (campo is PGCampoBusqueda_RangoFecha) {
                    PGCampoBusqueda_RangoFecha grupoFechaRangoCampos =
                        campo as PGCampoBusqueda_RangoFecha;

                    GestorClase.CampoRangoFecha campoFechaRango =
                        new GestorClase.CampoRangoFecha(campo.Titulo, n.ToString(),
                        campo.TextoAyuda, false);
                    campoFechaRango.FormatoDateTime = grupoFechaRangoCampos.Formato;
                    // The range is laid out in a column. Both ends can be left empty unless the
                    // field is mandatory, in which case both checks are hidden.
                    campoFechaRango.EnColumna = true;
                    campoFechaRango.MostrarCheckDesde = true;
                    campoFechaRango.MostrarCheckHasta = true;
                    campoFechaRango.Obligatorio = campo.Obligatorio;
                    if (campo.Obligatorio) {
                        campoFechaRango.MostrarCheckDesde = false;
                        campoFechaRango.MostrarCheckHasta = false;
                    }
                    campoFechaRango.TipoBase = campo.TipoValor;
                    _GCCamposBusqueda.Configuracion.Add(campoFechaRango);
                } else if (campo is PGCampoBusqueda_ComboBox) {
                    PGCampoBusqueda_ComboBox campoComboBox =
                        campo as PGCampoBusqueda_ComboBox;

                    // Multi-select combos use CampoComboCheck and single-select combos use
                    // CampoCombo. Both are bound to the field's DataSource, DisplayMember and
                    // ValueMember.
                    if (campoComboBox.PermitirMultiplesValores) {
                        GestorClase.CampoComboCheck campoCombo =
                            new GestorClase.CampoComboCheck(campo.Titulo, n.ToString(),
                            campo.TextoAyuda, campoComboBox.DataSource,
                            campoComboBox.DisplayMember, campoComboBox.ValueMember, false);
                        campoCombo.TipoBase = campo.TipoValor;
                        campoCombo.Obligatorio = campo.Obligatorio;
                        _GCCamposBusqueda.Configuracion.Add(campoCombo);
                    } else {
                        GestorClase.CampoCombo campoCombo =
                            new GestorClase.CampoCombo(campo.Titulo, n.ToString(),
                            campo.TextoAyuda, campoComboBox.DataSource,
                            campoComboBox.DisplayMember, campoComboBox.ValueMember, false);
                        campoCombo.TipoBase = campo.TipoValor;
                        campoCombo.Obligatorio = campo.Obligatorio;
                        _GCCamposBusqueda.Configuracion.Add(campoCombo);
                    }
                } else {
                    GestorClase.CampoTexto campoTexto =
                        new GestorClase.CampoTexto(campo.Titulo, n.ToString(),
                        campo.TextoAyuda, false);
                    campoTexto.TipoBase = campo.TipoValor;
                    campoTexto.Obligatorio = campo.Obligatorio;
                    _GCCamposBusqueda.Configuracion.Add(campoTexto);
                }

                n++;
            }

            //Generar los campos
            n = 0;
            // From here CampoNombre(n) finds the editors that were just added, in the same order.
            _GCCamposBusqueda.SuspenderRepintado = false;
            foreach (PGCampoBusqueda campo in
                    config.CamposBusqueda.Where(x => x.Configurable)) {
                //Copiar valores especiales
                if (campo is PGCampoBusqueda_ComboBox) {
                    if ((campo as PGCampoBusqueda_ComboBox).PermitirMultiplesValores) {
                        // A multi-select combo receives the whole Valores collection, while a
                        // single-select combo receives only Valor.
                        _GCCamposBusqueda.CampoNombre(n.ToString()).Valor = campo.Valores;
                    } else {
                        _GCCamposBusqueda.CampoNombre(n.ToString()).Valor = campo.Valor;
                    }
                } else if (campo is PGCampoBusqueda_RangoFecha) {
                    // An Int32 is cast to TipoRangoEspecial, so a stored integer is read as that
                    // enum member. CalculaValorFecha then turns the special range into the value
                    // the editor is given.
                    if (campo.Valor is PGConfigInforme.TipoRangoEspecial || campo.Valor is Int32) {
                        _GCCamposBusqueda.CampoNombre(n.ToString()).Valor =
                            PGConfigInforme.CalculaValorFecha((PGConfigInforme.TipoRangoEspecial)campo.Valor);
                    } else {
                        _GCCamposBusqueda.CampoNombre(n.ToString()).Valor = campo.Valor;
                    }
                } else {
                    _GCCamposBusqueda.CampoNombre(n.ToString()).Valor = campo.Valor;
                }
                n++;
            }

            //Escribir control de texto
            _EGlobal.Text = "";
            _ELimiteResultados.Text = config.LimiteResultados.ToString();

            //Forzar creación del display member
            _CBCampoOrden.CreateControl();
            // Only result fields with Mostrar set are offered for ordering. Each shows its Titulo,
            // and its Campo is used as the value.
            _CBCampoOrden.DataSource = config.CamposResultado.Where(o => o.Mostrar).ToList();
            _CBCampoOrden.DisplayMember = "Titulo";
            _CBCampoOrden.ValueMember = "Campo";

            //Seleccionar eleemnto marcado
            if (config.CampoOrden == null) {
                // Selecting index 0 needs at least one shown result field. On an empty list,
                // ComboBox throws ArgumentOutOfRangeException.
                _CBCampoOrden.SelectedIndex = 0;
            } else {
                // SelectedValue matches config.CampoOrden against the Campo of each entry.
                _CBCampoOrden.SelectedValue = config.CampoOrden;
            }

            //Escribir ordenación
            _RBAscendente.Checked = config.OrdenarAscendente;
            _RBDescendente.Checked = !config.OrdenarAscendente;

            //Indicar tipos de búsquedas activas y visibles
            BusquedaPorCamposActiva = config.BusquedaPorCamposActiva;
            BusquedaGlobalActiva = config.BusquedaGlobalActiva;

            //Mostrar u ocultar las cajas
            BusquedaPorCamposVisible = config.BusquedaPorCamposVisible;
            BusquedaGlobalVisible = config.BusquedaGlobalVisible;

            //Asociar configuración para las siguientes operaciones
            _ConfiguracionActual = config;

            // Each arrow shows the box's current state: down when it is collapsed and up when it
            // is expanded.
            if (_CajaBusquedaGlobal.Collapsed) {
                _BPlegarBusquedaGlobal.Type = PaletteButtonSpecStyle.ArrowDown;
            } else {
                _BPlegarBusquedaGlobal.Type = PaletteButtonSpecStyle.ArrowUp;
            }

            if (_CajaBusquedaPorCampos.Collapsed) {
                _BPlegarBusquedaPorCampos.Type = PaletteButtonSpecStyle.ArrowDown;
            } else {
                _BPlegarBusquedaPorCampos.Type = PaletteButtonSpecStyle.ArrowUp;
            }

            if (_CajaModosVisualizacion.Collapsed) {
                _BPlegarModosVisualizacion.Type = PaletteButtonSpecStyle.ArrowDown;
            } else {
                _BPlegarModosVisualizacion.Type = PaletteButtonSpecStyle.ArrowUp;
            }

            if (_CajaOpciones.Collapsed) {
                _BPlegarOpciones.Type = PaletteButtonSpecStyle.ArrowDown;
            } else {
                _BPlegarOpciones.Type = PaletteButtonSpecStyle.ArrowUp;
            }

            // Forces the field panel to repaint after its editors were replaced.
            _CajaBusquedaPorCampos.Panel.Invalidate();
        }

        /// <summary>
        /// Lee la configuración del control
        /// </summary>
        /// <param name="config">Configuración</param>
        public void LeerConfiguracion(PGConfigBuscador config) {
            // The global text is copied first, before validation, so it is stored whatever the
            // validation result.
            config.ValorBusquedaGlobal = _EGlobal.Text;

            //Validar campos
            if (!_GCCamposBusqueda.ValidarCampos()) {
                //Generar cadena de errores y mostrella en un cuadro de mensaje
                System.Text.StringBuilder errores = new System.Text.StringBuilder("");
                foreach (String error in _GCCamposBusqueda.DarErroresValidacion()) {
                    errores.Append(error);
                }

                PGMessageBox.Error(errores.ToString(), "Error");
            }

            //Escribir campos de búsqueda
            Int32 n = 0;
            // The same filter and order as in EscribirConfiguracion. config must list the same
            // configurable fields in the same order as the config that was written, or
            // CampoNombre(n) resolves to another field's editor.
            foreach (PGCampoBusqueda campo in
                    config.CamposBusqueda.Where(x => x.Configurable)) {
                //Asociar valores en campos concretos
                if (campo is PGCampoBusqueda_ComboBox) {
                    if ((campo as PGCampoBusqueda_ComboBox).PermitirMultiplesValores) {
                        // With the Contiene operator the chosen texts are stored. With any other
                        // operator the chosen values are stored.
                        if (campo.Operador == PGCampoBusqueda.TipoOperadorCampoBusqueda.Contiene) {
                            campo.Valores =
                                (_GCCamposBusqueda.CampoNombre(n.ToString()) as GestorClase.CampoComboCheck).ValoresTexto;
                        } else {
                            campo.Valores =
                                (_GCCamposBusqueda.CampoNombre(n.ToString()) as GestorClase.CampoComboCheck).Valores;
                        }
                    } else {
                        campo.Valor = _GCCamposBusqueda.CampoNombre(n.ToString()).Valor;
                    }
                } else {
                    campo.Valor = _GCCamposBusqueda.CampoNombre(n.ToString()).Valor;
                }

                n++;
            }

            //Verificar que los campos no configurables que sean de tipo fecha que tengan asociado del
            //rango de fecha especial se sustituye por el valor que le corresponde
            foreach (PGCampoBusqueda campo in
                    config.CamposBusqueda.Where(x => !x.Configurable && x is PGCampoBusqueda_RangoFecha)) {
                // Non-configurable date ranges that still hold a special range, or an Int32 read
                // as one, are replaced by the value CalculaValorFecha computes for it.
                if (campo.Valor is PGConfigInforme.TipoRangoEspecial || campo.Valor is Int32) { 
                    campo.Valor = PGConfigInforme.CalculaValorFecha((PGConfigInforme.TipoRangoEspecial)campo.Valor);
                }
            }

            //Limite resultados
            try {
                // Text that is empty, not numeric or too large for Int32 stores -1 instead. For
                // example, "50" gives 50 and "abc" gives -1.
                config.ModificarLimiteResultados(Int32.Parse(_ELimiteResultados.Text));
            } catch (Exception) {
                //Valor de límite incorrecto
                config.ModificarLimiteResultados(-1);
            }


            //Campo de ordenación
            if (_CBCampoOrden.SelectedItem != null) {
                // With nothing selected, config keeps its previous CampoOrden.
                config.CampoOrden = (_CBCampoOrden.SelectedItem as PGCampoResultado).Campo;
            }

            //Ordenar ascendetemente
            config.OrdenarAscendente = _RBAscendente.Checked;

            //Indicaciones de pasado de parámetros
            config.BusquedaPorCamposActiva = BusquedaPorCamposActiva;
            // The collapse state of the field and global boxes is passed back as the active flags.
            config.BusquedaGlobalActiva = BusquedaGlobalActiva;

            //Añadir elementos de la lista intermedia para la búsqueda
            config.ContenidoListaIntermedia = "";
            // Only the texts are joined, with ";" between them. For example, items "A" and "B"
            // give "A;B", and an empty list gives "".
            foreach (ParCombo item in _ListaIntermedia) {
                if (!String.IsNullOrEmpty(config.ContenidoListaIntermedia)) {
                    config.ContenidoListaIntermedia += ";";
                }
                config.ContenidoListaIntermedia += item.Texto;
            }
        }

        /// <summary>
        /// Escribe los valores que se hayan pasado en el campo de búsqueda 
        /// para que sean inicialmente mostrados
        /// </summary>
        /// <param name="config">Configuración</param>
        public void EscribirValoresBusqueda(PGConfigBuscador config) {
            // Needs the editors built by EscribirConfiguracion for this same field list.
            Int32 n = 0;
            // Positions here count fields with Configurable, as when the controls were created, so
            // the n-th configurable field goes to the n-th entry of GestorClase.
            foreach (PGCampoBusqueda campo in config.CamposBusqueda) {
                if (campo.Configurable) {
                    // The indexer is positional here, while the other methods look editors up by
                    // the name n.ToString().
                    _GCCamposBusqueda[n].Valor = campo.Valor;
                    n++;
                }
            }

            // Until this call the values are only stored in the editor entries. This call pushes
            // them into the visible controls.
            _GCCamposBusqueda.EscribirDatosEnControles();
        }

        /// <summary>
        /// Reached from _CheckSet.CheckedButtonChanged (wired in the designer) and from each mode
        /// button's Click.
        /// </summary>
        private void RadioButton_ModoVisualizacion_Click(object sender, System.EventArgs e) {
            KryptonCheckSet checkSet = _CheckSet;
            //Verificar que no sea un deschequeo de control (null)
            if (checkSet == null || checkSet.CheckedButton == null) {
                return;
            }

            // Goes through the setter, which selects the matching button and raises
            // ModoVisualizacionCambiado.
            ModoVisualizacionActual = checkSet.CheckedButton.Tag as PGModoVisualizacionBuscador;
        }

        /// <summary>
        /// Subscribers receive this control and the selected mode.
        /// </summary>
        public event Delegate_ModoVisualizacionCambiado ModoVisualizacionCambiado;

        /// <summary>
        /// Buscador asociado a la lista intermedia
        /// </summary>
        private PGConfigBuscador _BuscadorListaIntermedia;


        /// <summary>
        /// Guarda el texto original de la búsqueda intermedia
        /// </summary>
        private String _TextoOriginalListaIntermedia = "";

        /// <summary>
        /// Guarda los valores de la lista intermedia pagados
        /// </summary>
        private List<ParCombo> _ListaIntermedia = new List<ParCombo>();
        private void _BEditarListaIntermedia_Click(object sender, System.EventArgs e) {

            //Mostrar panel de control
            PGControlPanelGestion panel = new PGControlPanelGestion();
            panel.BotonEditarVisible = false;
            panel.Titulo = PelveBex.Properties.Resources.PGControlBusqueda_ListaValores;
            panel.Descripcion = "";
            panel.Width = 350;
            panel.BotonEliminarPulsado += panel_BotonEliminarPulsado;
            panel.BotonNuevoPulsado += panel_BotonNuevoPulsado;


            PGDataGridEnPanel _DGLista = new PGDataGridEnPanel();
            KryptonDataGridViewTextBoxColumn col_nombre = new KryptonDataGridViewTextBoxColumn();
            col_nombre.Name = "Col_Nombre";
            col_nombre.HeaderText = PelveBex.Properties.Resources.PGControlBusqueda_CampoListaNombre;
            col_nombre.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            _DGLista.Columns.Add(col_nombre);

            // The add and remove handlers look the grid up as the panel's Controls[1], so they
            // depend on the grid being the panel's second child.
            panel.Controls.Add(_DGLista);
            _DGLista.Dock = System.Windows.Forms.DockStyle.Fill;


            //Añadir elementos existentes
            foreach (ParCombo item in _ListaIntermedia) {
                // Rows.Add(1) returns the index of the new row, and that row is then filled from
                // the item.
                InsertarFilaListaIntermedia(_DGLista.Rows[_DGLista.Rows.Add(1)],
                    item);
            }

            //Mostrar panel

            PGDialogoModal ventana = new PGDialogoModal();
            // Mostrar returns true when the dialog is accepted. On any other result the existing
            // list and label are left unchanged.
            if (ventana.Mostrar(PelveBex.Properties.Resources.PGControlBusqueda_EditarListaElementos, "", panel)) {
                //Guardar valores
                _ListaIntermedia = new List<ParCombo>();
                foreach (System.Windows.Forms.DataGridViewRow row in _DGLista.Rows) {
                    // Each item is rebuilt from the cell text and from the id kept in the row's
                    // Tag. The Tag is set by InsertarFilaListaIntermedia.
                    _ListaIntermedia.Add(new ParCombo(row.Cells[0].Value.ToString(), (Int32)row.Tag));
                }

                // Formats the saved original label text with the new item count.
                _LListaIntermedia.Text = String.Format(_TextoOriginalListaIntermedia, _ListaIntermedia.Count);
            }

            // The dialog is disposed whether it was accepted or not.
            ventana.Dispose();
        }

        /// <summary>
        /// Inserta una fila a la lista intermedia
        /// </summary>
        /// <param name="row">Fila a rellenar</param>
        /// <param name="item">Objeto que se inserta</param>
        private static void InsertarFilaListaIntermedia(System.Windows.Forms.DataGridViewRow row, ParCombo item) {
            row.Tag = item.Valor;
            row.Cells["Col_Nombre"].Value = item.Texto;
        }

        private void panel_BotonNuevoPulsado(object sender) {
            //Añadir filas en la lista

            PGDataGridEnPanel grid =
                (sender as PGControlPanelGestion).Controls[1] as PGDataGridEnPanel;
            // Opens a modal search using the searcher chosen in EscribirConfiguracion. A null
            // result means nothing was chosen, and the grid is left as it is.
            List<Int32> lista = PGFContenedorCliente.IContenedorCliente.BuscarElementosModal
                (_BuscadorListaIntermedia);

            if (lista == null) {
                return;
            }

            //Buscar entidades asociadas e ir añadiéndolos a la lista
            using (BDDataContext dbContext = new BDDataContext()) {
                foreach (int id in lista) {

                    //Solo insertar si no existe ya el valor en la lista 
                    bool existe = false;
                    // Scans the existing rows so that ids already listed are skipped. For example,
                    // with rows 5 and 8 and a search result of 8 and 9, only 9 is added.
                    foreach (System.Windows.Forms.DataGridViewRow rowFinal in grid.Rows) {
                        if ((int)rowFinal.Tag == id) {
                            existe = true;
                            break;
                        }
                    }

                    if (!existe) {
                        //Buscar elemento y añadir al grid
                        PAC_Persona pac = dbContext.PAC_Personas.FirstOrDefault(x => x.ID == id);
                        // An id with no matching person is skipped without any notice.
                        if (pac != null) {
                            InsertarFilaListaIntermedia(grid.Rows[grid.Rows.Add(1)],
                                new ParCombo(pac.NombreCompleto, pac.ID));
                        }
                    }
                }
            }
        }

        private void panel_BotonEliminarPulsado(object sender) {
            //Este método se ejecutará cuando se pulse el botón de eliminar
            //en la lista de campos
            PGDataGridEnPanel grid =
                (sender as PGControlPanelGestion).Controls[1] as PGDataGridEnPanel;
            // The method returns when no row is selected. When several rows are selected, only the
            // first selected row is removed.
            if (grid.SelectedRows.Count == 0) {
                return;
            }

            if (grid.SelectedRows[0].Index < 0) {
                return;
            }

            grid.Rows.Remove(grid.SelectedRows[0]);
        }
    }
}
