/*
 * Keeps a list of field definitions (Configuracion) matched to a data source, validates the values
 * those fields hold and passes them back to the source. The data source is either a class's public
 * instance properties or a DataTable's columns. ActualizarEstructura creates fields for new names,
 * drops fields whose names have disappeared and then re-lays them out. LeerDatosDeControles
 * validates first and then hands each visible, bound value to SetPropiedadObjeto. Field events for
 * value changes, new elements, validation and buttons pass through the Generar* methods into the
 * control's own events, and the container-level ones are muted while updates are suspended. The
 * nested abstract Campo holds the state every field kind shares and owns its label and value
 * controls, which Destruir and MiDispose release when the control is disposed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;
using ComponentFactory.Krypton.Toolkit;
using System.Linq;
using System.Data.Linq.Mapping;
using System.Xml.Serialization;

namespace PelveBex
{

    public partial class GestorClase : UserControl, ISupportInitialize
    {
        //***FUNCIONES***
        internal void ActualizarEstructura()
        {
            // With no data source every field is dropped and the layout is still recomputed before
            // returning early.
            if (_OrigenDatos is null)
            {
                Configuracion.Clear();
                ActualizarPosicionCampos();
                return;
            }
            // Fields are matched to properties by exact, case-sensitive name. Example: properties
            // A and B with fields B and C gives CrearCampo for A, removes C and leaves B
            // untouched.
            if (_OrigenDatos is OrigenDatos_Objeto)
            {
                OrigenDatos_Objeto od = _OrigenDatos as OrigenDatos_Objeto;
                // Properties are kept when they have a public getter that is not static.
                var infos = od.ClaseOrigen.GetProperties().Where(prop => prop.GetGetMethod() != null && prop.GetGetMethod().IsStatic == false);
                // infos is a lazy LINQ query, so the removal loop below enumerates it again and
                // calls GetProperties a second time.
                foreach (PropertyInfo info in infos)
                {
                    Boolean encontrado = false;
                    foreach (Campo c in Configuracion)
                    {
                        if (c.Nombre == info.Name)
                        {
                            encontrado = true;
                            break;
                        }
                    }
                    if (!encontrado)
                    {
                        CrearCampo(info); //creo el campo
                    }
                }
                // Fields to remove are gathered first and removed after the loop, so Configuracion
                // is not changed while its own foreach is running.
                List<Campo> ic;
                ic = new List<Campo>();
                Int32 idc = 0;
                //Elimina los campos que no estan en el origen de datos
                foreach (Campo c in Configuracion)
                {
                    Boolean encontrado = false;
                    // Fields with a null or empty Nombre are never treated as missing, so they
                    // survive every rebuild.
                    if (c.Nombre != null && c.Nombre != "") //Para que no confunda a los campos vacios con otros
                    {
                        foreach (PropertyInfo info in infos)
                        {
                            if (c.Nombre == info.Name)
                            {
                                encontrado = true;
                                break;
                            }
                        }
                        if (!encontrado)
                        {
                            ic.Add(c);
                        }
                    }
                    idc++;
                }
                foreach (Campo c in ic)
                {
                    Configuracion.Remove(c);
                }
            }
            else if (_OrigenDatos is OrigenDatos_DataTable)
            {
                OrigenDatos_DataTable od = _OrigenDatos as OrigenDatos_DataTable;
                // Same add-then-remove pass as the object branch, keyed on DataColumn.ColumnName
                // instead of property names.
                foreach (DataColumn info in od.TablaOrigen.Columns)
                {
                    Boolean encontrado = false;
                    foreach (Campo c in Configuracion)
                    {
                        if (c.Nombre == info.ColumnName)
                        {
                            encontrado = true;
                            break;
                        }
                    }
                    if (!encontrado)
                    {
                        CrearCampo(info); //creo el campo
                    }
                }
                List<Campo> ic;
                ic = new List<Campo>();
                Int32 idc = 0;
                //Elimina los campos que no estan en el origen de datos
                foreach (Campo c in Configuracion)
                {
                    Boolean encontrado = false;
                    if (c.Nombre != null && c.Nombre != "") //Para que no confunda a los campos vacios con otros
                    {
                        foreach (DataColumn info in od.TablaOrigen.Columns)
                        {
                            if (c.Nombre == info.ColumnName)
                            {
                                encontrado = true;
                                break;
                            }
                        }
                        if (!encontrado)
                        {
                            ic.Add(c);
                        }
                    }
                    idc++;
                }
                foreach (Campo c in ic)
                {
                    Configuracion.Remove(c);
                }
            }
            // Reached by both source branches and by any other source type, so positions are
            // always recomputed after the add and remove passes.
            ActualizarPosicionCampos();
        }

        /// <summary>
        /// Returns false without touching the bound object when Validate() fails; otherwise returns
        /// true after every visible, bound field has been passed on.
        /// </summary>
        public Boolean LeerDatosDeControles()
        {
            if (!Validate())
            {
                return false;
            }
            if (OrigenDatos is OrigenDatos_Objeto && Objeto != null)
            {
                // If the bound object has a public instance method named PreLeerDatosDeControles,
                // it is called through reflection with this control as its single argument before
                // any value is written. Invoke throws if that method does not take exactly one
                // compatible parameter.
                MethodInfo mi = Objeto.GetType().GetMethod("PreLeerDatosDeControles", BindingFlags.Instance | BindingFlags.Public);
                if (mi != null)
                {
                    mi.Invoke(Objeto, new Object[] { this });
                }
            }
            foreach (Campo c in Configuracion)
            {
                // Hidden fields and fields not bound to the source (EnOrigenDatos false) are
                // skipped, so their values never reach the object.
                if (!c.Visible || !c.EnOrigenDatos)
                {
                    continue;
                }
                SetPropiedadObjeto(c.Nombre, c.Valor, false); //Asigna el valor al objeto origen
            }
            return true;
        }

        void _BPlegar_Click(object sender, EventArgs e)
        {
            // Flips the folded state and asks the parent to lay out again; Parent is dereferenced,
            // so the control must already be placed in a container.
            Plegado = !Plegado;
            this.Parent.PerformLayout();
        }

        /// <summary>
        /// Events from hidden fields are swallowed here, so ValidarCampo subscribers only see
        /// visible fields.
        /// </summary>
        internal void GenerarEventoValidar(Campo c, CancelEventArgs e) //esta funcion solo servira como retransmisor para que dos campos se avisen de los cambios
        {
            if (c.Visible)
            {
                if (ValidarCampo != null)
                {
                    ValidarCampo(this, c, e);
                }
            }
        }
        internal void GenerarDatoActualizado(Campo c, EventArgs e) //esta funcion solo servira como retransmisor para que dos campos se avisen de los cambios
        {
            if (c.Visible)
            {
                if (DatoActualizado != null)
                {
                    DatoActualizado(this, c, e);
                }
            }
        }
        /// <summary>
        /// Unlike the other relays, button clicks are forwarded whatever the field's visibility.
        /// </summary>
        internal void GenerarEventoBoton(CampoBoton c, EventArgs e) //esta funcion solo servira como retransmisor para que dos campos se avisen de los cambios
        {
            if (BotonClick != null)
            {
                BotonClick(this, c, e);
            }
        }


        /// <summary>
        /// Runs Validar on every created field even after an earlier failure, so all error texts
        /// are set in a single pass. Unbound fields also get a conversion check against TipoBase. A
        /// default message is written only when the field has no error text yet, and the result is
        /// false if any field fails.
        /// </summary>
        public Boolean ValidarCampos()
        {
            Boolean Resultado = true;
            foreach (Campo c in Configuracion)
            {
                // A fresh CancelEventArgs for each field keeps one field's Cancel from marking the
                // next field as failed.
                CancelEventArgs e = new CancelEventArgs();
                // Fields whose controls have not been built yet are skipped entirely.
                if (!c.EstaCreado)
                {
                    continue;
                }
                bool convertible = c.EnOrigenDatos || ValidarConversion(c, c.TipoBase);
                c.Validar(this, e);
                if (!convertible)
                {
                    if (string.IsNullOrEmpty(c.Error))
                        c.Error = string.Format(Properties.Resources.GestorClase_ValorIncorrecto, c.Etiqueta);
                    Resultado = false;
                }
                if (e.Cancel)
                {
                    if (string.IsNullOrEmpty(c.Error))
                    {
                        c.Error = string.Format(Properties.Resources.GestorClase_ElCampoContieneValoresIncorrectos, c.Etiqueta);
                    }
                    Resultado = false;
                }
            }
            return Resultado;
        }
        /// <summary>
        /// A null tipo always passes. A null or empty-string value fails only when the field is
        /// Obligatorio. Example: with tipo Int32 and the value "12a", the Int32 converter accepts
        /// string input but ConvertFrom throws, so the result is false; "12" converts and returns
        /// true.
        /// </summary>
        public Boolean ValidarConversion(Campo campo, Type tipo)
        {
            Object valor = campo.Valor;
            if (tipo == null)
            {
                return true;
            }
            if (valor == null)
            {
                if (campo.Obligatorio)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            if (valor is string && valor as string == "")
            {
                if (campo.Obligatorio)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            // A value already assignable to tipo passes directly; only other values reach the
            // TypeDescriptor converter test.
            if (!tipo.IsAssignableFrom(valor.GetType()))
            {
                //paso a string y si el campo tiene facil conversor, realizo el test
                TypeConverter typeConverter = System.ComponentModel.TypeDescriptor.GetConverter(tipo);
                if (typeConverter != null && typeConverter.CanConvertFrom(valor.GetType()))
                {
                    try
                    {
                        if (typeConverter.ConvertFrom(valor) != null)
                        {
                            return true;
                        }
                    }
                    catch
                    {
                        return false;
                    }
                }
                //preguntar si acepta string
                else if (tipo.IsAssignableFrom(typeof(string)))
                {
                    return true;
                }
                else
                {
                    return true;
                }
            }
            return true;
        }

        /// <summary>
        /// Clears the icons and texts held by the ErrorProvider; texts kept in a field's _Error
        /// when the provider is not shown are left as they are.
        /// </summary>
        public void QuitarErrores()
        {
            _ErrorProvider.Clear();
        }
        /// <summary>
        /// Counts first, then fills an array of exactly that size in Configuracion order. Example:
        /// fields with errors "", "X" and null yield the one-element array {"X"}.
        /// </summary>
        public String[] DarErroresValidacion()
        {
            int numErrores = 0;
            foreach (Campo c in Configuracion)
            {
                if (c.Error != "" && c.Error != null)
                {
                    numErrores++;
                }
            }
            String[] Resultado = new String[numErrores];
            numErrores = 0;
            foreach (Campo c in Configuracion)
            {
                if (c.Error != "" && c.Error != null)
                {
                    Resultado[numErrores] = c.Error;
                    numErrores++;
                }
            }
            return Resultado;
        }

        /// <summary>
        /// Returns false when the checks column is hidden, when no field has that name, or when no
        /// control sits in that cell.
        /// </summary>
        public Boolean EstaMarcado(String nombrePropiedad)
        {
            if (!MostrarColumnaChecks)
            {
                return false;
            }

            Campo c = CampoNombre(nombrePropiedad);
            if (c == null)
            {
                return false;
            }
            // The check box sits in column 2 of the column table whose index is Posicion.X divided
            // by two, using integer division, at row Posicion.Y. For example, X = 3 selects table
            // 1.
            Control resultado = _TablasColumnas[c.Posicion.X / 2].GetControlFromPosition(2, c.Posicion.Y);
            return resultado != null && (resultado as KryptonCheckBox).Checked;
        }
        /// <summary>
        /// Uses the same cell lookup as EstaMarcado and silently does nothing when the column is
        /// hidden, the name is unknown or the cell is empty.
        /// </summary>
        public void Marcar(String nombrePropiedad, Boolean marca)
        {
            if (!MostrarColumnaChecks)
            {
                return;
            }
            Campo c = CampoNombre(nombrePropiedad);
            if (c == null)
            {
                return;
            }
            Control resultado = _TablasColumnas[c.Posicion.X / 2].GetControlFromPosition(2, c.Posicion.Y);
            if (resultado != null)
            {
                (resultado as KryptonCheckBox).Checked = marca;
            }
        }

        /// <summary>
        /// Removes headings with nothing under them. A CampoRotulo of that exact type with a
        /// non-empty Nombre is removed when the next entry is any CampoRotulo, and also when it is
        /// the last entry. Example: [R1, R2, T, R3] becomes [R2, T].
        /// </summary>
        public void EliminarCategoriasVacias()
        {
            // Without this check, an empty list would make the last-entry check below index Count
            // - 1 = -1.
            if (Configuracion.Count == 0)
            {
                return;
            }
            List<Campo> LCampos = new List<Campo>();
            Int32 ind = 0;
            // Stops one short of the end because each step reads the following entry; the last
            // entry is handled separately below.
            for (ind = 0; ind < Configuracion.Count - 1; ind++)
            {
                if ((Configuracion[ind].GetType() == typeof(CampoRotulo)) &&
                    Configuracion[ind + 1] is CampoRotulo && Configuracion[ind].Nombre != "")
                {
                    LCampos.Add(Configuracion[ind]);
                }
            }
            if (Configuracion[Configuracion.Count - 1].GetType() == typeof(CampoRotulo) && Configuracion[Configuracion.Count - 1].Nombre != "")
            {
                Configuracion.Remove(Configuracion[Configuracion.Count - 1]);
            }
            foreach (Campo c in LCampos)
            {
                Configuracion.Remove(c);
            }

        }
        /// <summary>
        /// Every field shares the same CancelEventArgs, so any single field setting Cancel cancels
        /// validation of the whole control.
        /// </summary>
        private void GestorClase_Validating(object sender, CancelEventArgs e)
        {
            foreach (Campo c in Configuracion)
            {
                c.Validar(sender, e);
            }
        }
        /// <summary>
        /// Returning true makes the designer always write AutoValidate into generated code,
        /// whatever its value.
        /// </summary>
        private Boolean ShouldSerializeAutoValidate()
        {
            return true;
        }
        /// <summary>
        /// While _SuspenderActualizaciones is set, neither this nor GenerarNuevoElemento raises
        /// anything.
        /// </summary>
        internal void GenerarValorCambiado(Campo campo)
        {
            if (_SuspenderActualizaciones)
            {
                return;
            }
            if (ValorCambiado != null)
            {
                ValorCambiado(this, campo, EventArgs.Empty);
            }
        }
        internal void GenerarNuevoElemento(Campo campo, Object nuevoElemento)
        {
            if (_SuspenderActualizaciones)
            {
                return;
            }
            if (NuevoElemento != null)
            {
                NuevoElemento(this, campo, nuevoElemento);
            }
        }

        [XmlIncludeAttribute(typeof(CampoCheck))]
        [XmlIncludeAttribute(typeof(CampoTexto))]
        [XmlIncludeAttribute(typeof(CampoRotulo))]
        [XmlIncludeAttribute(typeof(CampoFecha))]
        [XmlIncludeAttribute(typeof(CampoSaltoColumna))]
        [XmlIncludeAttribute(typeof(CampoCombo))]
        [XmlIncludeAttribute(typeof(CampoBoton))]
        [XmlIncludeAttribute(typeof(CampoSiNo))]
        [XmlIncludeAttribute(typeof(CampoRangoFecha))]
        [XmlIncludeAttribute(typeof(CampoNumero))]
        [XmlIncludeAttribute(typeof(CampoComboCheck))]
        [XmlIncludeAttribute(typeof(CampoGestorClase))]
        [XmlIncludeAttribute(typeof(CampoColor))]
        [XmlIncludeAttribute(typeof(CampoEtiqueta))]
        [XmlIncludeAttribute(typeof(CampoRadioButtons))]
        [XmlIncludeAttribute(typeof(CampoLista))]
        [XmlIncludeAttribute(typeof(CampoImagen))]
        [XmlIncludeAttribute(typeof(CampoLista))]
        [XmlIncludeAttribute(typeof(CampoCustomControl))]
        [XmlIncludeAttribute(typeof(CampoTextoAutoCompletar))]
        [XmlIncludeAttribute(typeof(CampoComboAutoCompletar))]
        [PropertyTab(typeof(EventsTab), PropertyTabScope.Document)]
        [Serializable]
        public abstract partial class Campo : ICustomTypeDescriptor
        {
            //***CONSTANTES***
            protected const Int32 TamanoErrorProvider = 25;

            //***EVENTOS***
            public event Delegate_ValorCambiado ValorCambiado;
            /// <summary>
            /// These per-field events are raised from OnValorCambiado and OnNuevoElemento with the
            /// container as sender, before the matching container event. Both are skipped while the
            /// container suspends updates.
            /// </summary>
            public event Delegate_NuevoElemento NuevoElemento;
            //***VARIABLES PROTEGIDAS***
            protected String _Nombre;
            /// <summary>
            /// Default label text for a newly created field; the label control shows it only once
            /// CrearControles has run.
            /// </summary>
            protected String _Etiqueta = "(Nuevo Campo)";
            protected Boolean _Obligatorio;
            protected Boolean _SoloLectura;
            /// <summary>
            /// The owning GestorClase. The Etiqueta and TextoAyuda setters dereference it whenever
            /// the label exists, and ActualizaDato and Validar dereference it on visible fields.
            /// Destruir sets it back to null.
            /// </summary>
            protected GestorClase _Contenedor;
            protected Boolean _Visible = true;
            protected Int32 _Altura = -1;
            protected Boolean _MostrarEtiqueta = true;
            private Int32 _SeparacionVertical = 3;
            protected String _TextoAyuda = "";
            protected Boolean _EnOrigenDatos;
            protected Type _TipoBase;
            protected String _Error;
            /// <summary>
            /// Receives the current Valor in Destruir, after the controls have been disposed.
            /// </summary>
            protected Object _ValorInicial; //valor inicial del campo
            protected Point _Posicion;
            protected Object _Tag;

            //***CONSTRUCTOR***
            public Campo()
            {
                // Both controls start null, so EstaCreado is false until CrearControles builds
                // them.
                _LEtiqueta = null;
                _Valor = null;
            }

            /// <summary>
            /// Copies configuration only: no controls, _Error, _ValorInicial, _Posicion, _Tag,
            /// _MostrarEtiqueta, _SeparacionVertical or event subscribers. The copy shares the same
            /// _Contenedor reference.
            /// </summary>
            public Campo(Campo c)
                : this()
            {
                _Nombre = c._Nombre;
                _Etiqueta = c._Etiqueta;
                _Obligatorio = c._Obligatorio;
                _SoloLectura = c._SoloLectura;
                _TextoAyuda = c._TextoAyuda;
                _Visible = c._Visible;
                _Contenedor = c._Contenedor;
                _Altura = c._Altura;
                _EnOrigenDatos = c._EnOrigenDatos;
                _TipoBase = c._TipoBase;
            }

            /// <summary>
            /// Example: Etiqueta "Precio" and Nombre "PrecioUnidad" give "Precio (PrecioUnidad)".
            /// </summary>
            public override String ToString()
            {
                return Etiqueta + " (" + Nombre + ")";
            }

            //***SOBRECARGADAS***
            internal abstract Point CrearControles(GestorClase contenedor, Point pos);
            /// <summary>
            /// Called by ActualizaDato before DatoActualizado is raised; the base version does
            /// nothing.
            /// </summary>
            internal virtual void AsignarValor()
            {
                //sobrecargarlo
            }

            /// <summary>
            /// True as soon as either the label or the value control exists.
            /// </summary>
            internal Boolean EstaCreado
            {
                get
                {
                    return _LEtiqueta != null || _Valor != null;
                }
            }

            [XmlIgnore]
            [Browsable(false)]
            public Int32 SeparacionVertical
            {
                get { return _SeparacionVertical; }
                set { _SeparacionVertical = value; }
            }
            /// <summary>
            /// Both controls are runtime-only: they are excluded from XML serialization and hidden
            /// in the property grid.
            /// </summary>
            [XmlIgnore]
            [Browsable(false)]
            protected KryptonLabel _LEtiqueta { get; set; }
            [XmlIgnore]
            [Browsable(false)]
            protected Control _Valor { get; set; }

            //***PROPIEDADES***
            [XmlIgnore]
            [Localizable(true)]
            [Category("General")]
            [Browsable(true)]
            public virtual String Etiqueta
            {
                get { return _Etiqueta; }
                // The label text and the tooltip title are updated only after the label control
                // exists; before that only the stored text changes.
                set
                {
                    _Etiqueta = value;
                    if (_LEtiqueta != null)
                    {
                        _LEtiqueta.Text = value;
                        _Contenedor.ToolTip.SetTitulo(_LEtiqueta, value);
                    }
                }
            }
            [DefaultValue(true)]
            [Category("General")]
            [Browsable(true)]
            public Boolean MostrarEtiqueta
            {
                get { return _MostrarEtiqueta; }
                set { _MostrarEtiqueta = value; }
            }
            [TypeConverter(typeof(PelveBex.GestorClase_Design.SelectorListaCampos))]
            [Category("General")]
            [Browsable(true)]
            public virtual String Nombre
            {
                get { return _Nombre; }
                set
                {
                    _Nombre = value;
                }
            }

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            [Category("General")]
            [Browsable(false)]
            protected Boolean MostrarErrorProvider
            {
                // With no container the provider counts as shown; otherwise the container's
                // _MostrarErrorProvider flag decides.
                get
                {
                    return _Contenedor == null || _Contenedor._MostrarErrorProvider;
                }
            }
            [DefaultValue(false)]
            [Category("General")]
            [Browsable(true)]
            public virtual Boolean Obligatorio
            {
                get { return _Obligatorio; }
                set { _Obligatorio = value; }
            }
            [DefaultValue(true)]
            [Category("General")]
            [Browsable(true)]
            public virtual Boolean Visible
            {
                get { return _Visible; }
                // Hidden fields are skipped by validation relays, ActualizaDato and
                // LeerDatosDeControles, not only hidden on screen.
                set
                {
                    _Visible = value;
                    if (EstaCreado)
                    {
                        _LEtiqueta.Visible = value;
                        if (_Valor != null)
                        {
                            _Valor.Visible = value;
                        }
                    }
                }
            }
            [DefaultValue(false)]
            [Category("General")]
            [Browsable(true)]
            public virtual Boolean SoloLectura
            {
                get { return _SoloLectura; }
                set
                {
                    // The value is stored first so that controls created later can read it;
                    // existing controls are updated through PGUtilidades.SoloLecturaControl.
                    _SoloLectura = value;
                    if (_Valor != null)
                    {
                        PGUtilidades.SoloLecturaControl(_Valor, value);
                    }
                }
            }
            [DefaultValue(-1)]
            [Category("General")]
            [Browsable(true)]
            public virtual Int32 Altura
            {
                get { return _Altura; }
                set
                {
                    _Altura = value;
                }
            }
            [Category("General")]
            [Browsable(true)]
            [Localizable(true)]
            public String TextoAyuda
            {
                get { return _TextoAyuda; }
                set
                {
                    // Sets the tooltip body on the label once it exists; the title comes from
                    // Etiqueta.
                    _TextoAyuda = value;
                    if (_LEtiqueta != null)
                    {
                        _Contenedor.ToolTip.SetTexto(_LEtiqueta, TextoAyuda);
                    }
                }
            }
            [DefaultValue(false)]
            [Category("General")]
            [Browsable(true)]
            public Boolean EnOrigenDatos
            {
                get { return _EnOrigenDatos; }
                set { _EnOrigenDatos = value; }
            }
            [XmlIgnore]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            [Browsable(false)]
            public virtual String Error
            {
                // Three cases apply. When the provider is shown and the value control exists, the
                // text lives in the ErrorProvider for that control. When the provider is shown but
                // no control exists, the getter returns "" and the setter stores nothing. When the
                // provider is hidden, the text is kept in _Error.
                get
                {
                    return MostrarErrorProvider && _Valor != null
                        ? _Contenedor.ErrorProvider.GetError(_Valor)
                        : MostrarErrorProvider ? "" : _Error;
                }
                set
                {
                    if (MostrarErrorProvider && _Valor != null)
                    {
                        // The icon is placed at the top right of the value control before the text
                        // is set.
                        _Contenedor.ErrorProvider.SetIconAlignment(_Valor, ErrorIconAlignment.TopRight);
                        _Contenedor.ErrorProvider.SetError(_Valor, value);
                    }
                    if (!MostrarErrorProvider)
                    {
                        _Error = value;
                    }
                }
            }
            [XmlIgnore]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            [Browsable(false)]
            public Type TipoBase
            {
                get { return _TipoBase; }
                set { _TipoBase = value; }
            }
            [Browsable(false)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            [XmlIgnore]
            public abstract Object Valor { get; set; }
            [XmlIgnore]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            [Browsable(false)]
            public Point Posicion
            {
                // Read-only here. X selects the column table through X / 2 in EstaMarcado and
                // Marcar, and Y is the row.
                get { return _Posicion; }
            }
            public Object Tag
            {
                get { return _Tag; }
                set { _Tag = value; }
            }
            public GestorClase Contenedor
            {
                get { return _Contenedor; }
            }

            //***FUNCIONES PRIVADAS***
            internal virtual void Destruir()
            {
                //para liberar recursos que no se liberan automaticamente
                if (_LEtiqueta != null)
                {
                    // Both controls are disposed before _ValorInicial captures Valor below, so the
                    // getter works against disposed controls.
                    _LEtiqueta.Dispose();
                }
                if (_Valor != null)
                {
                    _Valor.Dispose();
                }
                // Clearing the container makes OnValorCambiado and OnNuevoElemento do nothing from
                // this point on.
                _Contenedor = null;
                try
                {
                    if (_Valor != null)
                    {
                        _ValorInicial = Valor; //si lo he creado guardo los valores para restaurarlos en RestaurarDatosControles
                    }
                }
                catch (Exception)
                {
                    // Any exception from the Valor getter is swallowed and leaves _ValorInicial
                    // null.
                    _ValorInicial = null;
                }
            }
            internal void ActualizaDato(Object sender, EventArgs e)
            {
                // Hidden fields, and containers whose AutoValidate is Disable (the value set in
                // InitializeComponent), return before AsignarValor runs.
                if (!Visible)
                {
                    return;
                }

                if (_Contenedor.AutoValidate == AutoValidate.Disable)
                {
                    return;
                }

                AsignarValor();

                _Contenedor.GenerarDatoActualizado(this, e);
            }
            /// <summary>
            /// Virtual; the base version only relays visible fields to the container's ValidarCampo
            /// event, where subscribers may set e.Cancel.
            /// </summary>
            internal virtual void Validar(Object sender, CancelEventArgs e)
            {
                if (!Visible)
                {
                    return;
                }
                _Contenedor.GenerarEventoValidar(this, e);
            }
            internal void ForzarCrearControles()
            {
                if (_Valor != null)
                {
                    // CreateControl forces the value control and its children to be created even
                    // if they are not yet shown.
                    _Valor.CreateControl();
                }
            }
            internal void OnValorCambiado()
            {
                // Without a container neither the field event nor the container event is raised.
                if (_Contenedor != null)
                {
                    if (ValorCambiado != null && !_Contenedor.SuspenderActualizaciones)
                    {
                        ValorCambiado(_Contenedor, this, EventArgs.Empty);
                    }
                    _Contenedor.GenerarValorCambiado(this);
                }
            }
            internal void OnNuevoElemento(Object nuevoElemento)
            {
                if (_Contenedor != null)
                {
                    if (NuevoElemento != null && !_Contenedor.SuspenderActualizaciones)
                    {
                        NuevoElemento(_Contenedor, this, nuevoElemento);
                    }
                    _Contenedor.GenerarNuevoElemento(this, nuevoElemento);
                }
            }

            //-----------------------------
            // Funciones del ICustomTypeDescriptor
            //-----------------------------
            AttributeCollection ICustomTypeDescriptor.GetAttributes()
            {
                // Each ICustomTypeDescriptor member below looks up metadata for the runtime type
                // through TypeDescriptor rather than for this instance; GetComponentName also
                // returns the class name.
                return TypeDescriptor.GetAttributes(GetType());
            }
            String ICustomTypeDescriptor.GetClassName()
            {
                return TypeDescriptor.GetClassName(GetType());
            }
            String ICustomTypeDescriptor.GetComponentName()
            {
                return TypeDescriptor.GetClassName(GetType());
            }
            TypeConverter ICustomTypeDescriptor.GetConverter()
            {
                return TypeDescriptor.GetConverter(GetType());
            }
            EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
            {
                return TypeDescriptor.GetDefaultEvent(GetType());
            }
            PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
            {
                return TypeDescriptor.GetDefaultProperty(GetType());
            }
            Object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
            {
                return TypeDescriptor.GetEditor(GetType(), editorBaseType);
            }
            EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
            {
                return TypeDescriptor.GetEvents(GetType(), attributes);
            }
            EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
            {
                return TypeDescriptor.GetEvents(GetType());
            }
        } //fin clase campo

        /// <summary>
        /// Applies only to bound CampoTexto fields with an object source. It reads the property's
        /// ColumnAttribute (exact type only) and copies the length in the parentheses after
        /// "VarChar" into Tamano. A missing property shows a message box, and a length that does
        /// not parse is skipped.
        /// </summary>
        private void ComprobarTamañosPropiedades()
        {
            foreach (Campo c in Configuracion)
            {
                if (!c.EnOrigenDatos || !(c is CampoTexto) || !(OrigenDatos is OrigenDatos_Objeto))
                {
                    continue;
                }
                PropertyInfo pi = (OrigenDatos as OrigenDatos_Objeto).ClaseOrigen.GetProperties().FirstOrDefault(x => x.Name == c.Nombre);
                if (pi is null)
                {
                    _ = MessageBox.Show("La propiedad " + c.Nombre + " no existe en la tabla asociada (" + (OrigenDatos as OrigenDatos_Objeto).ClaseOrigen.FullName + ")");
                    continue;
                }
                ColumnAttribute ca = pi.GetCustomAttributes(false).FirstOrDefault(x => x.GetType() == typeof(ColumnAttribute)) as ColumnAttribute;
                if (ca is null) //no tiene el atributo de columna
                {
                    continue;
                }
                if (!ca.DbType.Contains("VarChar"))
                {
                    continue;
                }
                // Example: "NVarChar(50) NOT NULL" contains "VarChar" at index 1, '(' is at 8 and
                // ')' at 11, so Substring(9, 2) gives "50" and Tamano becomes 50. "VarChar(MAX)"
                // fails TryParse and is skipped.
                Int32 inicio = ca.DbType.IndexOf('(', ca.DbType.IndexOf("VarChar"));
                Int32 fin = ca.DbType.IndexOf(')', ca.DbType.IndexOf("VarChar"));
                if (inicio == -1 || fin == -1 || !Int32.TryParse(ca.DbType.Substring(inicio + 1, fin - inicio - 1), out Int32 longitud))
                {
                    continue;
                }
                (c as CampoTexto).Tamano = longitud;
            }
        }
        /// <summary>
        /// ISupportInitialize pair that the designer calls around property assignment; redrawing
        /// stays suspended in between.
        /// </summary>
        public void BeginInit()
        {
            SuspenderRepintado = true;
        }
        public void EndInit()
        {
            // Runs after every designer property, including the data source and fields, has been
            // assigned, so the lengths come from the final configuration.
            ComprobarTamañosPropiedades();
            SuspenderRepintado = false;
        }

        /// <summary>
        /// Must be paired with FinActualizacion; SuspendLayout calls nest, so an unbalanced call
        /// leaves the layout suspended.
        /// </summary>
        public void IniciarActualizacion()
        {
            _TLPanel.SuspendLayout();
            foreach (PGTableLayoutPanel p in _TablasColumnas)
            {
                p.SuspendLayout();
            }
        }
        /// <summary>
        /// Resumes the column tables before the outer panel and then forces one layout pass for all
        /// pending changes.
        /// </summary>
        public void FinActualizacion()
        {
            foreach (PGTableLayoutPanel p in _TablasColumnas)
            {
                p.ResumeLayout();
            }
            _TLPanel.ResumeLayout();
            _TLPanel.PerformLayout();
        }

        /// <summary>
        /// Clears SuspenderRepintado if BeginInit ran without a matching EndInit, so the control
        /// does not stay without redrawing.
        /// </summary>
        void GestorClase_Load(object sender, EventArgs e)
        {
            Disposed += new EventHandler(GestorClase_Disposed);
            if (SuspenderRepintado)
            {
                SuspenderRepintado = false; //en el caso de que se haya quedado a true de suspensión lo pone a false
            }
        }
        void GestorClase_Disposed(object sender, EventArgs e)
        {
        }

        #region Component Designer generated code
        /// <summary>
        /// MiDispose runs after the designer container and before the base control is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            MiDispose(disposing);
            base.Dispose(disposing);
        }
        /// <summary>
        /// Layout is suspended first so that destroying fields and disposing controls does not
        /// trigger layout passes.
        /// </summary>
        private void MiDispose(bool disposing)
        {
            if (disposing)
            {
                _ToolTip.Dispose();
                _TLPanel.SuspendLayout();
                foreach (PGTableLayoutPanel p in _TablasColumnas)
                {
                    p.SuspendLayout();
                }
                foreach (Campo c in Configuracion)
                {
                    // Each field disposes its own label and value controls and drops its container
                    // reference before the list is cleared.
                    c.Destruir();
                }
                Configuracion.Clear();
                // The header is disposed here only when MostrarCabecera is false.
                if (!MostrarCabecera)
                {
                    _HCabecera.Dispose();
                }

                // Disposes every remaining child of each column table, then the table itself, and
                // finally empties the table list.
                foreach (PGTableLayoutPanel p in _TablasColumnas)
                {
                    foreach (Control c in p.Controls)
                    {
                        c.Dispose();
                    }
                    p.Controls.Clear();
                    p.Dispose();
                }
                _TablasColumnas.Clear();
            }
        }
        /// <summary>
        /// Generated layout and resources. AutoValidate starts as Disable, so ActualizaDato returns
        /// early until it is changed, and the error provider never blinks.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GestorClase));
            this._ErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this._LSeparacion = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this._HCabecera = new ComponentFactory.Krypton.Toolkit.KryptonHeader();
            this._BPlegar = new ComponentFactory.Krypton.Toolkit.ButtonSpecAny();
            this._TLPanel = new PelveBex.PGTableLayoutPanel();
            this._ToolTip = new PelveBex.ToolTip.PGToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this._ErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // _ErrorProvider
            // 
            this._ErrorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this._ErrorProvider.ContainerControl = this;
            // 
            // _LSeparacion
            // 
            resources.ApplyResources(this._LSeparacion, "_LSeparacion");
            this._LSeparacion.Name = "_LSeparacion";
            this._LSeparacion.Values.Text = resources.GetString("_LSeparacion.Values.Text");
            // 
            // _HCabecera
            // 
            this._HCabecera.AllowButtonSpecToolTips = true;
            this._HCabecera.ButtonSpecs.AddRange(new ComponentFactory.Krypton.Toolkit.ButtonSpecAny[] {
            this._BPlegar});
            resources.ApplyResources(this._HCabecera, "_HCabecera");
            this._HCabecera.HeaderStyle = ComponentFactory.Krypton.Toolkit.HeaderStyle.Custom2;
            this._HCabecera.Name = "_HCabecera";
            this._HCabecera.Values.Description = resources.GetString("_HCabecera.Values.Description");
            this._HCabecera.Values.Heading = resources.GetString("_HCabecera.Values.Heading");
            this._HCabecera.Values.Image = null;
            // 
            // _BPlegar
            // 
            resources.ApplyResources(this._BPlegar, "_BPlegar");
            this._BPlegar.UniqueName = "9326D91AAD2944D19326D91AAD2944D1";
            this._BPlegar.Click += new System.EventHandler(this._BPlegar_Click);
            // 
            // _TLPanel
            // 
            resources.ApplyResources(this._TLPanel, "_TLPanel");
            this._TLPanel.BackColor = System.Drawing.Color.Transparent;
            this._TLPanel.Name = "_TLPanel";
            // 
            // _ToolTip
            // 
            this._ToolTip.EliminarSaltosDeLinea = true;
            // 
            // GestorClase
            // 
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._TLPanel);
            this.Controls.Add(this._LSeparacion);
            this.Controls.Add(this._HCabecera);
            this.DoubleBuffered = true;
            this.Name = "GestorClase";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.GestorClase_Load);
            this.Validating += new System.ComponentModel.CancelEventHandler(this.GestorClase_Validating);
            ((System.ComponentModel.ISupportInitialize)(this._ErrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    } //fin clase gestorclase base
}
