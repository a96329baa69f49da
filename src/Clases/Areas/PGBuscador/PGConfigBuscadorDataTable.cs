using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using log4net;
using System.Xml.Serialization;
using PelveBex.Clases.Areas.PGConfigInforme;

namespace PelveBex.Clases.Areas.PGBuscador
{
    /// <summary>
    /// Destinada a ser heredada por las distintas clases de configuración del PGBuscador.
    /// Esta clase en concreta utiliza como resultadoos de la búsqueda un resultado entregado
    /// explícitamente por la aplicación utilizadora del PGBuscador, en forma de DataTable
    /// </summary>
    [Serializable]
    public class PGConfigBuscadorDataTable : PGConfigBuscador
    {
        protected DataTable _Tabla = null;

        /// <summary>
        /// Dataset en el que se realiza la búsqueda
        /// </summary>
        [XmlIgnore]
        public DataTable Tabla
        {
            get { return _Tabla; }
            set { _Tabla = value; }
        }

        /// <summary>
        /// Constructor estandart, esté de aquí porque se necesite, el construtor sin parámetros se necesita
        /// para poder serializar objetos.
        /// </summary>
        public PGConfigBuscadorDataTable()
            : base()
        {
        }

        public PGConfigBuscadorDataTable(DataTable tabla)
            : base()
        {
            _Tabla = tabla;
        }

        /// <summary>
        /// Implementación en base a DataTable de la operación abstracta PGConfigBuscador.BuscarResultados()
        /// </summary>
        /// <returns></returns>
        protected override DataTable BuscarResultados()
        {
            if (_Tabla == null)
            {
                throw new System.ArgumentNullException("La tabla de búsqueda es null");
            }

            // This must run before Select. It adds the custom-field columns to _Tabla itself and
            // returns that same table, so the condition can refer to those columns and each row's
            // ItemArray matches the clone. Clone copies only the schema, not the rows.
            DataTable tResultado = InsertarResultadosPersonalizados(_Tabla).Clone();
            // DataTable.Select takes the sort list without the keyword. For example, " ORDER BY
            // Nombre DESC" becomes "  Nombre DESC".
            string tSQLOrdenacion = SQLOrdenacion.Replace("ORDER BY", "");
            DataRow[] tFilas = this._Tabla.Select(SQLCondicion, tSQLOrdenacion);
            int tContador = 0;

            // sacamos un máximo de LimiteResultados registros.si es que tenemos un límite de resultados
            // obviamente
            foreach (DataRow tFila in tFilas)
            {
                // LimiteResultados of 0 or less means no limit. With 50, only the first 50 rows in
                // sort order are kept.
                if (this.LimiteResultados > 0 && tContador >= this.LimiteResultados)
                {
                    break;
                }

                tResultado.Rows.Add(tFila.ItemArray);
                tContador++;
            }

            // sólo devolvemos los campos motivados de ser devueltos
            for (int tC = tResultado.Columns.Count - 1; tC >= 0; tC--)
            {
                // Walks backwards because RemoveAt shifts every later column down one index.
                if (!CamposResultado.Exists(cr => cr.Campo == tResultado.Columns[tC].ColumnName))
                {
                    tResultado.Columns.RemoveAt(tC);
                }
            }

            // Puts each result column at its list position. If a configured Campo is not in the
            // table, the indexer returns null and this throws.
            for (int tC = 0; tC < CamposResultado.Count; tC++)
            {
                tResultado.Columns[CamposResultado[tC].Campo].Caption = CamposResultado[tC].Titulo;
                tResultado.Columns[CamposResultado[tC].Campo].SetOrdinal(tC);
            }
            return tResultado;
        }



        /// <summary>
        /// Copy duplicates schema and rows, so the clone does not share data with this instance. It
        /// throws when Tabla is null.
        /// </summary>
        public override object Clone()
        {
            PGConfigBuscadorDataTable tRet = base.Clone() as PGConfigBuscadorDataTable;
            tRet.Tabla = Tabla.Copy();
            return tRet;
        }

        /// <summary>
        /// Adds the custom-field columns to tabla and fills them for rows whose CampoID matches an
        /// ID in the extras table. It returns tabla unchanged when there is no
        /// InformacionPersonalizada, when the CampoID column is absent, or when no extra field is
        /// configured.
        /// </summary>
        protected DataTable InsertarResultadosPersonalizados(DataTable tabla)
        {
            if (InformacionPersonalizada != null)
            {
                // si no existe en la tabla devuelta por el código del desarrollador el 
                // campo de referencia de búsqueda, no podemos posibilitar los campos personalziados
                if (tabla.Columns.IndexOf(InformacionPersonalizada.CampoID) == -1) return tabla;

                // Verificamos que tiene campos personalizados
                BD.BDDataContext bd = new BD.BDDataContext();
                DataTable tconsultaCE;
                string tNombreTabla;

                // Any entity other than Cliente uses TRA_Trabajador.
                if (InformacionPersonalizada.Entidad == AccesoInfoPersonalizada.EntidadInfoPersonalizada.Cliente)
                    tNombreTabla = "CLI_Cliente";
                else
                    tNombreTabla = "TRA_Trabajador";

                string tSQL = String.Format("SELECT NombreCampo FROM PAC_Configuracion_CamposExtra WHERE Tabla = '{0}' AND (CampoBusqueda = 1 OR CampoResultado = 1)", tNombreTabla);
                tconsultaCE = bd.EjecutarConsultaSQL(tSQL);

                string ListaCampos = "";
                bool primera = true;
                foreach (DataRow fila in tconsultaCE.Rows)
                {
                    if (!primera)
                        ListaCampos += ",";
                    ListaCampos += fila[0].ToString();
                    primera = false;
                }

                if (String.IsNullOrEmpty(ListaCampos))
                    return tabla;

                // ID goes first so each extra row can be matched to its owner, and the copy loop
                // below depends on that position.
                ListaCampos = "ID," + ListaCampos;

                // En caso afirmativo, añadimos estos campos a la tabla
                tSQL = String.Format("SELECT {0} FROM {1}_CamposExtra", ListaCampos, tNombreTabla);
                tconsultaCE = bd.EjecutarConsultaSQL(tSQL);

                // Añadimos dinámicamente las columnas
                foreach (DataColumn col in tconsultaCE.Columns)
                {
                    // Existing columns are kept, so calling this twice on the same table adds no
                    // duplicates.
                    if (!tabla.Columns.Contains(col.ColumnName))
                        tabla.Columns.Add(new DataColumn(col.ColumnName, col.DataType));
                }

                // Recorremos cada fila de tconsultaCE, realizamos consulta de la tabla sobre el ID, y actualizamos en tabla
                foreach (DataRow fila in tconsultaCE.Rows)
                {
                    // Field<int> throws if ID is DBNull.
                    int idCliente = fila.Field<int>("ID");
                    DataRow[] consulta = tabla.Select(InformacionPersonalizada.CampoID + "=" + idCliente.ToString(), "");

                    List<object> filaOrigen = fila.ItemArray.ToList();

                    foreach (DataRow filaDestino in consulta)
                    {
                        // Starts at 1 to skip ID, which sits at position 0. For columns ID,A,B, A
                        // takes filaOrigen[1] and B takes filaOrigen[2].
                        int index = 1;
                        foreach (DataColumn col in tconsultaCE.Columns)
                        {
                            if (col.ColumnName == "ID")
                            {
                                continue;
                            }

                            filaDestino.SetField(col.ColumnName, filaOrigen[index]);
                            index++;
                        }
                    }
                }
            }

            return tabla;
        }

    }
}
