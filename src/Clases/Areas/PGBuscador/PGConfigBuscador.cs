/*
 * Holds an XML-serializable search definition: its title, search fields, result fields, display
 * modes, entity links, sort order and row limit. Subclasses implement BuscarResultados, and the
 * public Buscar only forwards to it. The protected SQLSeleccion, SQLJoinCamposPersonalizados,
 * SQLCondicion and SQLOrdenacion properties each build one fragment of a SQL query from the same
 * shared state: _CamposBusqueda, _CamposResultado, _ValorBusquedaGlobal, _ContenidoListaIntermedia
 * and _InformacionPersonalizada. DescripcionBusqueda renders that same state as readable text.
 * Setting InformacionPersonalizada reloads custom fields from the database, and custom result
 * fields are added only if CamposResultado already holds its CampoID, so result fields must be
 * filled before it is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Data;
using System.Data.Linq;

using BD;
using PelveBex;

namespace PelveBex.Clases.Areas.PGBuscador
{
    /// <summary>
    /// XmlSerializer only reads and writes derived types through a base-class reference when they
    /// are listed with XmlInclude, so every concrete subclass that is stored as PGConfigBuscador
    /// must appear here.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(PGConfigBuscadorSQL))]
    [XmlInclude(typeof(PGConfigBuscadorDataTable))]
    [XmlInclude(typeof(PGConfigBuscadorDataTableDelegate))]
    [XmlInclude(typeof(PGRangoFecha))]
    public abstract class PGConfigBuscador : PGObjetoSerializableXML, ICloneable
    {
        /// <summary>
        /// Runs once per process, before the first instance or static member is used, and reads the
        /// multicentre flag from the database configuration into _EsMulticentro. If that read
        /// throws, the runtime wraps the failure in a TypeInitializationException, and every later
        /// use of the type fails the same way.
        /// </summary>
        static PGConfigBuscador()
        {
            _EsMulticentro = PGConfiguracionNucleo.DeBD().EsMulticentro;
        }

        /// <summary>
        /// Copies the current static MaxResultados into this instance's limit. Changing
        /// MaxResultados later does not affect instances that already exist; use
        /// ModificarLimiteResultados for those.
        /// </summary>
        public PGConfigBuscador()
        {
            _LimiteResultados = MaxResultados;
        }

        private string _Titulo = Properties.Resources.PGBuscador_Buscador;
        public string Titulo
        {
          set { _Titulo = value; }
          get { return _Titulo; }
        }

        private string _Descripcion = "";
        public string Descripcion
        {
          set { _Descripcion = value; }
          get { return _Descripcion; }
        }

        private bool _OpcionBD_ConcactNullYieldsNull = false;
        public bool OpcionBD_ConcactNullYieldsNull
        {
          set { _OpcionBD_ConcactNullYieldsNull = value; }
          get { return _OpcionBD_ConcactNullYieldsNull; }
        }


        /// <summary>
        /// Builds a readable summary of the active filters, with parts separated by ", " and a
        /// final period. The global text comes first, then the intermediate list, then each
        /// configurable field that has a value. For example, global text "ana" and a string field
        /// Nombre with the operator named "contiene" and value "x;y" give the resource text, then
        /// 'ana', then ", ", then " [Nombre] contiene 'x' O 'y'.", where O is the resource word for
        /// "or".
        /// </summary>
        public string DescripcionBusqueda
        {
            get
            {
                // Set to false once any part has been written, so that each later part is preceded
                // by ", ".
                bool primerCampo = true;

                StringBuilder sb = new StringBuilder();
                // Global text is described only when it is non-empty and global search is switched
                // on, which matches the check made by SQLCondicion.
                if (!String.IsNullOrEmpty(ValorBusquedaGlobal) && _BusquedaGlobalActiva)
                {                    
                    sb.Append(Properties.Resources.PGBuscador_CualquierCampoContiene + " '");
                    sb.Append(ValorBusquedaGlobal);
                    sb.Append("'");
                    primerCampo = false;
                }

                // Only the stored text decides this. BusquedaListaIntermedia is not checked here,
                // although SQLCondicion needs it to be set before it uses the list.
                if (!String.IsNullOrEmpty(_ContenidoListaIntermedia))
                {
                   
                    if (!primerCampo) sb.Append(", ");
                    sb.Append("[");
                    sb.Append(Properties.Resources.PGBuscador_Trabajadores);
                    sb.Append("] ");
                    sb.Append(Properties.Resources.PGBuscador_Alguno);
                    sb.Append(" (");
                    sb.Append(_ContenidoListaIntermedia);
                    sb.Append(")");
                    primerCampo = false;
                }
                // Fields that are not Configurable are fixed filters. They never show up here,
                // even though SQLCondicionPorCampos always applies them.
                if (_BusquedaPorCamposActiva)
                {
                    foreach (PGCampoBusqueda campo in _CamposBusqueda
                        .Where(x => x.Configurable))
                    {
                        // A null Valor means the user left the field empty, so the field is
                        // skipped with no separator.
                        if (campo.Valor != null)
                        {
                            // A date range holds a PGRangoFecha even when neither end is set. An
                            // empty range is skipped before the separator is written, so no stray
                            // ", " is left behind.
                            if (campo is PGCampoBusqueda_RangoFecha)
                            {
                                if (((PGRangoFecha)campo.Valor).EsNulo)
                                {
                                    continue;
                                }
                            }
                            if (!primerCampo) sb.Append(", ");
                            // Looks up the display name of the field's operator. String, combo,
                            // date and generic fields print it, while yes/no fields and date
                            // ranges do not.
                            string strOperador = PGCampoBusqueda.ListaOperadores
                                .FirstOrDefault(x => x.Tipo == campo.Operador).Nombre;

                            // The leading space means each field after the first is written as ",
                            // [Title]", with two spaces after the comma.
                            sb.Append(" [");
                            sb.Append(campo.Titulo);
                            sb.Append("] ");
                            
                            if (campo is PGCampoBusqueda_Cadena)
                            {
                                bool primerValor = true;

                                sb.Append(strOperador);
                                sb.Append(" ");

                                // String values can hold several alternatives separated by ';'.
                                // Each piece is trimmed and blank pieces are dropped, so " ana;
                                // ;luis " becomes 'ana' O 'luis'.
                                foreach (string strValor in campo.Valor.ToString().Trim().Split(new char[] { ';' }))
                                {
                                    if (!String.IsNullOrEmpty(strValor.Trim()))
                                    {
                                        // Alternatives are joined with the localized word for
                                        // "or", wrapped in spaces.
                                        if (!primerValor) sb.Append(" " + Properties.Resources.PGBuscador_O + " ");
                                        sb.Append("'");
                                        sb.Append(strValor.Trim());
                                        sb.Append("'");
                                        primerValor = false;
                                    }
                                }
                            }
                            else if (campo is PGCampoBusqueda_ComboBox)
                            {
                                bool primerValor = true;
                                PGCampoBusqueda_ComboBox campoBusquedaCombo = campo as PGCampoBusqueda_ComboBox;

                                sb.Append(strOperador);
                                sb.Append(" ");

                                //Concatenamos los textos del combo box
                                if (campo.Operador == PGCampoBusqueda.TipoOperadorCampoBusqueda.Contiene)
                                {
                                    foreach (var campoValor in campo.Valores)
                                    {
                                        if (!primerValor) sb.Append(" " + Properties.Resources.PGBuscador_O + " ");
                                        sb.Append("'");
                                        sb.Append(campoValor);
                                        sb.Append("'");
                                        primerValor = false;
                                    }
                                    // The continue skips the shared primerCampo update at the end
                                    // of the field loop, so the flag has to be set here.
                                    primerCampo = false;
                                    continue;
                                }

                                // For other operators each stored value is translated to its
                                // display text by looking it up in the combo's DataSource, using
                                // ValueMember to match and DisplayMember to show.
                                foreach (var campoValor in campo.Valores)
                                {
                                    if (!primerValor) sb.Append(" " + Properties.Resources.PGBuscador_O + " ");

                                    // Only data sources that implement IListSource, such as
                                    // DataTable, are translated. Any other source throws.
                                    if (campoBusquedaCombo.DataSource is IListSource)
                                    {
                                        IList iLista = ((System.ComponentModel.IListSource)campoBusquedaCombo.DataSource).GetList();

                                        // An empty list appends nothing for this value.
                                        // primerValor is still cleared below, so the next value
                                        // still gets an "or" separator.
                                        if (iLista.Count > 0)
                                        {
                                            // The type of the first item decides how every item is
                                            // read, so the list is assumed to hold items of one
                                            // type.
                                            Type tipoObjeto = iLista[0].GetType();
                                            // IsAssignableFrom is true when the item's type is
                                            // DataRowView or DataRow, or a base of them. The rows
                                            // of a DataTable list come back as DataRowView.
                                            if (tipoObjeto.IsAssignableFrom(typeof(DataRowView)) || 
                                                tipoObjeto.IsAssignableFrom(typeof(DataRow)))
                                            {
                                                foreach (var objeto in iLista)
                                                {
                                                    // Reads the row's string indexer with the
                                                    // ValueMember column name, as in row["Valor"].
                                                    // DeclaredOnly requires the indexer to be declared
                                                    // on the item's own type. The first row whose value
                                                    // Equals the stored value wins; if none matches,
                                                    // nothing is appended for this value.
                                                    if (tipoObjeto.InvokeMember("Item",
                                                        BindingFlags.DeclaredOnly |
                                                        BindingFlags.Instance | BindingFlags.Public |
                                                        BindingFlags.GetProperty,
                                                        null, objeto, new object[] { campoBusquedaCombo.ValueMember }).Equals(campoValor))
                                                    {
                                                        // Reads the DisplayMember column of the matching row
                                                        // through the same indexer.
                                                        object obj = tipoObjeto.InvokeMember("Item",
                                                           BindingFlags.DeclaredOnly |
                                                           BindingFlags.Instance | BindingFlags.Public |
                                                           BindingFlags.GetProperty,
                                                           null, objeto, new object[] { campoBusquedaCombo.DisplayMember });

                                                        sb.Append((obj).ToString());
                                                        break;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Items that are not rows are read as plain objects
                                                // through a public property named by ValueMember. If
                                                // no such property exists, the raw value is shown
                                                // instead.
                                                if (tipoObjeto.GetProperty(campoBusquedaCombo.ValueMember) != null)
                                                {
                                                    PropertyInfo pInfoValueMember = tipoObjeto.GetProperty(campoBusquedaCombo.ValueMember);

                                                    foreach (var objeto in iLista)
                                                    {
                                                        // Equals is called on the property value, so a row
                                                        // whose ValueMember property is null throws here.
                                                        if (pInfoValueMember.GetValue(objeto, null).Equals(campoValor))
                                                        {
                                                            PropertyInfo pInfoDisplayMember =
                                                                tipoObjeto.GetProperty(campoBusquedaCombo.DisplayMember);

                                                            // If the DisplayMember property is missing, the
                                                            // matched raw value is shown instead of its text.
                                                            if (pInfoDisplayMember != null)
                                                            {
                                                                object obj = pInfoDisplayMember.GetValue(objeto, null);

                                                                sb.Append((obj).ToString());
                                                                break;
                                                            }
                                                            else
                                                            {
                                                                sb.Append((campoValor).ToString());
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // The raw value is shown when the items have no
                                                    // ValueMember property to match against.
                                                    sb.Append((campoValor).ToString());
                                                }
                                            }
                                        }
                                    }
                                    else
                                        throw new Exception("Falta de implementar esta conversion del combo para la descripción de la búsqueda");

                                    primerValor = false;
                                }
                            }
                            else if (campo is PGCampoBusqueda_SiNo)
                            {
                                // Yes/no fields print ": " and the localized yes or no text, with
                                // no operator. Valor has already been checked for null, so the
                                // cast to bool only fails when a value of another type is stored.
                                bool valor = (bool)campo.Valor;

                                sb.Append(": ");

                                if (valor)                                    
                                    sb.Append(Properties.Resources.GestorClase_CampoSiNo_Si);
                                else                                    
                                    sb.Append(Properties.Resources.GestorClase_CampoSiNo_No);
                            }
                            else if (campo is PGCampoBusqueda_Fecha)
                            {
                                bool primerValor = true;

                                sb.Append(strOperador);
                                sb.Append(" ");

                                foreach (var valor in campo.Valores)
                                {
                                    if (!primerValor) sb.Append(" " + Properties.Resources.PGBuscador_O + " ");

                                    // The date format is built by placing the .NET format string
                                    // returned for the field's Formato inside a composite format
                                    // item "{0:...}". Each value is then formatted with it.
                                    sb.Append(string.Format("{0:" +
                                        PGUtilidades.FormatoDePGFormatoFecha(((campo as PGCampoBusqueda_Fecha).Formato)) + "}", valor));
                                    primerValor = false;
                                }
                            }
                            else if (campo is PGCampoBusqueda_RangoFecha)
                            {
                                // Date ranges print no operator. The wording depends on which ends
                                // of the range are set.
                                bool primerValor = true;

                                foreach (PGRangoFecha valor in campo.Valores)
                                {
                                    if (!primerValor) sb.Append(" " + Properties.Resources.PGBuscador_O + " ");
                                    // A range with neither end set appends nothing but still
                                    // counts as written, so the next range gets an "or" separator.
                                    if (!valor.Desde.HasValue && !valor.Hasta.HasValue)
                                    {
                                    }
                                    else if (!valor.Desde.HasValue)
                                    {
                                        // A range with only an upper end is shown as the "until"
                                        // text plus the date. The date uses its default ToString,
                                        // not the field's Formato.
                                        sb.Append(Properties.Resources.PGBuscador_Hasta + " ");
                                        sb.Append(valor.Hasta);
                                    }
                                    else if (!valor.Hasta.HasValue)
                                    {
                                        // A range with only a lower end is shown as the "from"
                                        // text plus the date, again with the default ToString.
                                        sb.Append(Properties.Resources.PGBuscador_Desde + " ");
                                        sb.Append(valor.Desde);
                                    }
                                    else
                                    {
                                        // Only a range with both ends set uses the field's
                                        // Formato: "between" start "and" end, each end formatted
                                        // with the same pattern.
                                        sb.Append(Properties.Resources.PGBuscador_Entre + " ");
                                        sb.Append(string.Format("{0:" +
                                            PGUtilidades.FormatoDePGFormatoFecha(((campo as PGCampoBusqueda_RangoFecha).Formato)) + "}", valor.Desde));
                                        sb.Append(" " + Properties.Resources.PGBuscador_Y + " ");
                                        sb.Append(string.Format("{0:" +
                                            PGUtilidades.FormatoDePGFormatoFecha(((campo as PGCampoBusqueda_RangoFecha).Formato)) + "}", valor.Hasta));
                                    }
                                    primerValor = false;
                                }
                            }
                            else
                            {
                                // Any other field type prints its operator and then each value's
                                // default text, joined by the "or" word.
                                bool primerValor = true;

                                sb.Append(strOperador);
                                sb.Append(" ");

                                foreach (var campoValor in campo.Valores)
                                {
                                    if (!primerValor) sb.Append(" " + Properties.Resources.PGBuscador_O + " ");
                                    sb.Append(campoValor);
                                    primerValor = false;
                                }
                            }

                            // Marks that a field has been written, so the next one is preceded by
                            // ", ".
                            primerCampo = false;
                        }
                    }
                }

                // The final period is only added when something was written. A search with nothing
                // active describes itself as an empty string.
                if (sb.Length > 0)
                    sb.Append(".");

                return sb.ToString();
            }
        }

        /// <summary>
        /// The image is not written to XML. Clone copies it separately so the copy gets its own
        /// Image instance.
        /// </summary>
        [XmlIgnore]
        private Image _Imagen;
        [XmlIgnore]
        public System.Drawing.Image Imagen
        {
            set { _Imagen = value; }
            get { return _Imagen; }
        }

        /// <summary>
        /// SQLCondicionClaveGlobal only returns early for exactly "". A value made only of spaces
        /// goes through the parsing and ends up as an empty condition.
        /// </summary>
        private string _ValorBusquedaGlobal = "";
        public string ValorBusquedaGlobal
        {
          set { _ValorBusquedaGlobal = value; }
          get { return _ValorBusquedaGlobal; }
        }

        /// <summary>
        /// Holds the search fields for the global search, the intermediate list search and the
        /// per-field conditions. DescripcionBusqueda, the SQL properties and
        /// CargarCamposInfoPersonalizada all read this list, and the last one also adds and removes
        /// entries in it.
        /// </summary>
        private List<PGCampoBusqueda> _CamposBusqueda = new List<PGCampoBusqueda>();
        public List<PGCampoBusqueda> CamposBusqueda
        {
          set { _CamposBusqueda = value; }
          get { return _CamposBusqueda; }
        }

        /// <summary>
        /// The order matters: CampoID falls back to the first entry, CampoOrden falls back to the
        /// first entry with Mostrar set, and SQLSeleccion writes the columns in this order,
        /// non-custom ones first.
        /// </summary>
        private List<PGCampoResultado> _CamposResultado = new List<PGCampoResultado>();
        public List<PGCampoResultado> CamposResultado
        {
          set { _CamposResultado = value; }
          get { return _CamposResultado; }
        }

        private List<PGModoVisualizacionBuscador> _ModosVisualizacion = new List<PGModoVisualizacionBuscador>();
        public List<PGModoVisualizacionBuscador> ModosVisualizacion
        {
            get { return _ModosVisualizacion; }
            set { _ModosVisualizacion = value; }
        }

        private List<PGLinkEntidad> _LinksEntidad = new List<PGLinkEntidad>();
        public List<PGLinkEntidad> LinksEntidad
        {
          set { _LinksEntidad = value; }
          get { return _LinksEntidad; }
        }
        

        /// <summary>
        /// Backing field for CampoOrden; an empty value turns on the fallback in its getter. The
        /// CampoID getter below falls back to the first result field when _CampoID is empty, and it
        /// throws ArgumentOutOfRangeException when CamposResultado has no entries.
        /// </summary>
        private string _CampoOrden = "";
        public string CampoID
        {
            get { return _CampoID == "" ? _CamposResultado[0].Campo : _CampoID; }
            set { _CampoID = value; }
        }
        
        public string CampoOrden
        {
            // An empty CampoOrden falls back to the first shown result field. This throws
            // NullReferenceException if no field has Mostrar set.
            get { return _CampoOrden == "" ? _CamposResultado.FirstOrDefault(c => c.Mostrar).Campo : _CampoOrden; }
            set { _CampoOrden = value; }
        }

        private string _CampoGrupo = "";
        public string CampoGrupo
        {
            get { return _CampoGrupo; }
            set { _CampoGrupo = value; }
        }

        /// <summary>
        /// Left empty by default so that CampoID resolves to the first result field.
        /// </summary>
        private string _CampoID = "";

        private string _CampoInfoExtra = "";
        public string CampoInfoExtra
        {
            get { return _CampoInfoExtra; }
            set { _CampoInfoExtra = value; }
        }

        /// <summary>
        /// Defaults to null, unlike the other column-name fields here, which default to "".
        /// </summary>
        private string _CampoAudio = null;
        public string CampoAudio
        {
            get { return _CampoAudio; }
            set { _CampoAudio = value; }
        }

        private bool _ResultadosAgrupadosEnMismoSheet;
        public bool ResultadosAgrupadosEnMismoSheet
        {
            get { return _ResultadosAgrupadosEnMismoSheet; }
            set { _ResultadosAgrupadosEnMismoSheet = value; }
        }

        /// <summary>
        /// Chooses between ASC and DESC in SQLOrdenacion.
        /// </summary>
        private bool _OrdenarAscendente = true;
        public bool OrdenarAscendente
        {
          set { _OrdenarAscendente = value; }
          get { return _OrdenarAscendente; }
        }

        /// <summary>
        /// Static, so the value is shared by every search definition in the process. Each instance
        /// copies it only when it is constructed.
        /// </summary>
        private static int _MaxResultados = 100;
        public static int MaxResultados
        {
            get { return _MaxResultados; }
            set
            {
                _MaxResultados = value;
                if (_MaxResultados > Int32.MaxValue)
                {                    
                    _MaxResultados = 0;
                }
            }
        }

        /// <summary>
        /// Used as the TOP value in SQLSeleccion. A value of zero or less leaves the TOP clause
        /// out, so the number of rows is not limited.
        /// </summary>
        private int _LimiteResultados = MaxResultados;
        [Browsable(false)]
        public int LimiteResultados
        {
            get { return _LimiteResultados; }
        }

        /// <summary>
        /// The only way to change an instance's limit, because LimiteResultados has no setter. It
        /// is not shown in property grids either, because of Browsable(false).
        /// </summary>
        public void ModificarLimiteResultados(int limite)
        {
            _LimiteResultados = limite;
        }

        /// <summary>
        /// Stored under the property name PermitirConfigurarBusqueda when serialized, even though
        /// the field has a different name.
        /// </summary>
        private bool _PermitirModificarCamposBusqueda = true;
        public bool PermitirConfigurarBusqueda
        {
          set { _PermitirModificarCamposBusqueda = value; }
          get { return _PermitirModificarCamposBusqueda; }
        }

        private bool _BuscarAlIniciar = false;
        public bool BuscarAlIniciar
        {
          set { _BuscarAlIniciar = value; }
          get { return _BuscarAlIniciar; }
        }

      /// <summary>
      /// Set by the static constructor from the database configuration. It is internal, so other
      /// classes in the assembly can read or change it.
      /// </summary>
      internal static bool _EsMulticentro = false;

      
        // Si no se selecciona ninguno mostramos todos
        private bool _PermitirSeleccionMultiple = true;
        public bool PermitirSeleccionMultiple
        {
          set { _PermitirSeleccionMultiple = value; }
          get { return _PermitirSeleccionMultiple; }
        }

        /// <summary>
        /// While this is false, SQLCondicionPorCampos and DescripcionBusqueda only use the fields
        /// that are not Configurable. The user's own field filters are ignored until it is switched
        /// on.
        /// </summary>
        private bool _BusquedaPorCamposActiva = false;
        public bool BusquedaPorCamposActiva
        {
          set { _BusquedaPorCamposActiva = value; }
          get { return _BusquedaPorCamposActiva; }
        }
        
        /// <summary>
        /// While this is true, SQLCondicion includes the condition built from ValorBusquedaGlobal.
        /// </summary>
        private bool _BusquedaGlobalActiva = true;
        public bool BusquedaGlobalActiva
        {
          set { _BusquedaGlobalActiva = value; }
          get { return _BusquedaGlobalActiva; }
        }

        private bool _BusquedaPorCamposVisible = true;
        public bool BusquedaPorCamposVisible
        {
          set { _BusquedaPorCamposVisible = value; }
          get { return _BusquedaPorCamposVisible; }
        }

        private bool _BusquedaGlobalVisible = true;
        public bool BusquedaGlobalVisible
        {
          set { _BusquedaGlobalVisible = value; }
          get { return _BusquedaGlobalVisible; }
        }

        /// <summary>
        /// This enum has only the one value. BusquedaListaIntermedia being null is what turns the
        /// intermediate list condition off in SQLCondicion.
        /// </summary>
        public enum TipoBusquedaListaIntermedia
        {
            Trabajador
        }

        public TipoBusquedaListaIntermedia? BusquedaListaIntermedia { get; set; }

        /// <summary>
        /// Buscador de la lista intermedia de trabajadores: la persona (PAC_Persona) de cada
        /// TRA_Trabajador. La aplicación puede sustituirlo.
        /// </summary>
        [XmlIgnore]
        public static PGConfigBuscador BuscadorListaIntermediaTrabajadores { get; set; } = new PGConfigBuscadorSQL(
            "SELECT P.ID, P.NombreCompleto FROM PAC_Persona AS P INNER JOIN TRA_Trabajador AS T ON T.IDPersona = P.ID")
        {
            Titulo = Properties.Resources.PGBuscador_Trabajadores,
            CamposResultado = { new PGCampoResultado("ID", "ID", false), new PGCampoResultado("NombreCompleto", Properties.Resources.PGBuscador_Trabajadores) },
            CamposBusqueda = { new PGCampoBusqueda_Cadena("NombreCompleto", Properties.Resources.PGBuscador_Trabajadores) }
        };

        /// <summary>
        /// Not serialized. It holds the intermediate list text, which is parsed like the global
        /// search text by SQLCondicionListaIntermedia and shown by DescripcionBusqueda.
        /// </summary>
        private string _ContenidoListaIntermedia = "";
        [XmlIgnore]
        public string ContenidoListaIntermedia 
        {
            get { return _ContenidoListaIntermedia; }
            set { _ContenidoListaIntermedia = value; }
        }


        /// <summary>
        /// Links this search to a custom-field table. Entidad chooses the CLI_Cliente or
        /// TRA_Trabajador family of tables, and CampoID names the column of the [Busqueda] query
        /// that holds the entity's ID for the join. The parameterless constructor lets
        /// XmlSerializer create the object.
        /// </summary>
        public class AccesoInfoPersonalizada
        {
            public enum EntidadInfoPersonalizada
            {
                Trabajador,
                Cliente
            }

            public EntidadInfoPersonalizada Entidad { get; set; }
            public string CampoID { get; set; }

            public AccesoInfoPersonalizada() { }
            public AccesoInfoPersonalizada(EntidadInfoPersonalizada entidad, string campoID)
            {
                this.Entidad = entidad;
                this.CampoID = campoID;
            }
        }

        private AccesoInfoPersonalizada _InformacionPersonalizada = null;
        public AccesoInfoPersonalizada InformacionPersonalizada
        {
            get { return _InformacionPersonalizada; }
            // Every assignment reloads the custom fields, and that includes the one XmlSerializer
            // makes while deserializing, so reading a stored search from XML queries the database.
            set
            {
                _InformacionPersonalizada = value;
                CargarCamposInfoPersonalizada();
            }
        }        

        /// <summary>
        /// Carga los campos personalizados en el buscador
        /// </summary>
        private void CargarCamposInfoPersonalizada()
        {
            // Earlier custom fields are removed first, so setting the value again, or setting it
            // to null, never leaves duplicates or fields from the previous entity behind.
            CamposBusqueda.RemoveAll(x => x.Personalizado);
            CamposResultado.RemoveAll(x => x.Personalizado);

            if (_InformacionPersonalizada == null) return;

            // Without an ID column there is nothing to join on, so no custom fields are loaded.
            if (string.IsNullOrEmpty(_InformacionPersonalizada.CampoID)) return;

            // The entity chooses which table's rows to read from PAC_Configuracion_CamposExtras.
            // Any value other than Cliente means TRA_Trabajador.
            string tabla = "";
            if (_InformacionPersonalizada.Entidad == AccesoInfoPersonalizada.EntidadInfoPersonalizada.Cliente)
                tabla = "CLI_Cliente";
            else
                tabla = "TRA_Trabajador";

            // The data context is disposed when the using block ends, so both queries run inside
            // it.
            using (BDDataContext db = new BDDataContext())
            {
                // Only extra fields flagged for searching become search fields. Each stored type
                // string is compared with the text DaCadenaEnum gives for a known type, to choose
                // the field class.
                foreach (PAC_Configuracion_CamposExtra campoConfig in db.PAC_Configuracion_CamposExtras
                                .Where(x => x.Tabla == tabla && x.CampoBusqueda == true))
                {
                    PGCampoBusqueda campo = null;

                    if (campoConfig.Tipo == PAC_Configuracion_CamposExtra.DaCadenaEnum(PAC_Configuracion_CamposExtra.EnumTipoSistema.si_no))
                    {
                        campo = new PGCampoBusqueda_SiNo(campoConfig.NombreCampo, campoConfig.Etiqueta, null);
                    }
                    else if (campoConfig.Tipo == PAC_Configuracion_CamposExtra.DaCadenaEnum(PAC_Configuracion_CamposExtra.EnumTipoSistema.real))
                    {
                        // Numeric custom fields use the Igual operator, so the global search
                        // compares them with "=" only when a word parses as a number.
                        campo = new PGCampoBusqueda_Numero(
                            campoConfig.NombreCampo, campoConfig.Etiqueta, null, PGCampoBusqueda.TipoOperadorCampoBusqueda.Igual, PGCampoBusqueda_Numero.TipoNumero.Decimal);
                    }
                    else if (campoConfig.Tipo == PAC_Configuracion_CamposExtra.DaCadenaEnum(PAC_Configuracion_CamposExtra.EnumTipoSistema.entero))
                    {
                        campo = new PGCampoBusqueda_Numero(
                            campoConfig.NombreCampo, campoConfig.Etiqueta, null, PGCampoBusqueda.TipoOperadorCampoBusqueda.Igual, PGCampoBusqueda_Numero.TipoNumero.Entero);
                    }
                    else if (campoConfig.Tipo == PAC_Configuracion_CamposExtra.DaCadenaEnum(PAC_Configuracion_CamposExtra.EnumTipoSistema.fecha))
                    {
                        // Date types become ranges with the PorDefecto operator. The global and
                        // intermediate list searches only look at Contiene, Igual and Distinto, so
                        // these fields are left out of them.
                        campo = new PGCampoBusqueda_RangoFecha(campoConfig.NombreCampo, campoConfig.Etiqueta, null, PGCampoBusqueda.TipoOperadorCampoBusqueda.PorDefecto, PGFormatoFecha.Fecha);
                    }
                    else if (campoConfig.Tipo == PAC_Configuracion_CamposExtra.DaCadenaEnum(PAC_Configuracion_CamposExtra.EnumTipoSistema.fecha_hora))
                    {
                        campo = new PGCampoBusqueda_RangoFecha(campoConfig.NombreCampo, campoConfig.Etiqueta, null, PGCampoBusqueda.TipoOperadorCampoBusqueda.PorDefecto, PGFormatoFecha.Fecha_Hora);
                    }
                    else if (campoConfig.Tipo == PAC_Configuracion_CamposExtra.DaCadenaEnum(PAC_Configuracion_CamposExtra.EnumTipoSistema.lista))
                    {
                        // A list field's options are the lines of Parametros, with blank lines
                        // removed. Each line is both value and text, so "Alto" and "Bajo" on two
                        // lines give two rows. Splitting uses Environment.NewLine, so text
                        // separated by a lone "\n" on Windows stays as one option.
                        List<ParCombo> combo = new List<ParCombo>();
                        if (campoConfig.Parametros != null)
                        {
                            foreach (string valorLista in campoConfig.Parametros.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
                            {
                                combo.Add(new ParCombo(valorLista, valorLista));
                            }
                        }

                        // The options are turned into a DataTable named "valores" with the columns
                        // Valor and Texto. With the Contiene operator, DescripcionBusqueda shows
                        // the raw values, and the global search matches the field with LIKE.
                        campo = new PGCampoBusqueda_ComboBox(campoConfig.NombreCampo, campoConfig.Etiqueta, null, PGCampoBusqueda.TipoOperadorCampoBusqueda.Contiene,
                            BDDataContext.LINQToDataTable("valores", combo), "Valor", "Texto");
                    }
                    else if (campoConfig.Tipo == PAC_Configuracion_CamposExtra.DaCadenaEnum(PAC_Configuracion_CamposExtra.EnumTipoSistema.cadena_1_linea))
                    {
                        campo = new PGCampoBusqueda_Cadena(campoConfig.NombreCampo, campoConfig.Etiqueta);
                    }

                    // Personalizado marks the field so the next reload removes it and so
                    // SQLSeleccion and SQLCondicionPorCamposPersonalizados can tell it apart.
                    campo.TextoAyuda = campoConfig.Descripcion;
                    campo.Personalizado = true;
                    _CamposBusqueda.Add(campo);
                }

                // si campo personalizado no está en los campos de resultado, ya se encarga el motor de
                // hacerlos calculables
                if (CamposResultado.Any(x => x.Campo.ToUpper().Equals(this._InformacionPersonalizada.CampoID.ToUpper())) == false)
                    return;

                // Only extra fields flagged as result fields are added as columns. SQLSeleccion
                // places them after the regular columns, under the custom-table alias.
                foreach (PAC_Configuracion_CamposExtra campoConfig in db.PAC_Configuracion_CamposExtras
                                .Where(x => x.Tabla == tabla && x.CampoResultado == true))
                {
                    PGCampoResultado campo = new PGCampoResultado(campoConfig.NombreCampo, campoConfig.Etiqueta);
                    campo.Personalizado = true;
                    _CamposResultado.Add(campo);
                }                
            }
        }


        /// <summary>
        /// The session is runtime state only and is never written to XML.
        /// </summary>
        [XmlIgnore]
        public PGSesion.PGSesion Sesion { get; set; }

        /// <summary>
        /// Realiza la búsqueda en la base de datos y devuelve los resultados
        /// en una tabla de datos.
        /// </summary>
        /// <returns>Tabla de datos con los resultados</returns>
        protected abstract System.Data.DataTable BuscarResultados();

        /// <summary>
        /// The public entry point. It runs the subclass's query and returns its rows.
        /// </summary>
        public System.Data.DataTable Buscar()
        {
            return BuscarResultados();
        }

        #region Construción de Cadenas de Condiciones

        internal static string CrearAndDeCondiciones(List<String> condiciones)
        {
            return CrearCondicion(condiciones, "AND");
        }

        internal static string CrearOrDeCondiciones(List<String> condiciones)
        {
            return CrearCondicion(condiciones, "OR");
        }

        /// <summary>
        /// Joins the non-empty conditions with the given operator and puts the whole result in
        /// parentheses. For example, "a", "" and "b" with AND give "(a AND b)", and a single "a"
        /// gives "(a)". An empty list, or one made only of "" entries, gives "", which lets nested
        /// callers drop a level that produced nothing.
        /// </summary>
        internal static string CrearCondicion(List<String> condiciones, string operador)
        {
            bool primerCampo = true;
            bool condicionCreada = false;
            string strCondicion = "";

            foreach (string condicion in condiciones)
            {
                // Only exact empty strings are skipped. Conditions made of spaces are kept.
                if (condicion == "") continue;

                condicionCreada = true;

                if (primerCampo)
                {
                    primerCampo = false;
                    strCondicion += "(";
                }
                else
                {
                    strCondicion += " " + operador + " ";
                }

                strCondicion += condicion;
            }


            if (condicionCreada)
                strCondicion += ")";

            return strCondicion;
        }

        #endregion

        /// <summary>
        /// Builds the column list of the query, without FROM. For example, with a limit of 100 and
        /// the result fields ID and Nombre, it gives "SELECT TOP 100 [Busqueda].ID,
        /// [Busqueda].Nombre". The subclass has to provide a source aliased [Busqueda].
        /// </summary>
        protected string SQLSeleccion
        {
            get
            {
                string str = "SELECT";

                if (_LimiteResultados > 0)
                {
                    str += " TOP " + _LimiteResultados.ToString();
                }

                bool primerCampo = true;
                // Regular columns come first, read from the [Busqueda] source.
                foreach (PGCampoResultado campo in this.CamposResultado.Where(x => !x.Personalizado))
                {
                    if (!primerCampo) str += ",";
                    str += " [Busqueda]." + campo.Campo;
                    primerCampo = false;
                }

                // Custom columns use the [Cli] or [Trab] alias, the same one
                // SQLJoinCamposPersonalizados declares, so that join has to be part of the query
                // whenever this adds columns.
                if (_InformacionPersonalizada != null)
                {
                    string select = (_InformacionPersonalizada.Entidad == AccesoInfoPersonalizada.EntidadInfoPersonalizada.Cliente)
                        ? "[Cli]" : "[Trab]";

                    foreach (PGCampoResultado campo in this.CamposResultado.Where(x => x.Personalizado))
                    {
                        if (!primerCampo) str += ",";
                        str += " " + select + "." + campo.Campo;
                        primerCampo = false;
                    }
                }

                return str;
            }            
        }

        /// <summary>
        /// Obtiene la condicion where para la busqueda del sql
        /// </summary>
        protected string SQLCondicion
        {
            // Combines the global search, the field conditions and the intermediate list with AND.
            // Parts that come back empty are dropped, and the result is "" when nothing applies,
            // so the caller has to add WHERE only if there is text.
            get
            {
                // Si hay parámetro de busqueda global, generar condicion global
                string claveGlobal = "";
                if (BusquedaGlobalActiva)
                {
                    claveGlobal = SQLCondicionClaveGlobal;
                }

                string listaIntermedia = "";
                // The intermediate list condition is only built when a list type is set. Its text
                // is not enough on its own.
                if (BusquedaListaIntermedia != null)
                {
                    listaIntermedia = SQLCondicionListaIntermedia;
                }

                //la condicion encadenamos todas las condiciones con AND
                //y al que la usa le tocara reemplazar las constantes #parametros#
                string condicionPorCampos = SQLCondicionPorCampos;

                return CrearAndDeCondiciones(new List<string>() { claveGlobal, condicionPorCampos, listaIntermedia });
            }
        }

        /// <summary>
        /// Obtiene la condicion where para la busqueda del sql, de la lista intermedia
        /// </summary>
        protected string SQLCondicionListaIntermedia
        {
            // Parses ContenidoListaIntermedia in the same way SQLCondicionClaveGlobal parses the
            // global text, against the same _CamposBusqueda. ';' separates groups joined with OR,
            // spaces separate words joined with AND, and each word is joined with OR across the
            // fields.
            get
            {
                // Only an exact empty string returns early. Text made only of spaces is trimmed to
                // a single empty group, which is skipped, and CrearOrDeCondiciones then returns
                // "".
                if (ContenidoListaIntermedia == "")
                    return "";

                // las condiciones entre separadas por espacios las agrupamos por AND
                List<String> condicionesAND = new List<string>();

                foreach (string palabras in ContenidoListaIntermedia.Trim().Split(';'))
                {
                    if (!String.IsNullOrEmpty(palabras))
                    {
                        List<String> palabrasAND = new List<string>();

                        // Spaces inside double quotes do not split words. For example, ana "de la"
                        // x gives the words ana, "de la" and x. Consecutive spaces give empty
                        // words, which are skipped below.
                        bool enComillas = false;
                        int inicioPalabra = 0;
                        for (int i = 0; i < palabras.Length; i++)
                        {
                            if (palabras[i] == '"')
                                enComillas = !enComillas;
                            else if (palabras[i] == ' ' && !enComillas)
                            {
                                palabrasAND.Add(palabras.Substring(inicioPalabra, i - inicioPalabra));
                                inicioPalabra = i + 1;
                            }
                        }

                        // The last word is added when text follows the last space.
                        if (inicioPalabra < palabras.Length)
                            palabrasAND.Add(palabras.Substring(inicioPalabra));

                        List<String> camposAND = new List<string>();

                        foreach (string palabra in palabrasAND)
                        {
                            if (palabra == "" || palabra == "\"" || palabra == "\"\"")
                                continue;

                            // Creamos un array de condiciones por cada campo
                            List<String> condicionesOR = new List<string>();

                            // For Contiene fields, a word containing a quote is matched exactly
                            // once its quotes are removed; otherwise it is matched with LIKE
                            // '%word%'. Single quotes are doubled so the word stays inside the SQL
                            // string literal.
                            foreach (PGCampoBusqueda campo in _CamposBusqueda.Where(c => c.Operador == PGCampoBusqueda.TipoOperadorCampoBusqueda.Contiene))
                            {
                                if (palabra.Contains('"'))
                                {
                                    string palabraSinComillas = palabra.Replace("\"", "");
                                    condicionesOR.Add(campo.Campo + " = '" + palabraSinComillas.Replace("'", "''") + "'");
                                }
                                else
                                    condicionesOR.Add(campo.Campo + " LIKE '%" + palabra.Replace("'", "''") + "%'");
                            }

                            // For numeric Igual fields, commas become dots, so "3,5" becomes
                            // "3.5". The word is only added if it parses as an int or a double,
                            // and the text itself goes into the SQL without quotes.
                            foreach (PGCampoBusqueda campo in _CamposBusqueda.Where(c => c.Operador == PGCampoBusqueda.TipoOperadorCampoBusqueda.Igual))
                            {
                                if (campo is PGCampoBusqueda_Numero)
                                {
                                    string palabraParseada = palabra.ToString().Replace(',', '.');

                                    int intValue;
                                    double doubleValue;

                                    if (int.TryParse(palabraParseada, out intValue) || double.TryParse(palabraParseada, out doubleValue))
                                    {
                                        condicionesOR.Add(campo.Campo + " = " + palabraParseada);
                                    }
                                }
                                else
                                {
                                    // For other Igual fields, the field itself turns the word,
                                    // without quotes and with a flag saying whether it was quoted,
                                    // into the values to compare. Each returned value adds one
                                    // equality.
                                    foreach (var valorPosible in campo.ValoresPosiblesParaBusquedaGlobal(palabra.Replace("\"", ""), palabra.Contains('"')))
                                    {
                                        condicionesOR.Add(campo.Campo + " = '" + valorPosible.ToString().Replace("'", "''") + "'");
                                    }
                                }
                            }

                            // Distinto fields build the same conditions with <>. They are joined
                            // with OR together with the other fields' conditions for the same
                            // word.
                            foreach (PGCampoBusqueda campo in _CamposBusqueda.Where(c => c.Operador == PGCampoBusqueda.TipoOperadorCampoBusqueda.Distinto))
                            {
                                if (campo is PGCampoBusqueda_Numero)
                                {
                                    string palabraParseada = palabra.ToString().Replace(',', '.');

                                    int intValue;
                                    double doubleValue;

                                    if (int.TryParse(palabraParseada, out intValue) || double.TryParse(palabraParseada, out doubleValue))
                                    {
                                        condicionesOR.Add(campo.Campo + " <> " + palabraParseada);
                                    }
                                }
                                else
                                {
                                    foreach (var valorPosible in campo.ValoresPosiblesParaBusquedaGlobal(palabra.Replace("\"", ""), palabra.Contains('"')))
                                    {
                                        condicionesOR.Add(campo.Campo + " <> '" + valorPosible.ToString().Replace("'", "''") + "'");
                                    }
                                }
                            }

                            // A word that no field produced a condition for gives "" here, and the
                            // AND below drops it, so the word does not filter anything.
                            camposAND.Add(CrearOrDeCondiciones(condicionesOR));
                        }

                        condicionesAND.Add(CrearAndDeCondiciones(camposAND));
                    }
                }

                return CrearOrDeCondiciones(condicionesAND);
            }
        }


        /// <summary>
        /// Condiciones de la busqueda solo de los campos personalizados activos
        /// </summary>
        public string SQLCondicionPorCamposPersonalizados
        {
            // Same rule as SQLCondicionPorCampos, limited to custom fields. While field search is
            // off, only the custom fields that are not Configurable apply.
            get
            {
                if (BusquedaPorCamposActiva)
                    return CrearAndDeCondiciones(_CamposBusqueda.Where(c => c.Personalizado && !c.EsVariable).Select(c => c.CondicionSQL).ToList());
                else
                    return CrearAndDeCondiciones(_CamposBusqueda.Where(c => c.Personalizado && !c.EsVariable && !c.Configurable).Select(c => c.CondicionSQL).ToList());
            }
        }

        #region CONDICIONES

        /// <summary>
        /// Devuelve la condición de búsqueda global a partir del campo this.ValorBusquedaGlobal
        /// </summary>
        protected string SQLCondicionClaveGlobal
        {
            // Turns the global search text into SQL. For example, with the Contiene fields Nombre
            // and Apellido, "ana luis;pepe" gives "(((Nombre LIKE '%ana%' OR Apellido LIKE
            // '%ana%') AND (Nombre LIKE '%luis%' OR Apellido LIKE '%luis%')) OR ((Nombre LIKE
            // '%pepe%' OR Apellido LIKE '%pepe%')))".
            get
            {
                if (_ValorBusquedaGlobal == "")
                    return "";

                // las condiciones entre separadas por espacios las agrupamos por AND
                List<String> condicionesAND = new List<string>();

                // Each ';' group becomes one alternative. Empty groups, such as the one after a
                // trailing ';', are skipped.
                foreach (string palabras in _ValorBusquedaGlobal.Trim().Split(';'))
                {
                    if (!String.IsNullOrEmpty(palabras))
                    {
                        List<String> palabrasAND = new List<string>();

                        // Hay que vigilar el caso en el que una palabra vaya entre comillas, p. ej. nombre:"nombre apellido"
                        // con el delimitador por espacio estaríamos dividiendo el texto entre comillas incorrectamente
                        bool enComillas = false;
                        int inicioPalabra = 0;
                        // The quote flag toggles at every double quote. An unclosed quote keeps
                        // the rest of the group in one word.
                        for (int i = 0; i < palabras.Length; i++)
                        {
                            if (palabras[i] == '"')
                                enComillas = !enComillas;
                            else if (palabras[i] == ' ' && !enComillas)
                            {
                                palabrasAND.Add(palabras.Substring(inicioPalabra, i - inicioPalabra));
                                inicioPalabra = i + 1;
                            }
                        }

                        // Comprobamos si hay que añadir la última palabra debido a que el último carácter no es un espacio
                        if (inicioPalabra < palabras.Length)
                            palabrasAND.Add(palabras.Substring(inicioPalabra));

                        // Creamos un array de condiciones por cada campo
                        List<String> camposAND = new List<string>();

                        foreach (string palabra in palabrasAND)
                        {
                            // Se puede dar el caso en el que la palabra sea solo unas comillas,
                            // lo que generaría condiciones del tipo LIKE '%"%'
                            if (palabra == "" || palabra == "\"" || palabra == "\"\"")
                                continue;

                            // Creamos un array de condiciones por cada campo
                            List<String> condicionesOR = new List<string>();

                            foreach (PGCampoBusqueda campo in _CamposBusqueda.Where(c => c.Operador == PGCampoBusqueda.TipoOperadorCampoBusqueda.Contiene))
                            {
                                // Quoting a word switches Contiene fields from a partial LIKE
                                // match to an exact equality.
                                if (palabra.Contains('"'))
                                {
                                    string palabraSinComillas = palabra.Replace("\"", "");
                                    condicionesOR.Add(campo.Campo + " = '" + palabraSinComillas.Replace("'", "''") + "'");
                                }
                                else
                                    condicionesOR.Add(campo.Campo + " LIKE '%" + palabra.Replace("'", "''") + "%'");
                            }

                            foreach (PGCampoBusqueda campo in _CamposBusqueda.Where(c => c.Operador == PGCampoBusqueda.TipoOperadorCampoBusqueda.Igual))
                            {
                                if (campo is PGCampoBusqueda_Numero)
                                {
                                    string palabraParseada = palabra.ToString().Replace(',', '.');

                                    int intValue;
                                    double doubleValue;

                                    // Parsing only decides whether the condition is added. The SQL
                                    // gets the text with the comma replaced, not the parsed
                                    // number.
                                    if (int.TryParse(palabraParseada, out intValue) || double.TryParse(palabraParseada, out doubleValue))
                                    {
                                        condicionesOR.Add(campo.Campo + " = " + palabraParseada);
                                    }
                                }
                                else
                                {
                                    // The field's own ValoresPosiblesParaBusquedaGlobal decides
                                    // which stored values a word stands for. If it returns none,
                                    // this field adds nothing for the word.
                                    foreach (var valorPosible in campo.ValoresPosiblesParaBusquedaGlobal(palabra.Replace("\"", ""), palabra.Contains('"')))
                                    {
                                        condicionesOR.Add(campo.Campo + " = '" + valorPosible.ToString().Replace("'", "''") + "'");
                                    }
                                }
                            }

                            foreach (PGCampoBusqueda campo in _CamposBusqueda.Where(c => c.Operador == PGCampoBusqueda.TipoOperadorCampoBusqueda.Distinto))
                            {
                                if (campo is PGCampoBusqueda_Numero)
                                {
                                    string palabraParseada = palabra.ToString().Replace(',', '.');

                                    int intValue;
                                    double doubleValue;

                                    if (int.TryParse(palabraParseada, out intValue) || double.TryParse(palabraParseada, out doubleValue))
                                    {
                                        condicionesOR.Add(campo.Campo + " <> " + palabraParseada);
                                    }
                                }
                                else
                                {
                                    foreach (var valorPosible in campo.ValoresPosiblesParaBusquedaGlobal(palabra.Replace("\"", ""), palabra.Contains('"')))
                                    {
                                        condicionesOR.Add(campo.Campo + " <> '" + valorPosible.ToString().Replace("'", "''") + "'");
                                    }
                                }
                            }

                            // Each word has to match at least one field; the words of a group are
                            // then joined with AND below.
                            camposAND.Add(CrearOrDeCondiciones(condicionesOR));
                        }

                        condicionesAND.Add(CrearAndDeCondiciones(camposAND));
                    }
                }

                return CrearOrDeCondiciones(condicionesAND);
            }
        }

        /// <summary>
        /// Devuelve la condición de búsqueda por campos
        /// </summary>
        protected string SQLCondicionPorCampos
        {
            // Joins each field's CondicionSQL with AND. Fields marked EsVariable are always left
            // out, and Configurable fields only count while field search is on, so fixed filters
            // always apply. Fields whose condition is "" are dropped.
            get
            {
                if (BusquedaPorCamposActiva)
                    return CrearAndDeCondiciones(_CamposBusqueda.Where(c => !c.EsVariable).Select(c => c.CondicionSQL).ToList());
                else
                    return CrearAndDeCondiciones(_CamposBusqueda.Where(c => !c.EsVariable && !c.Configurable).Select(c => c.CondicionSQL).ToList());
            }
        }

        #endregion

        /// <summary>
        /// Starts with a space so it can be added straight after the WHERE part. Through
        /// CampoOrden's fallback, an empty _CampoOrden sorts by the first result field that is
        /// shown.
        /// </summary>
        protected string SQLOrdenacion
        {
            get
            {
                return _OrdenarAscendente ?
                " ORDER BY " + CampoOrden + " ASC" :
                " ORDER BY " + CampoOrden + " DESC";
            }
        }        

        /// <summary>
        /// Gives "" when no custom entity is set. Otherwise, with CampoID "IDTrab", it gives "LEFT
        /// JOIN TRA_Trabajador_CamposExtra AS [Trab] ON [Trab].ID = [Busqueda].IDTrab". The LEFT
        /// join keeps rows that have no custom data.
        /// </summary>
        protected string SQLJoinCamposPersonalizados
        {
            get
            {
                if (_InformacionPersonalizada == null)
                    return "";

                return string.Format(@"LEFT JOIN {0}_CamposExtra AS {1} ON {1}.ID = [Busqueda].{2}",
                    _InformacionPersonalizada.Entidad == AccesoInfoPersonalizada.EntidadInfoPersonalizada.Trabajador ? "TRA_Trabajador" :
                    "CLI_Cliente",
                    _InformacionPersonalizada.Entidad == AccesoInfoPersonalizada.EntidadInfoPersonalizada.Trabajador ? "[Trab]" : "[Cli]",
                    _InformacionPersonalizada.CampoID);
            }
        }

        /// <summary>
        /// Validar los datos del buscador. Si no es válido lanzará una excepción con la descripción 
        /// del error detectado
        /// </summary>
        public virtual void Validar()
        {
            //Comprobamos que el campo identificador sea uno de los campos de resultado
            if (!_CamposResultado.Exists(c => c.Campo == this.CampoID))
            {
                // CampoID is read through its getter, so an empty _CampoID passes as long as the
                // first result field exists.
                throw new Exception("El campo ID seleccionado no existe en la colección de campos resultado.");
            }

            //Comprobamos que el campo de orden sea uno de los campos de resultado
            if (!_CamposResultado.Exists(c => c.Campo == this.CampoOrden))
            {
                // CampoOrden is also read through its fallback, which throws
                // NullReferenceException before this check when no result field is shown.
                throw new Exception("El campo Campo Orden seleccionado no existe en la colección de campos resultado.");
            }


            //Comprobamos que los campos de los links sean campos de resultado
            foreach (PGLinkEntidad link in _LinksEntidad)
            {
                // Both the ID column and the text column of every link must be result fields. The
                // first link that fails stops validation.
                if (!_CamposResultado.Exists(c => c.Campo == link.CampoID) ||
                    !_CamposResultado.Exists(c => c.Campo == link.CampoTexto))
                {
                    throw new Exception("Existen campos referenciados en la lista de links no incluidos en la colección de campos resultado.");
                }
            }
        }

        /// <summary>
        /// Adds a search field or replaces one with the same column, so a search never holds two
        /// fields for the same Campo.
        /// </summary>
        public void AnadirFiltro(PGCampoBusqueda campo)
        {
            PGCampoBusqueda filtro;

            if (campo.Configurable)
            {
                filtro = campo;
            }
            else
            {
                filtro = campo;
            }

            // Columns are matched with string ==, which is ordinal and case-sensitive, so "Nombre"
            // and "NOMBRE" count as different fields.
            if (this.CamposBusqueda.Exists(
                delegate(PGCampoBusqueda x) { return x.Campo == campo.Campo; }))
            {
                int index = this.CamposBusqueda.FindIndex(
                    delegate(PGCampoBusqueda x) { return x.Campo == campo.Campo; });

                // Removing and inserting at the same index keeps the replaced field in its
                // original position. Only the first match is replaced.
                this.CamposBusqueda.RemoveAt(index);
                this.CamposBusqueda.Insert(index, filtro);
            }
            else
            {
                this.CamposBusqueda.Add(filtro);
            }
        }

        /// <summary>
        /// After the base copy, the image is cloned when one is set, so the copy gets its own Image
        /// instance and disposing one does not affect the other.
        /// </summary>
        public virtual object Clone()
        {
            PGConfigBuscador clonado = base.Clone() as PGConfigBuscador;
            if (this.Imagen != null)
                clonado.Imagen = (Image)this.Imagen.Clone();
            return clonado;
        }        
    }

    
}
