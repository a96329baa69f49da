using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using System.Windows.Forms;
using System.Data;
using System.Reflection;
using System.Linq.Expressions;

namespace PelveBex.Clases.Areas.PGBuscador
{
    [Serializable]
    public class PGCampoBusqueda_ComboBox : PGCampoBusqueda
    {
        #region Miembros

        private DataTable _DataSourceTabla = null;
        public DataTable DataSourceTabla
        {
            get { return _DataSourceTabla; }
            set { _DataSourceTabla = value; }
        }

        /// <summary>
        /// Type itself cannot be written by the XML serializer, so it is skipped with XmlIgnore and
        /// carried by NombreClaseLinq instead.
        /// </summary>
        private Type _DataSourceLinq = null;
        [System.Xml.Serialization.XmlIgnore]
        public Type DataSourceLinq
        {
            get { return _DataSourceLinq; }
            set { _DataSourceLinq = value; }
        }

        /// <summary>
        /// Text form of DataSourceLinq as "FullName,AssemblyName", which Type.GetType can read back
        /// when the criterion is deserialized. Empty or null text clears the type, and a name that
        /// Type.GetType cannot resolve also leaves it null.
        /// </summary>
        public string NombreClaseLinq
        {
            get
            {
                if (_DataSourceLinq == null)
                    return "";
                return _DataSourceLinq.FullName + "," + _DataSourceLinq.Assembly.GetName().Name;
            }
            set
            {
                if (value == "" || value == null)
                    _DataSourceLinq = null;
                else
                    _DataSourceLinq = Type.GetType(value);
            }
        }

        private string _ValueMember = "";
        private string _DisplayMember = "";
        private string _DataSourceSQL = "";
        public string DataSourceSQL
        {
            get { return _DataSourceSQL; }
            set { _DataSourceSQL = value; }
        }

        public string ValueMember
        {
            get { return _ValueMember; }
            set { _ValueMember = value; }
        }

        public string DisplayMember
        {
            get { return _DisplayMember; }
            set { _DisplayMember = value; }
        }


        /// <summary>
        /// Reads the public property named exactly campo from item by reflection and returns null
        /// when there is no such property; a null item throws.
        /// </summary>
        private object DarCampo(object item, string campo)
        {
            PropertyInfo pi = item.GetType().GetProperties().FirstOrDefault(x => x.Name == campo);
            if (pi != null)
                return pi.GetValue(item, null);
            else
                return null;
        }


        /// <summary>
        /// Each read of the SQL or LINQ source builds a new data context and a new query, so the
        /// list reflects the database at the time of that read. With no source set the result is
        /// null.
        /// </summary>
        public object DataSource
        {
            get
            {
                if (_DataSourceTabla != null)
                    return _DataSourceTabla;

                if (_DataSourceSQL != "")
                {
                    BD.BDDataContext bdd = new BD.BDDataContext();
                    DataTable tabla = bdd.EjecutarConsultaSQL(_DataSourceSQL);
                    // Sorting the DefaultView orders what a bound control shows without reordering
                    // the rows themselves; an empty DisplayMember leaves the view unsorted.
                    tabla.DefaultView.Sort = DisplayMember;
                    return tabla;
                }

                if (_DataSourceLinq != null)
                {
                    try
                    {
                        new BD.BDDataContext();
                        var tabla = ((System.Data.Linq.DataContext)new BD.BDDataContext()).GetTable(_DataSourceLinq);

                        // DisplayMember may be a dotted path, so "Cliente.Nombre" becomes the key
                        // selector x => x.Cliente.Nombre. At the end entityType is the type of the
                        // last property, which is the key type given to OrderBy.
                        string[] propiedades = DisplayMember.Split('.');

                        Type entityType = _DataSourceLinq;
                        ParameterExpression xExpression = Expression.Parameter(entityType, "x");
                        Expression prop = xExpression;

                        foreach (string propiedad in propiedades)
                        {
                            // An unknown name makes GetProperty return null and
                            // Expression.Property throw, which sends control to the catch below.
                            PropertyInfo propertyInfo = entityType.GetProperty(propiedad);
                            prop = Expression.Property(prop, propertyInfo);
                            entityType = propertyInfo.PropertyType;
                        }

                        Type delegateType = typeof(Func<,>).MakeGenericType(_DataSourceLinq, entityType);

                        LambdaExpression keySelectorExpression = Expression.Lambda(delegateType, prop, xExpression);

                        // Queryable.OrderBy is generic, so the first method named OrderBy is
                        // closed over the element type and the key type, then invoked with the
                        // table and the lambda.
                        MethodInfo mi = typeof(Queryable).GetMethods().Where(x => x.Name == "OrderBy").FirstOrDefault();
                        MethodInfo miCreatedSort = mi.MakeGenericMethod(tabla.ElementType, entityType);

                        return miCreatedSort.Invoke(null, new object[] { tabla, keySelectorExpression });
                    }
                    catch (Exception)
                    {
                        // Any failure while building the sort falls back to the same table,
                        // unsorted.
                        return ((System.Data.Linq.DataContext)new BD.BDDataContext()).GetTable(_DataSourceLinq);
                    }

                }

                return null;
            }
        }

        private bool _PermitirMultiplesValores = true;
        public bool PermitirMultiplesValores
        {
            get { return _PermitirMultiplesValores; }
            set { _PermitirMultiplesValores = value; }
        }

        #endregion

        #region Constructores

        public PGCampoBusqueda_ComboBox()
        {
        }

        public PGCampoBusqueda_ComboBox(string campo, string titulo)
            : this(campo, titulo, null, PGCampoBusqueda.TipoOperadorCampoBusqueda.PorDefecto, true)
        {
        }

        public PGCampoBusqueda_ComboBox(string campo, string titulo, int? valor)
            : this(campo, titulo, valor, PGCampoBusqueda.TipoOperadorCampoBusqueda.PorDefecto, true)
        {
        }

        public PGCampoBusqueda_ComboBox(string campo, string titulo, int? valor, PGCampoBusqueda.TipoOperadorCampoBusqueda operador)
            : this(campo, titulo, valor, operador, true)
        {
        }

        /// <summary>
        /// This constructor and the ones chained to it set Configurable; the constructors taking a
        /// data source leave it at the base default.
        /// </summary>
        public PGCampoBusqueda_ComboBox(string campo, string titulo, int? valor, PGCampoBusqueda.TipoOperadorCampoBusqueda operador, bool configurable)
            : base()
        {
            this.Titulo = titulo;
            this.Valor = valor;
            this.Campo = campo;
            this.Operador = operador;
            this.Configurable = configurable;
        }

        /// <summary>
        /// Stores the given table and sorts its DefaultView by displayMember at once; a null table
        /// throws here.
        /// </summary>
        public PGCampoBusqueda_ComboBox(string campo, string titulo, int? valor, PGCampoBusqueda.TipoOperadorCampoBusqueda operador, DataTable tabla, string valueMember, string displayMember)
            : base()
        {
            this.Titulo = titulo;
            this.Valor = valor;
            this.Campo = campo;
            this.Operador = operador;
            this._DataSourceTabla = tabla;
            this._DataSourceTabla.DefaultView.Sort = displayMember;
            this.ValueMember = valueMember;
            this.DisplayMember = displayMember;
        }

        /// <summary>
        /// The query is kept as text and only runs when DataSource is read.
        /// </summary>
        public PGCampoBusqueda_ComboBox(string campo, string titulo, int? valor, PGCampoBusqueda.TipoOperadorCampoBusqueda operador, string sql, string valueMember, string displayMember)
            : base()
        {
            this.Titulo = titulo;
            this.Valor = valor;
            this.Campo = campo;
            this.Operador = operador;
            this._DataSourceSQL = sql;
            this.ValueMember = valueMember;
            this.DisplayMember = displayMember;
        }

        public PGCampoBusqueda_ComboBox(string campo, string titulo, int? valor, PGCampoBusqueda.TipoOperadorCampoBusqueda operador, Type tipoTablaLinq, string valueMember, string displayMember)
            : base()
        {
            this.Titulo = titulo;
            this.Valor = valor;
            this.Campo = campo;
            this.Operador = operador;
            this._DataSourceLinq = tipoTablaLinq;
            this.ValueMember = valueMember;
            this.DisplayMember = displayMember;
        }

        #endregion

        #region Propiedades Heredadas

        /// <summary>
        /// Strings are quoted with embedded quotes doubled, so O'Brien becomes 'O''Brien'. Any
        /// other value uses ToString, and null gives an empty string.
        /// </summary>
        public override string ConvertirValorACadenaSQL(object valor)
        {
            if (valor == null)
                return "";
            else if (valor is string)
                return "'" + ((string)valor).Replace("'", "''") + "'";
            else
                return valor.ToString();
        }

        public override Type TipoValor
        {
            get { return typeof(int); }
        }

        /// <summary>
        /// A new list is built on each read, so a caller can change it without affecting anyone
        /// else.
        /// </summary>
        public override List<PGCampoBusqueda.TipoOperadorCampoBusqueda> OperadoresPermitidos
        {
            get
            {
                return new List<PGCampoBusqueda.TipoOperadorCampoBusqueda>()
                {
                    PGCampoBusqueda.TipoOperadorCampoBusqueda.Igual,
                    PGCampoBusqueda.TipoOperadorCampoBusqueda.Distinto,
                    PGCampoBusqueda.TipoOperadorCampoBusqueda.Contiene,
                };
            }
        }

        public override PGCampoBusqueda.TipoOperadorCampoBusqueda OperadorPorDefecto
        {
            get { return PGCampoBusqueda.TipoOperadorCampoBusqueda.Igual; }
        }
        
        /// <summary>
        /// Compares upper-cased texts, so matching ignores case. With clave "mad", the text
        /// "Madrid" matches when busquedaExacta is false but not when it is true. Returns the
        /// values of the matching pairs in source order, duplicates included; a null clave throws.
        /// </summary>
        internal override IEnumerable<object> ValoresPosiblesParaBusquedaGlobal(string clave, bool busquedaExacta)
        {

            List<object> valoresPosibles = new List<object>();
            List<ParCombo> parValor = PGUtilidades.DataSourceAListaParCombo(this.DataSource, ValueMember, DisplayMember);
            string claveMayus = clave.ToUpper();
            foreach (ParCombo par in parValor)
            {
                if (busquedaExacta)
                {
                    if (par.Texto.ToUpper() == claveMayus)
                        valoresPosibles.Add(par.Valor);
                }
                else
                {
                    if (par.Texto.ToUpper().Contains(claveMayus))
                        valoresPosibles.Add(par.Valor);
                }
            }

            return valoresPosibles;
        }

        #endregion

        /// <summary>
        /// Lists the value of every pair from DataSource, in the order
        /// PGUtilidades.DataSourceAListaParCombo gives them.
        /// </summary>
        internal IEnumerable<object> TodosLosValores()
        {
            List<object> valoresPosibles = new List<object>();
            List<ParCombo> parValor = PGUtilidades.DataSourceAListaParCombo(this.DataSource, ValueMember, DisplayMember);

            foreach (ParCombo par in parValor)
            {
                valoresPosibles.Add(par.Valor);
            }

            return valoresPosibles;
        }
    }
}
