using System;
using System.Collections.Generic;
using System.Data;
using PelveBex.Clases.Areas.PGUsuario;
using PelveBex.Clases.Areas.PGConfigInforme;
using BD;

namespace PelveBex.Clases.Areas.PGBuscador
{
    /// <summary>
    /// Destinada a ser heredada por las distintas clases de configuración del PGBuscador.
    /// Esta clase en concreta utiliza como resultadoos de la búsqueda un resultado entregado
    /// explícitamente por la aplicación utilizadora del PGBuscador, en forma de DataTable
    /// </summary>
    [Serializable]
    public class PGConfigBuscadorDataTablePresencia : PGConfigBuscadorDataTableDelegate
    {
        /// <summary>
        /// Starts from the table BDDataContext.LINQToDataTable builds for "HorasTrabajadas" with an
        /// empty ID list, instead of a bare DataTable.
        /// </summary>
        public PGConfigBuscadorDataTablePresencia()
            : base()
        {
            this._Tabla = BDDataContext.LINQToDataTable("HorasTrabajadas", new List<int>());
        }
    }
}
