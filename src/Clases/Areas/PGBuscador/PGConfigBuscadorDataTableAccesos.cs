using System;
using System.Data;
using PelveBex.Clases.Areas.PGUsuario;
using PelveBex.Clases.Areas.PGConfigInforme;

namespace PelveBex.Clases.Areas.PGBuscador
{
    /// <summary>
    /// destinada a que cuando un objeto vaya a edicion o a lectura, se establezca el nivel de accesos sobre el.
    /// </summary>
    [Serializable]
    public class PGConfigBuscadorDataTableAccesos : PGConfigBuscadorDataTableDelegate
    {
        /// <summary>
        /// Starts with an empty table so BuscarResultados does not throw before a RellenarDataTable
        /// handler supplies one.
        /// </summary>
        public PGConfigBuscadorDataTableAccesos()
            : base()
        {
            this._Tabla = new System.Data.DataTable();
        }
    }

}
