/*
 * Builds a SQL Server query from a view name or query text plus the base search settings, runs it
 * and returns the rows as a DataTable. In multi-centre mode a CentroId column is spliced into the
 * query first. The query text is then either wrapped as a subquery with selection, joins,
 * condition and ordering added, or used as written with its condition placeholders filled.
 * Variable search fields are then substituted as quoted literals, the user is asked to confirm if
 * any were left empty, and session options are set on the connection before filling. An optional
 * hook can rewrite the table before column captions are applied.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using log4net;
using System.Xml.Serialization;
using PelveBex.Clases.Areas.PGConfigInforme;
using PelveBex.Clases.Areas.PGSesion;

namespace PelveBex.Clases.Areas.PGBuscador
{
    /// <summary>
    /// Destinada a ser heredada por las distintas clases de configuración del PGBuscador.
    /// Esta clase en concreta utiliza como resultados de la búsqueda una vista o stored procedure
    /// de la base de datos que entregue los campos explicitamente detallados por la aplicación
    /// utilizadora del PGBuscador
    /// </summary>    
    [Serializable]
    public class PGConfigBuscadorSQL : PGConfigBuscador
    {
        /// <summary>
        /// Post-processing hook that receives the still-open connection, the session and the filled
        /// table; whatever it returns replaces the result. Excluded from XML because a delegate
        /// cannot be serialized.
        /// </summary>
        [XmlIgnore]
        public Func<System.Data.SqlClient.SqlConnection, PGSesion.PGSesion, System.Data.DataTable, System.Data.DataTable> ProcesarResultadosConsulta;

        /// <summary>
        /// Either the name of a view or table, or full query text starting with SELECT (possibly
        /// preceded by other statements).
        /// </summary>
        string _VistaSQL = "";
        public PGConfigBuscadorSQL()
        {
        }

        public PGConfigBuscadorSQL(string vistaSQL)
            : base()
        {
            _VistaSQL = vistaSQL;
        }

        /// <summary>
        /// Vista sobre la que se realizará la búsqueda
        /// </summary>
        public string VistaSQL
        {
            get { return _VistaSQL; }
            set { _VistaSQL = value; }
        }

        bool _PermitirModificarVistaSQL = true;
        public bool PermitirModificarVistaSQL
        { 
            get { return _PermitirModificarVistaSQL; }
            set { _PermitirModificarVistaSQL = value; }
        }

        /// <summary>
        /// Implementación específica de esta herencia en concreto (PGConfigBuscadorSQL), que permite un 
        /// resultado de DataTable realizando un Stored Procedure a nivel de SQL Server
        /// </summary>
        /// <returns></returns>
        protected override DataTable BuscarResultados()
        {
            if (String.IsNullOrEmpty(_VistaSQL))
            {
                throw new System.ArgumentException("La vista o consulta sql del buscador está vacía.");
            }

            // mento la vista SQL como subconsulta con * para poderle aplicar condiciones siempre y cuando el modelo tengo la posibilidad
            // de dar retroalimentación
            string SQLBusqueda = "";
            string SQLVistaConsultada = this._VistaSQL;
            string SQLSELECT = this.SQLSeleccion;
            // The match on "CentroId as Centro" is case-sensitive, so text that already carries
            // the column in another casing gets it added again.
            if (PGConfigBuscador._EsMulticentro)
            {
                if (SQLVistaConsultada.IndexOf("CentroId as Centro") == -1)
                {
                    // Insertamos en la consulta el campo CentroId como Centro, tras el * o delante del primer campo cualificado
                    int tPosSELECT = SQLVistaConsultada.ToUpper().IndexOf("SELECT * FROM");
                    // Example: "SELECT * FROM Clientes" becomes "SELECT *, CentroId as Centro FROM
                    // Clientes".
                    if(tPosSELECT >=0)
                    {
                        int pos = SQLVistaConsultada.IndexOf('*', tPosSELECT);
                        if(pos != -1)
                        {
                            SQLVistaConsultada = SQLVistaConsultada.Substring(0, pos + 1) + ", CentroId as Centro" + SQLVistaConsultada.Substring(pos + 1);
                        }
                    }
                    else
                    {
                        // With no star, the alias before the first dot after SELECT is reused.
                        // Example: "SELECT c.Nombre FROM Cli c" gives posAntesType at the space
                        // before "c", SingleType " c", and the result "SELECT c.CentroId as
                        // Centro,  c.Nombre FROM Cli c".
                        tPosSELECT = SQLVistaConsultada.ToUpper().IndexOf("SELECT");
                        if(tPosSELECT >=0)
                        {
                            int pos = SQLVistaConsultada.IndexOf('.', tPosSELECT);
                            if(pos != -1)
                            {
                                int posAntesType = SQLVistaConsultada.LastIndexOf(' ', pos);
                                string SingleType = SQLVistaConsultada.Substring(posAntesType, pos - posAntesType);
                                SQLVistaConsultada = SQLVistaConsultada.Substring(0, posAntesType) + SingleType + ".CentroId as Centro, " + SQLVistaConsultada.Substring(posAntesType);
                            }
                        }
                    }
                }
                // Si usamos el alias Busqueda en la SQLSeleccion, debemos añadir Busqueda.Centro a ella
                if(SQLSELECT.ToUpper().IndexOf("[BUSQUEDA]") >=0)
                {
                    SQLSELECT += ", [Busqueda].Centro ";
                }
            }

            if (_PermitirModificarVistaSQL)
            {
                string tVistaResultado = SQLVistaConsultada;
                int posSELECT = SQLVistaConsultada.ToUpper().IndexOf("SELECT");
                string tBaseSELECT = "";
                // Text before the first SELECT is kept outside the subquery and placed at the
                // front of the whole statement; with no SELECT at all the text is taken as an
                // object name and wrapped as SELECT * FROM.
                if (posSELECT >= 0)
                {
                    tBaseSELECT = SQLVistaConsultada.Substring(0, posSELECT);
                    tVistaResultado = "(" + tVistaResultado.Substring(posSELECT) + ") AS [Busqueda] ";
                }
                else
                {
                    tVistaResultado = "(SELECT * FROM " + tVistaResultado + ") AS [Busqueda] ";
                }
                // The order is prefix, selection, FROM subquery, custom-field joins, WHERE and
                // ordering; the ordering text is appended unchanged, so it must carry its own
                // ORDER BY.
                SQLBusqueda += tBaseSELECT;
                SQLBusqueda += SQLSELECT;
                SQLBusqueda += " FROM " + tVistaResultado;
                SQLBusqueda += SQLJoinCamposPersonalizados;
                string tCondicion = SQLCondicion;
                if (tCondicion != "")
                {
                    SQLBusqueda += " WHERE " + tCondicion;
                }
                SQLBusqueda += SQLOrdenacion;
            }
            else // si no permitimos modificar la vista, entonces generamos la cadena en base a los campos
            {
                SQLBusqueda = SQLVistaConsultada;
                // The condition is injected twice under different column qualifiers: [Centro]
                // becomes C.CentroId after AND, and A.Centro after WHERE.
                if (PGConfigBuscador._EsMulticentro)
                {
                    SQLBusqueda = SQLBusqueda.Replace("@CondicionMulticentro1", SQLCondicion == "" ? "" : " AND " + SQLCondicion.Replace("[Centro]", "C.CentroId"));
                    SQLBusqueda = SQLBusqueda.Replace("@CondicionMulticentro2", SQLCondicion == "" ? "" : " WHERE " + SQLCondicion.Replace("[Centro]", "A.Centro"));
                }
                else
                {
                    // Outside multi-centre mode both placeholders are simply removed, so in this
                    // branch the search condition is not applied.
                    SQLBusqueda = SQLBusqueda.Replace("@CondicionMulticentro1", "");
                    SQLBusqueda = SQLBusqueda.Replace("@CondicionMulticentro2", "");
                }
                SQLBusqueda += SQLOrdenacion;
            }
            // Si existe algún emtpy
            string pMsgErrorNull = "";
            // Literal SQL de una variable: las fechas en formato ISO, que no dependen de la cultura ni de SET DATEFORMAT
            string Literal(object v) => "'" + (v is DateTime f ? f.ToString(PGCampoBusqueda_Fecha._FormatoFechaSQL, System.Globalization.CultureInfo.InvariantCulture) : Convert.ToString(v).Replace("'", "''")) + "'";
            
            // Each variable field's Campo text is a placeholder replaced literally in the SQL,
            // except range fields, which fill @RANGO_INI and @RANGO_FIN.
            foreach (PGCampoBusqueda tCampoBus in CamposBusqueda.Where(c=>c.EsVariable))
            {
                
                            // A missing value gets a default that is written back onto the field,
                            // so a later search no longer flags it: range fields get the current
                            // year, FECHAINI one year before today, FECHAFIN ten years after
                            // today, strings an empty string, anything else an unquoted NULL.
                            if (tCampoBus.Valor == null)
                            {
                                if (tCampoBus.Campo.ToUpper().Contains("RANGO"))
                                {
                                    tCampoBus.Valor = PGConfigInforme.PGConfigInforme.CalculaValorFecha(PGConfigInforme.PGConfigInforme.TipoRangoEspecial.AnyoActual);
                                    SQLBusqueda = SQLBusqueda.Replace("@RANGO_INI", Literal(((PGRangoFecha)tCampoBus.Valor).Desde));
                                    SQLBusqueda = SQLBusqueda.Replace("@RANGO_FIN", Literal(((PGRangoFecha)tCampoBus.Valor).Hasta));
                                }
                                else if (tCampoBus.Campo.ToUpper().Contains("FECHAINI"))
                                {
                                    tCampoBus.Valor = System.DateTime.Today.AddYears(-1);
                                    SQLBusqueda = SQLBusqueda.Replace(tCampoBus.Campo, Literal(tCampoBus.Valor));
                                }
                                else if (tCampoBus.Campo.ToUpper().Contains("FECHAFIN"))
                                {
                                    tCampoBus.Valor = System.DateTime.Today.AddYears(10);
                                    SQLBusqueda = SQLBusqueda.Replace(tCampoBus.Campo, Literal(tCampoBus.Valor));
                                }
                                else if (tCampoBus is PGCampoBusqueda_Cadena)
                                {
                                    tCampoBus.Valor = "";
                                    SQLBusqueda = SQLBusqueda.Replace(tCampoBus.Campo, "'" + tCampoBus.Valor + "'");
                                }
                                else
                                {
                                    SQLBusqueda = SQLBusqueda.Replace(tCampoBus.Campo, "NULL");
                                }

                                pMsgErrorNull += "-  " + tCampoBus.Titulo + "\n";
                            }
                            else if(tCampoBus.Campo.ToUpper().Contains("RANGO"))
                            {
                                SQLBusqueda = SQLBusqueda.Replace("@RANGO_INI", Literal(((PGRangoFecha)tCampoBus.Valor).Desde));
                                SQLBusqueda = SQLBusqueda.Replace("@RANGO_FIN", Literal(((PGRangoFecha)tCampoBus.Valor).Hasta));
                            }
                            else
                            {
                                // Literal quotes every value and doubles embedded quotes, e.g.
                                // O'Brien becomes 'O''Brien'.
                                SQLBusqueda = SQLBusqueda.Replace(tCampoBus.Campo, Literal(tCampoBus.Valor));
                            }
                        
            }

            if (!string.IsNullOrEmpty(pMsgErrorNull))
            {
                pMsgErrorNull = "Para realizar la consulta correctamente debe introducir un valor en los siguientes campos:\n" + pMsgErrorNull + "\n\n¿Desea continuar con la consulta de todas formas?";
                // Declining returns an empty table without touching the database.
                if (!PGMessageBox.Preguntar(pMsgErrorNull))
                    return new DataTable();
            }

            // ExecuteNonQuery below needs an open connection, and because the adapter leaves an
            // already-open connection open, the SET options stay in effect for the fill.
            var Conexion = BD.BDDataContext.AsSQLConnection();          
            SqlDataAdapter DAdapter = new SqlDataAdapter(SQLBusqueda, Conexion);
            // Zero means the command never times out.
            DAdapter.SelectCommand.CommandTimeout = 0; // Precaución, evitar expiración de consulta por timeout
            SqlCommand tComando = new SqlCommand();
            tComando.Connection = Conexion;
            tComando.CommandText = "SET CONCAT_NULL_YIELDS_NULL ";
            if (OpcionBD_ConcactNullYieldsNull)
            {
                tComando.CommandText += " ON";
            }
            else
            {
                tComando.CommandText += " OFF";
            }
            
            tComando.ExecuteNonQuery();

            // Governs how the server reads other day-month-year date strings written into the view
            // text.
            tComando.CommandText = "SET DATEFORMAT dmy";
            tComando.ExecuteNonQuery();

            DataTable tRetorno = new DataTable();
            try
            {
                // Only the first LimiteResultados rows are loaded; zero or a negative limit loads
                // them all.
                if (this.LimiteResultados > 0)
                {
                    DAdapter.Fill(0, this.LimiteResultados, tRetorno);
                }
                else
                {
                    DAdapter.Fill(tRetorno);
                }
            }
            catch(Exception ex)
            {
                PGLog.LogError("Error generando resultados de la consulta", ex);
                PGLog.LogInfo("Consulta: " + SQLBusqueda);
                // The query text is logged next to the error to help reproduce it, and the
                // exception still reaches the caller.
                throw;
            }
            

            if(ProcesarResultadosConsulta != null)
            {
                tRetorno = ProcesarResultadosConsulta(Conexion, Sesion, tRetorno);
            }

            // Renombrar campos
            for(int i=0;i<CamposResultado.Count;i++)
            {
                int col = tRetorno.Columns.IndexOf(CamposResultado[i].Campo);
                if (col >= 0)
                {
                    tRetorno.Columns[col].Caption = CamposResultado[i].Titulo;
                }
            }
            // Cerrar conexión
            DAdapter.Dispose();
            tComando.Dispose();
            Conexion.Close();
            Conexion.Dispose();

            return tRetorno;
        }

        /// <summary>
        /// The hook is set on the clone too, so both copies call the same delegate.
        /// </summary>
        public override object Clone()
        {
            PGConfigBuscadorSQL tRet = base.Clone() as PGConfigBuscadorSQL;

            if (ProcesarResultadosConsulta != null)
            {
                tRet.ProcesarResultadosConsulta = ProcesarResultadosConsulta;
            }
            return tRet;
        }
    }
}
