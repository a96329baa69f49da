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

namespace PelveBex.Clases.Areas.PGBuscador
{
    /// <summary>
    /// Destinada a ser heredada por las distintas clases de configuración del PGBuscador.
    /// Esta clase en concreta utiliza como resultadoos de la búsqueda un resultado entregado
    /// explícitamente por la aplicación utilizadora del PGBuscador, en forma de DataTable
    /// </summary>
    [Serializable]
    public class PGConfigBuscadorDataTableDelegate : PGConfigBuscadorDataTable
    {
        /// <summary>
        /// The handler receives the current table, and whatever it returns replaces _Tabla before
        /// the search.
        /// </summary>
        public delegate DataTable Delegate_RellenarDataTable(object sender, DataTable tabla);
        public event Delegate_RellenarDataTable RellenarDataTable;

        /// <summary>
        /// The clone gets the same handler list combined into one delegate, so both instances
        /// invoke the same handlers.
        /// </summary>
        public override object Clone()
        {
            PGConfigBuscadorDataTableDelegate tRet = base.Clone() as PGConfigBuscadorDataTableDelegate;
            tRet.Tabla = Tabla.Copy();
            if (RellenarDataTable != null)
            {
                tRet.RellenarDataTable += RellenarDataTable;
            }
            return tRet;
        }

        /// <summary>
        /// Constructor estandart, esté de aquí porque se necesite, el construtor sin parámetros se necesita
        /// para poder serializar objetos.
        /// </summary>
        public PGConfigBuscadorDataTableDelegate() :
        base()
        {
            Sesion = null;
            _Tabla = new DataTable();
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
            string tSQLOrdenacion = SQLOrdenacion.Replace("ORDER BY", "");
            DataRow[] tFilas;
            // When a handler is attached, SQLCondicion is not applied; only the sort order is used
            // on what the handler returned.
            if (this.RellenarDataTable != null)
            {
                _Tabla = this.RellenarDataTable(this, _Tabla);
                tFilas = this._Tabla.Select("", tSQLOrdenacion);
            }
            else
            {
                tFilas = InsertarResultadosPersonalizados(this._Tabla).Select(SQLCondicion, tSQLOrdenacion);
            }

            // On the handler path, this is where the custom columns get added. Rows selected above
            // belong to the same table, so their ItemArray grows to match the clone.
            DataTable tResultado = InsertarResultadosPersonalizados(_Tabla).Clone();

            int tContador = 0;

            // sacamos un máximo de LimiteResultados registros, si el límite de resultados es mayor de 0.
            foreach (DataRow tFila in tFilas)
            {
                // LimiteResultados of 0 or less means no limit.
                if(this.LimiteResultados <= 0 || tContador < this.LimiteResultados)
                {
                    tResultado.Rows.Add(tFila.ItemArray);
                    tContador++;
                }
                else
                {
                    break;
                }
            }

            // sólo devolvemos los campos motivados de ser devueltos
            for (int tC = tResultado.Columns.Count - 1; tC >= 0; tC--)
            {
                if (!this.CamposResultado.Exists(cr => cr.Campo == tResultado.Columns[tC].ColumnName))
                {
                    tResultado.Columns.RemoveAt(tC);
                }
            }

            for (int tC = 0; tC < this.CamposResultado.Count; tC++)
            {
                // Unlike the base class, a configured field missing from the result is skipped
                // instead of throwing.
                try
                {
                    tResultado.Columns[this.CamposResultado[tC].Campo].Caption = this.CamposResultado[tC].Titulo;
                    tResultado.Columns[this.CamposResultado[tC].Campo].SetOrdinal(tC);
                }
                catch { }
            }
            // Limpiar la barra de progreso
            if (PGFContenedorCliente.IContenedorCliente != null)
            {
                // Only runs when a container client is registered.
                PGFContenedorCliente.IContenedorCliente.FinalizarProgresoAccion();
            }
            return tResultado;
        }






    }
}
