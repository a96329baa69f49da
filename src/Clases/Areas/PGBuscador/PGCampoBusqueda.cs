using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace PelveBex.Clases.Areas.PGBuscador
{
    /// <summary>
    /// Clase que representa un campo o columna de la base de datos para realizar una posible búsqueda
    /// </summary>
    [XmlInclude(typeof(PGCampoBusqueda_Cadena))]
    [XmlInclude(typeof(PGCampoBusqueda_Numero))]
    [XmlInclude(typeof(PGCampoBusqueda_Fecha))]
    [XmlInclude(typeof(PGCampoBusqueda_RangoFecha))]
    [XmlInclude(typeof(PGCampoBusqueda_SiNo))]
    [XmlInclude(typeof(PGCampoBusqueda_ComboBox))]
    [Serializable]
    public abstract class PGCampoBusqueda
    {
        /// <summary>
        /// The XmlInclude attributes above let XmlSerializer write and read these subclasses
        /// through the base type. A subclass missing from that list cannot be serialized this way.
        /// </summary>
        private string _Campo = "";
        private string _Titulo = "";
        /// <summary>
        /// Holds zero or more values. With an empty list CondicionSQL produces no condition for
        /// this field, except in the multicentre Centro case.
        /// </summary>
        private List<Object> _Valores = new List<Object>();
        private string _TextoAyuda = "";
        private bool _Configurable = true;
        private TipoOperadorCampoBusqueda _Operador = TipoOperadorCampoBusqueda.PorDefecto;
        private bool _Obligatorio = false;
        private bool _Mostrar = true;
        private bool _Personalizado;

        public enum TipoOperadorCampoBusqueda
        {
            /// <summary>
            /// Cuando se utilice este valor, se seleccionará el operador que indique el campo específico basándose en el valor.
            /// </summary>
            Automatico = -1,
            /// <summary>
            /// Cuando se utilice este valor, se seleccionará el operador por defecto que tenga este campo, el cual podrá ser específico o no
            /// </summary>
            PorDefecto = 0,
            /// <summary>
            /// En este caso, no se le define como operador por defecto, ya que suele indicar que no debe utilizarse
            /// </summary>
            No_Utilizar = 1,
            /// <summary>
            /// Only the values from Igual onwards have an entry in ListaOperadores. CondicionSQL
            /// looks up the resolved operator there.
            /// </summary>
            Igual = 2,
            Contiene = 3,//combo:dentro de
            Menor = 4,
            MenorIgual = 5,
            Mayor = 6,
            MayorIgual = 7,
            ComienzaPor = 8,
            AcabaPor = 9,
            Es_Null = 10,
            Es_NoNull = 11,
            Distinto = 12,
        }

        /// <summary>
        /// Describes how an operator is written in SQL. The condition is "[Campo]" + Prefijo +
        /// value + Sufijo.
        /// </summary>
        public struct OperadorBusqueda
        {
            private TipoOperadorCampoBusqueda _Tipo;
            private string _Nombre;
            private string _Prefijo;
            private string _Sufijo;
            private bool _EliminarComillas;
            private bool _AdmiteValor;


            public TipoOperadorCampoBusqueda Tipo
            {
                get { return _Tipo; }
                set { _Tipo = value; }
            }

            public string Nombre
            {
                get { return _Nombre; }
                set { _Nombre = value; }
            }

            public string Prefijo
            {
                get { return _Prefijo; }
                set { _Prefijo = value; }
            }

            public string Sufijo
            {
                get { return _Sufijo; }
                set { _Sufijo = value; }
            }

            public bool EliminarComillas
            {
                get { return _EliminarComillas; }
                set { _EliminarComillas = value; }
            }

            public bool AdmiteValor
            {
                get { return _AdmiteValor; }
                set { _AdmiteValor = value; }
            }

            public OperadorBusqueda(TipoOperadorCampoBusqueda tipo, string nombre, string prefijo, string sufijo, bool eliminarComillas, bool admiteValor)
            {
                this._Tipo = tipo;
                this._Nombre = nombre;
                this._Prefijo = prefijo;
                this._Sufijo = sufijo;
                this._EliminarComillas = eliminarComillas;
                this._AdmiteValor = admiteValor;
            }
        }

        /// <summary>
        /// Example for Contiene with value 'abc': the quotes are stripped, giving [Campo] LIKE
        /// '%abc%'. The LIKE entries set EliminarComillas because their own prefix and suffix
        /// already supply the quotes.
        /// </summary>
        public static List<OperadorBusqueda> ListaOperadores = new List<OperadorBusqueda>() 
        {
            new OperadorBusqueda(TipoOperadorCampoBusqueda.Igual, Properties.Resources.PGBuscador_IgualA, " = ", "",false,true),
            new OperadorBusqueda(TipoOperadorCampoBusqueda.Contiene, Properties.Resources.PGBuscador_Contiene, " LIKE '%", "%'",true,true),
            new OperadorBusqueda(TipoOperadorCampoBusqueda.Menor, Properties.Resources.PGBuscador_MenorQue, " < ", "",false,true),
            new OperadorBusqueda(TipoOperadorCampoBusqueda.MenorIgual, Properties.Resources.PGBuscador_MenorOIgualQue, " <= ", "",false,true),
            new OperadorBusqueda(TipoOperadorCampoBusqueda.Mayor, Properties.Resources.PGBuscador_MayorQue, " > ", "",false,true),
            new OperadorBusqueda(TipoOperadorCampoBusqueda.MayorIgual, Properties.Resources.PGBuscador_MayorOIgualQue, " >= ", "",false,true),
            new OperadorBusqueda(TipoOperadorCampoBusqueda.ComienzaPor, Properties.Resources.PGBuscador_ComienzaPor, " LIKE '", "%'",true,true),
            new OperadorBusqueda(TipoOperadorCampoBusqueda.AcabaPor, Properties.Resources.PGBuscador_AcabaPor, " LIKE '%", "'",true,true),
            new OperadorBusqueda(TipoOperadorCampoBusqueda.Es_Null, Properties.Resources.PGBuscador_SinValor, "", "",true,false),
            new OperadorBusqueda(TipoOperadorCampoBusqueda.Es_NoNull, Properties.Resources.PGBuscador_ConValor, "", "",true,false),
            new OperadorBusqueda(TipoOperadorCampoBusqueda.Distinto, "Distinto", " <> ", "",false,true)
        };

        /// <summary>
        /// Nombre del campo
        /// </summary>
        public string Campo
        {
            get { return _Campo; }
            set { _Campo = value; }
        }

        /// <summary>
        /// Título para mostrar en el buscador por encima de la caja de texto donde se introducirá el valor
        /// </summary>
        public string Titulo
        {
            get { return _Titulo; }
            set { _Titulo = value; }
        }

        /// <summary>
        /// Indica si este campo puede ser modificable por el usuario o solo de forma manual para sentencias automáticas
        /// </summary>
        public bool Configurable
        {
            get { return _Configurable; }
            set { _Configurable = value; }
        }

        /// <summary>
        /// Indica si este campo se mostrará por pantalla cuando se ejecute el buscador
        /// </summary>
        public bool Mostrar
        {
            get { return _Mostrar; }
            set { _Mostrar = value; }
        }

        /// <summary>
        /// Indica si el campo ha sido agregado por el sistema o no
        /// </summary>
        public bool Personalizado
        {
            get { return _Personalizado; }
            set { _Personalizado = value; }
        }


        /// <summary>
        /// Indica si este campo es una variable, es decir, que se usa para mostrar un valor concreto en vez de un campo de la tabla de resultados
        /// </summary>
        public bool EsVariable
        {
            get
            {
                // A Campo starting with "@" never produces an SQL condition; see CondicionSQL.
                return this.Campo.StartsWith("@");
            }
        }

        /// <summary>
        /// Valor único que podrá tener el campo en una búsqueda (comparación de campo en la BD = a un valor concreto)
        /// </summary>
        [XmlIgnore]
        public Object Valor
        {
            get
            {
                // With several values, only the first one is returned.
                if (_Valores.Count > 0)
                {
                    return _Valores[0];
                }
                return null;
            }
            set
            {
                // The list is cleared first, so assigning null or any value whose ToString() is ""
                // leaves the field with no values.
                _Valores.Clear();
                if (value == null)
                {
                    return;
                }
                if (value.ToString() == "")
                {
                    return;
                }
                _Valores.Add(value);
            }
        }

        /// <summary>
        /// Valores múltiples del campo que se podrán mostrar. Estos valores se agruparán con un OR entre ellos en caso de ser el valor múltiple
        /// </summary>
        public List<object> Valores
        {
            // The setter stores the given list itself. Later changes to that list are seen here.
            get { return _Valores; }
            set { _Valores = value; }
        }

        /// <summary>
        /// Descripción que se mostrará en la ayuda en línea del buscador para especificar a que se refiere el campo. Esta ayuda se muestra
        /// cuando se hace clic en el enlace de ayuda que hay justo en la esquina superior derecha del campo y al nombre/título del campo
        /// </summary>
        public string TextoAyuda
        {
            get { return _TextoAyuda; }
            set { _TextoAyuda = value; }
        }

        /// <summary>
        /// Indica el operador concreto a utilizar en la búsqueda. Si se deja a automático, el buscador verificará
        /// el valor del campo y decidirá cual utilizar. En el caso de RangoFecha, el operador siempre será un RangoFechas por lo que este valor no
        /// se tendrá en cuenta. En el caso de campo combo, el operador será igual.
        /// </summary>
        public TipoOperadorCampoBusqueda Operador
        {
            get
            {
                // A stored PorDefecto is never returned. It resolves to the subclass's
                // OperadorPorDefecto each time it is read.
                if (_Operador == TipoOperadorCampoBusqueda.PorDefecto)
                {
                    return this.OperadorPorDefecto;
                }
                return _Operador;
            }
            set
            {
                // Every value except PorDefecto must appear in OperadoresPermitidos, otherwise an
                // ArgumentException is thrown. This includes Automatico and No_Utilizar.
                if (value != TipoOperadorCampoBusqueda.PorDefecto)
                {
                    if (!this.OperadoresPermitidos.Contains(value))
                    {
                        throw new ArgumentException("El operador " + value.ToString() + " no es compatible con el tipo de campo de búsqueda " + this.ToString());
                    }
                }
                _Operador = value;
            }
        }

        [XmlIgnore]
        public abstract Type TipoValor
        {
            get;
        }

        public abstract string ConvertirValorACadenaSQL(object valor);

        [XmlIgnore]
        public abstract List<TipoOperadorCampoBusqueda> OperadoresPermitidos { get; }

        [XmlIgnore]
        public abstract TipoOperadorCampoBusqueda OperadorPorDefecto { get; }

        /// <summary>
        /// Indica si este campo debe de ser obligatorio en las opciones que se muestran en el buscador. Obligatorio significa que es obligatorio informar su valor, no que sea obligatorio
        /// buscarlo. Esta opción se ignorará si el campo proviene de un Informe ya que ahí el campo tendrá ya esta opción marcada o no marcada pero será un campo de sólo lectura.
        /// </summary>
        public bool Obligatorio
        {
            get { return _Obligatorio; }
            set { _Obligatorio = value; }
        }

        [XmlIgnore]
        public virtual string NombreCondicionAutomatico
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Sirve para crear una sentencia SQL de este campo que se usará como condición de la búsqueda en la sentencia Select. Es un método interno y la utilización
        /// de otros métodos públicos debe evitarse a no ser que se esté extendiendo de esta clase.
        /// </summary>
        [XmlIgnore]
        internal virtual string CondicionSQL
        {
            get
            {
                // Automatico has no entry in ListaOperadores, so subclasses that allow it must
                // override this property.
                if (Operador == TipoOperadorCampoBusqueda.Automatico)
                {
                    throw new Exception("El campo debe implementar CondicionSQL para los tipos de operador automáticos.");
                }
                if (EsVariable)
                {
                    return "";
                }
                // First throws if the resolved operator has no entry in ListaOperadores, for
                // example No_Utilizar.
                OperadorBusqueda opc = ListaOperadores.First(o => o.Tipo == this.Operador);
                List<String> condicion = new List<string>();
                // In a multicentre setup, an empty Centro combo is filled with every value the
                // combo offers. The list is stored in the field, so it stays after this call.
                if (PGConfiguracionNucleo.DeBD().EsMulticentro && this is PGCampoBusqueda_ComboBox && this.Campo == "Centro" && _Valores.Count == 0)
                {
                    _Valores = (this as PGCampoBusqueda_ComboBox).TodosLosValores().ToList();
                    if (_Valores.Count == 0)
                    {
                        // With no values available, a placeholder is added so a Centro condition
                        // is still generated instead of none.
                        _Valores.Add("SIN_PERMISOS_PARA_ACCEDER_A_LA_INFORMACION_DE_LOS_CENTROS");
                    }
                }
                // A null value converts to "", which becomes an IS NULL condition below.
                foreach (object valor in _Valores)
                {
                    String condicionActual = "";
                    String strCondicionActual = "";
                    if (valor != null)
                    {
                        condicionActual = ConvertirValorACadenaSQL(valor);
                    }
                    // Each value can expand to several ';'-separated pieces, and each piece
                    // becomes its own condition. Example: "'ab';'cd'" with Igual gives [Campo] =
                    // 'ab' and [Campo] = 'cd'.
                    foreach (String subCond in condicionActual.Trim().Split(new char[] { ';' }))
                    {
                        // An empty piece comes from a null or empty value. Example: Campo "Nombre"
                        // gives "[Nombre] IS NULL ".
                        if (String.IsNullOrEmpty(subCond))
                        {
                            strCondicionActual = "[" + Campo + "] IS NULL ";
                        }
                        else
                        {
                            String subCondicion = subCond.Trim();
                            // Quotes are removed only when the piece starts and ends with one and
                            // is at least two characters long.
                            if (opc.EliminarComillas && subCond.Length > 1)
                            {
                                if (subCond[0].ToString() == "'")
                                {
                                    if (subCond[subCond.Length - 1].ToString() == "'")
                                    {
                                        subCondicion = subCond.Substring(1, subCond.Length - 2);
                                    }
                                }
                            }
                            strCondicionActual = "[" + Campo + "]" + opc.Prefijo + subCondicion + opc.Sufijo;
                        }
                        condicion.Add(strCondicionActual);
                    }
                }
                // All conditions from all values and pieces are combined with OR.
                return PGConfigBuscador.CrearOrDeCondiciones(condicion);
            }
        }

        /// <summary>
        /// Returns the same instance, so it can be used inline when building a field list.
        /// </summary>
        public static PGCampoBusqueda InsertarDescripcion(PGCampoBusqueda campo, string descripcion)
        {
            campo.TextoAyuda = descripcion;
            return campo;
        }

        /// <summary>
        /// The base class offers no candidate values; subclasses override this.
        /// </summary>
        internal virtual IEnumerable<object> ValoresPosiblesParaBusquedaGlobal(string clave, bool busquedaExacta)
        {
            return new List<object>();
        }

    }
}
