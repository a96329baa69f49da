using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace PelveBex
{
    /// <summary>
    /// Núcleo del gestor de clase: constructor, origen de datos, lista de campos, distribución de
    /// los campos en columnas, lectura de valores del origen y propiedades de apariencia.
    /// </summary>
    [Designer(typeof(GestorClase_Design.Designer))]
    public partial class GestorClase : UserControl, ISupportInitialize
    {
        #region Delegados y eventos

        /// <summary>
        /// Un campo ha cambiado de valor.
        /// </summary>
        public delegate void Delegate_ValorCambiado(object sender, Campo campo, EventArgs e);

        /// <summary>
        /// Un campo lista ha creado un elemento nuevo.
        /// </summary>
        public delegate void Delegate_NuevoElemento(object sender, Campo campo, object nuevoElemento);

        /// <summary>
        /// Validación adicional de un campo; cancelar el evento lo da por incorrecto.
        /// </summary>
        public delegate void Delegate_ValidarCampo(object sender, Campo campo, CancelEventArgs e);

        /// <summary>
        /// El valor de un campo se ha escrito en el origen de datos.
        /// </summary>
        public delegate void Delegate_DatoActualizado(object sender, Campo campo, EventArgs e);

        /// <summary>
        /// Se ha pulsado el botón de un campo botón.
        /// </summary>
        public delegate void Delegate_BotonClick(object sender, CampoBoton campo, EventArgs e);

        public event Delegate_ValorCambiado ValorCambiado;
        public event Delegate_NuevoElemento NuevoElemento;
        public event Delegate_ValidarCampo ValidarCampo;
        public event Delegate_DatoActualizado DatoActualizado;
        public event Delegate_BotonClick BotonClick;

        #endregion

        #region Orígenes de datos

        /// <summary>
        /// Origen de los datos que edita el gestor.
        /// </summary>
        [Serializable]
        public abstract class TOrigenDatos
        {
        }

        /// <summary>
        /// Origen de datos que es un objeto (o solo su clase, en diseño).
        /// </summary>
        [Serializable]
        public class OrigenDatos_Objeto : TOrigenDatos
        {
            private Type _ClaseOrigen;
            [NonSerialized]
            private object _Objeto;

            public OrigenDatos_Objeto()
            {
            }

            /// <summary>
            /// Origen con la clase y sin objeto.
            /// </summary>
            public OrigenDatos_Objeto(Type claseOrigen)
            {
                _ClaseOrigen = claseOrigen;
            }

            /// <summary>
            /// Origen con un objeto; la clase es la de su tipo real.
            /// </summary>
            public OrigenDatos_Objeto(object objeto)
            {
                Objeto = objeto;
            }

            public Type ClaseOrigen
            {
                get { return _ClaseOrigen; }
                set { _ClaseOrigen = value; }
            }

            /// <summary>
            /// Objeto editado. Asignarlo fija también la clase de origen.
            /// </summary>
            public object Objeto
            {
                get { return _Objeto; }
                internal set
                {
                    _Objeto = value;
                    if (value != null)
                        _ClaseOrigen = value.GetType();
                }
            }

            public override string ToString()
            {
                return _ClaseOrigen == null ? "(ninguno)" : _ClaseOrigen.FullName;
            }
        }

        /// <summary>
        /// Origen de datos que es una fila de una tabla.
        /// </summary>
        [Serializable]
        public class OrigenDatos_DataTable : TOrigenDatos
        {
            public OrigenDatos_DataTable()
            {
            }

            public OrigenDatos_DataTable(DataTable tabla, DataRow fila)
            {
                TablaOrigen = tabla;
                Fila = fila;
            }

            public DataTable TablaOrigen { get; set; }

            public DataRow Fila { get; set; }

            public override string ToString()
            {
                return TablaOrigen == null ? "(ninguno)" : TablaOrigen.TableName;
            }
        }

        #endregion

        #region Lista de campos

        /// <summary>
        /// Lista de campos del gestor, en el orden en que se muestran.
        /// </summary>
        public class TListaConfiguracion : List<Campo>
        {
            /// <summary>
            /// Enlaza cada campo con el gestor (tras importar la configuración).
            /// </summary>
            public void Asociar(GestorClase gestor)
            {
                foreach (Campo c in this)
                    c.AsociarContenedor(gestor);
            }
        }

        /// <summary>
        /// Parte del campo que usa el núcleo del gestor.
        /// </summary>
        public abstract partial class Campo
        {
            internal void AsociarContenedor(GestorClase gestor)
            {
                _Contenedor = gestor;
            }

            /// <summary>
            /// Libera los controles del campo conservando su valor para cuando se vuelvan a crear.
            /// </summary>
            internal void DestruirControles()
            {
                object valor = Valor;
                GestorClase contenedor = _Contenedor;
                Destruir();
                _LEtiqueta = null;
                _Valor = null;
                _ValorInicial = valor;
                _Contenedor = contenedor;
            }
        }

        #endregion

        #region Variables

        private TOrigenDatos _OrigenDatos;
        private bool _DatosModificados;
        private TListaConfiguracion _Configuracion = new TListaConfiguracion();
        private int _SeparacionVertical = 3;
        private List<PGTableLayoutPanel> _TablasColumnas = new List<PGTableLayoutPanel>();
        private PGTableLayoutPanel _TablaActual;
        private bool _SuspenderActualizaciones;
        private bool _SuspenderRepintado;
        private bool _MostrarErrorProvider = true;
        private bool _MostrarColumnaChecks;
        private bool _MostrarCabecera;
        private bool _Plegado;
        private bool _SoloLectura;
        private int _SeparacionCabecera = 13;
        private ModoVisualizacionGC _ModoVisualizacion = ModoVisualizacionGC.Normal;

        #endregion

        #region Constructor

        public GestorClase()
        {
            InitializeComponent();
            // Cabecera, separación y tabla se apilan arriba; la tabla crece con sus campos.
            _HCabecera.Dock = DockStyle.Top;
            _LSeparacion.Dock = DockStyle.Top;
            _LSeparacion.AutoSize = false;
            _LSeparacion.Height = _SeparacionCabecera;
            _TLPanel.Dock = DockStyle.Top;
            _TLPanel.AutoSize = true;
            _TLPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            MostrarCabecera = false;
        }

        #endregion

        #region Propiedades

        /// <summary>
        /// Campos del formulario.
        /// </summary>
        [Editor(typeof(GestorClase_Design.EditorLista), typeof(UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TListaConfiguracion Configuracion
        {
            get { return _Configuracion; }
        }

        /// <summary>
        /// Origen de los datos (objeto o fila de tabla), o null para campos añadidos a mano.
        /// </summary>
        [Editor(typeof(GestorClase_Design.EditorClase), typeof(UITypeEditor))]
        public TOrigenDatos OrigenDatos
        {
            get { return _OrigenDatos; }
            set { _OrigenDatos = value; }
        }

        /// <summary>
        /// Objeto editado cuando el origen es un objeto; asignarlo crea ese origen si no existe.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Objeto
        {
            get
            {
                OrigenDatos_Objeto origen = _OrigenDatos as OrigenDatos_Objeto;
                return origen == null ? null : origen.Objeto;
            }
            set
            {
                OrigenDatos_Objeto origen = _OrigenDatos as OrigenDatos_Objeto;
                if (origen == null)
                    _OrigenDatos = new OrigenDatos_Objeto(value);
                else
                    origen.Objeto = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DatosModificados
        {
            get { return _DatosModificados; }
            set { _DatosModificados = value; }
        }

        /// <summary>
        /// Mientras es true no se recolocan los campos; al volver a false se recolocan todos.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SuspenderRepintado
        {
            get { return _SuspenderRepintado; }
            set
            {
                bool antes = _SuspenderRepintado;
                _SuspenderRepintado = value;
                if (antes && !value)
                    ActualizarPosicionCampos();
            }
        }

        /// <summary>
        /// True mientras el gestor escribe valores en los controles: no se notifican cambios.
        /// </summary>
        [Browsable(false)]
        public bool SuspenderActualizaciones
        {
            get { return _SuspenderActualizaciones; }
        }

        [DefaultValue(false)]
        public bool MostrarColumnaChecks
        {
            get { return _MostrarColumnaChecks; }
            set
            {
                _MostrarColumnaChecks = value;
                ActualizarPosicionCampos();
            }
        }

        [DefaultValue(true)]
        public bool MostrarErrorProvider
        {
            get { return _MostrarErrorProvider; }
            set { _MostrarErrorProvider = value; }
        }

        [Browsable(false)]
        public ErrorProvider ErrorProvider
        {
            get { return _ErrorProvider; }
        }

        [Browsable(false)]
        public global::PelveBex.ToolTip.PGToolTip ToolTip
        {
            get { return _ToolTip; }
        }

        /// <summary>
        /// Tablas de columna (dos columnas de rejilla cada una: etiqueta y control).
        /// </summary>
        internal List<PGTableLayoutPanel> TablasColumnas
        {
            get { return _TablasColumnas; }
        }

        /// <summary>
        /// Tabla en la que se están creando los campos (la principal fuera de la distribución).
        /// </summary>
        internal PGTableLayoutPanel TLPanel
        {
            get { return _TablaActual ?? _TLPanel; }
        }

        [DefaultValue(false)]
        public bool MostrarCabecera
        {
            get { return _MostrarCabecera; }
            set
            {
                _MostrarCabecera = value;
                _HCabecera.Visible = value;
                _LSeparacion.Visible = value;
            }
        }

        public string TextoCabecera
        {
            get { return _HCabecera.Values.Heading; }
            set { _HCabecera.Values.Heading = value; }
        }

        public Image ImagenCabecera
        {
            get { return _HCabecera.Values.Image; }
            set { _HCabecera.Values.Image = value; }
        }

        /// <summary>
        /// Alto en píxeles de la separación bajo la cabecera.
        /// </summary>
        [DefaultValue(13)]
        public int SeparacionCabecera
        {
            get { return _SeparacionCabecera; }
            set
            {
                _SeparacionCabecera = value;
                _LSeparacion.Height = value;
            }
        }

        /// <summary>
        /// Margen vertical de los campos generados desde el origen de datos.
        /// </summary>
        [DefaultValue(3)]
        public int SeparacionVertical
        {
            get { return _SeparacionVertical; }
            set { _SeparacionVertical = value; }
        }

        /// <summary>
        /// Pone todos los campos en solo lectura.
        /// </summary>
        [DefaultValue(false)]
        public bool SoloLectura
        {
            get { return _SoloLectura; }
            set
            {
                _SoloLectura = value;
                foreach (Campo c in Configuracion)
                    c.SoloLectura = value;
            }
        }

        /// <summary>
        /// Con la cabecera visible, oculta los campos dejando solo la cabecera.
        /// </summary>
        [DefaultValue(false)]
        public bool Plegado
        {
            get { return _Plegado; }
            set
            {
                _Plegado = value;
                _TLPanel.Visible = !value;
                if (!AutoSize)
                    Height = GetPreferredSize(new Size(Width, 0)).Height;
            }
        }

        /// <summary>
        /// Compacto: sin rótulos de categoría (formularios anidados).
        /// </summary>
        [DefaultValue(ModoVisualizacionGC.Normal)]
        public ModoVisualizacionGC ModoVisualizacion
        {
            get { return _ModoVisualizacion; }
            set { _ModoVisualizacion = value; }
        }

        public Campo this[int posicion]
        {
            get { return Configuracion[posicion]; }
        }

        public Campo this[string nombre]
        {
            get { return CampoNombre(nombre); }
        }

        #endregion

        #region Funciones

        /// <summary>
        /// Campo con ese nombre, o null.
        /// </summary>
        public Campo CampoNombre(string nombre)
        {
            return Configuracion.FirstOrDefault(c => c.Nombre == nombre);
        }

        /// <summary>
        /// True para tipos por referencia y Nullable; también sin propiedad (columnas de tabla).
        /// </summary>
        internal bool EsNullable(PropertyInfo propiedad)
        {
            if (propiedad == null)
                return true;
            Type tipo = propiedad.PropertyType;
            return !tipo.IsValueType || Nullable.GetUnderlyingType(tipo) != null;
        }

        /// <summary>
        /// Alto: cabecera, separación y tabla de campos (si no está plegado).
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            int ancho = Math.Max(proposedSize.Width, Width);
            Size tabla = _Plegado ? Size.Empty : _TLPanel.GetPreferredSize(new Size(ancho - Padding.Horizontal, 0));
            int alto = Padding.Vertical + tabla.Height;
            if (_MostrarCabecera)
                alto += _HCabecera.Height + _LSeparacion.Height;
            return new Size(Math.Max(tabla.Width + Padding.Horizontal, MinimumSize.Width), alto);
        }

        /// <summary>
        /// Vuelve a crear los controles de todos los campos: una tabla por columna (cada
        /// CampoSaltoColumna abre la siguiente), una fila por campo, con la columna de checks si se
        /// pide. Los valores de los campos se conservan.
        /// </summary>
        internal void ActualizarPosicionCampos()
        {
            if (_SuspenderRepintado || _TLPanel == null)
                return;
            SuspendLayout();
            _TLPanel.SuspendLayout();
            foreach (Campo c in Configuracion)
            {
                if (c.EstaCreado)
                    c.DestruirControles();
            }
            foreach (PGTableLayoutPanel tabla in _TablasColumnas)
            {
                foreach (Control control in tabla.Controls.Cast<Control>().ToList())
                    control.Dispose();
                tabla.Dispose();
            }
            _TablasColumnas.Clear();
            _TLPanel.Controls.Clear();
            _TLPanel.ColumnStyles.Clear();
            _TLPanel.RowStyles.Clear();

            // Ancho de cada columna: el porcentaje del salto que la abre, o el reparto del resto.
            List<float?> porcentajes = new List<float?> { null };
            foreach (Campo c in Configuracion)
            {
                if (c is CampoSaltoColumna)
                    porcentajes.Add((c as CampoSaltoColumna).PorcentajeAncho);
            }
            float resto = Math.Max(0, 100 - porcentajes.Where(p => p != null).Sum(p => p.Value));
            int sinPorcentaje = Math.Max(1, porcentajes.Count(p => p == null));
            _TLPanel.ColumnCount = porcentajes.Count;
            _TLPanel.RowCount = 1;
            _TLPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            for (int i = 0; i < porcentajes.Count; i++)
            {
                _TLPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, porcentajes[i] ?? resto / sinPorcentaje));
                PGTableLayoutPanel tabla = new PGTableLayoutPanel();
                // Laid out once all its fields are in: a control added to a table still at its
                // default size would be squeezed beside a long label.
                tabla.SuspendLayout();
                tabla.Name = "_TablaColumna" + i;
                tabla.BackColor = Color.Transparent;
                tabla.AutoSize = true;
                tabla.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                tabla.Dock = DockStyle.Fill;
                tabla.Margin = Padding.Empty;
                tabla.ColumnCount = _MostrarColumnaChecks ? 3 : 2;
                tabla.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                tabla.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
                if (_MostrarColumnaChecks)
                    tabla.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                tabla.RowCount = 0;
                _TablasColumnas.Add(tabla);
                _TLPanel.Controls.Add(tabla, i, 0);
            }

            Point pos = Point.Empty;
            foreach (Campo c in Configuracion)
            {
                if (c is CampoSaltoColumna)
                {
                    pos = c.CrearControles(this, pos);
                    continue;
                }
                PGTableLayoutPanel tabla = _TablasColumnas[pos.X / 2];
                _TablaActual = tabla;
                tabla.RowCount = pos.Y + 1;
                tabla.RowStyles.Add(c.Altura > 0 ? new RowStyle(SizeType.Absolute, c.Altura) : new RowStyle(SizeType.AutoSize));
                Point fin = c.CrearControles(this, pos);
                if (_SoloLectura)
                    c.SoloLectura = true;
                if (_MostrarColumnaChecks && !(c is CampoRotulo))
                {
                    KryptonCheckBox check = new KryptonCheckBox();
                    check.Text = "";
                    check.AutoSize = true;
                    check.Visible = c.Visible;
                    tabla.Controls.Add(check, 2, pos.Y);
                }
                pos = new Point(fin.X, fin.Y + 1);
            }
            _TablaActual = null;
            foreach (PGTableLayoutPanel tabla in _TablasColumnas)
                tabla.ResumeLayout(false);
            _TLPanel.ResumeLayout();
            ResumeLayout();
            PerformLayout();
            if (!AutoSize)
                Height = GetPreferredSize(new Size(Width, 0)).Height;
        }

        /// <summary>
        /// Sin origen de datos conserva los campos añadidos a mano y los coloca. Con origen crea un
        /// campo por cada propiedad visible (agrupadas por categoría, con un rótulo por categoría
        /// si hay más de una) o por cada columna, los coloca y los rellena desde el origen.
        /// </summary>
        public void RegenerarConfiguracionDefecto()
        {
            if (_OrigenDatos == null)
            {
                ActualizarPosicionCampos();
                return;
            }
            bool suspendido = _SuspenderRepintado;
            _SuspenderRepintado = true;
            foreach (Campo c in Configuracion)
            {
                if (c.EstaCreado)
                    c.Destruir();
            }
            Configuracion.Clear();

            OrigenDatos_Objeto origenObjeto = _OrigenDatos as OrigenDatos_Objeto;
            OrigenDatos_DataTable origenTabla = _OrigenDatos as OrigenDatos_DataTable;
            if (origenObjeto != null && origenObjeto.ClaseOrigen != null)
            {
                var grupos = origenObjeto.ClaseOrigen.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.GetGetMethod() != null && p.GetIndexParameters().Length == 0)
                    .GroupBy(p => DarAtributoCategoria(p))
                    .ToList();
                bool conRotulos = grupos.Count > 1 && _ModoVisualizacion != ModoVisualizacionGC.Compacto;
                foreach (var grupo in grupos)
                {
                    if (conRotulos)
                    {
                        CampoRotulo rotulo = new CampoRotulo(grupo.Key);
                        rotulo.TextoAyuda = DarAtributoDescripcionCategoria(grupo.First());
                        rotulo.SeparacionVertical = _SeparacionVertical;
                        Configuracion.Add(rotulo);
                    }
                    foreach (PropertyInfo propiedad in grupo)
                        CrearCampo(propiedad);
                }
                EliminarCategoriasVacias();
            }
            else if (origenTabla != null && origenTabla.TablaOrigen != null)
            {
                foreach (DataColumn columna in origenTabla.TablaOrigen.Columns)
                    CrearCampo(columna);
            }
            Configuracion.Asociar(this);
            _SuspenderRepintado = suspendido;
            ActualizarPosicionCampos();
            EscribirDatosEnControles();
        }

        /// <summary>
        /// Copia en cada campo con nombre el valor de la propiedad o columna del mismo nombre.
        /// </summary>
        public void EscribirDatosEnControles()
        {
            bool suspendido = _SuspenderActualizaciones;
            _SuspenderActualizaciones = true;
            try
            {
                foreach (Campo c in Configuracion)
                {
                    object valor;
                    if (string.IsNullOrEmpty(c.Nombre) || c is CampoRotulo || !LeerValorOrigen(c.Nombre, out valor))
                        continue;
                    try
                    {
                        c.Valor = valor;
                    }
                    catch (Exception e)
                    {
                        PGLog.LogError("PelveBex.GestorClase", e);
                    }
                }
            }
            finally
            {
                _SuspenderActualizaciones = suspendido;
            }
        }

        /// <summary>
        /// Lee del origen el valor de una propiedad o columna; false si no existe.
        /// </summary>
        private bool LeerValorOrigen(string nombre, out object valor)
        {
            valor = null;
            OrigenDatos_Objeto origenObjeto = _OrigenDatos as OrigenDatos_Objeto;
            if (origenObjeto != null && origenObjeto.Objeto != null)
            {
                PropertyInfo propiedad = origenObjeto.Objeto.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(p => p.Name == nombre && p.GetGetMethod() != null && p.GetIndexParameters().Length == 0);
                if (propiedad == null)
                    return false;
                valor = propiedad.GetValue(origenObjeto.Objeto, null);
                return true;
            }
            OrigenDatos_DataTable origenTabla = _OrigenDatos as OrigenDatos_DataTable;
            if (origenTabla != null && origenTabla.TablaOrigen != null && origenTabla.Fila != null && origenTabla.TablaOrigen.Columns.Contains(nombre))
            {
                valor = origenTabla.Fila[nombre];
                if (valor == DBNull.Value)
                    valor = null;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Abre el editor de la lista de campos (verbo "Editar campos" del diseñador).
        /// </summary>
        internal bool MostrarEditorCampos()
        {
            GestorClase_Design.MiTypeDescriptorContext contexto = new GestorClase_Design.MiTypeDescriptorContext();
            contexto.Instance = this;
            new GestorClase_Design.EditorLista().EditValue(contexto, contexto, Configuracion);
            return true;
        }

        #endregion

        #region Atributos de propiedades

        /// <summary>
        /// La propiedad se edita con un combo cuyos elementos da otra propiedad del objeto.
        /// </summary>
        [AttributeUsage(AttributeTargets.Property)]
        public class ComboAttribute : Attribute
        {
            public ComboAttribute(string propiedadListaValores, string displayMember, string valueMember)
            {
                PropiedadListaValores = propiedadListaValores;
                DisplayMember = displayMember;
                ValueMember = valueMember;
            }

            public string PropiedadListaValores { get; private set; }
            public string DisplayMember { get; private set; }
            public string ValueMember { get; private set; }
        }

        /// <summary>
        /// La propiedad (una lista) se edita con un combo de selección múltiple cuyos elementos da
        /// otra propiedad del objeto.
        /// </summary>
        [AttributeUsage(AttributeTargets.Property)]
        public class ComboCheckAttribute : Attribute
        {
            public ComboCheckAttribute(string propiedadListaValores, string displayMember, string valueMember)
            {
                PropiedadListaValores = propiedadListaValores;
                DisplayMember = displayMember;
                ValueMember = valueMember;
            }

            public string PropiedadListaValores { get; private set; }
            public string DisplayMember { get; private set; }
            public string ValueMember { get; private set; }
        }

        #endregion
    }
}
